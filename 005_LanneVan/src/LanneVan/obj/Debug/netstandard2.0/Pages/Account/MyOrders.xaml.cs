/*
 * Builds, in code, the visual tree for one order in the MyOrders page's list: a Frame holding a
 * two-column Grid of labels bound to the order's fields, a nested Syncfusion list of its products,
 * and a pay button. LoadDataTemplate is handed to a DataTemplate as its factory, so each call
 * returns a fresh tree. Converters come through FindResource and captions through Translate. Event
 * handlers and the nested product template are tied to the page held in root, which must be set
 * before LoadDataTemplate runs.
 */
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Pages\\Account\\MyOrders.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class MyOrders : global::Xamarin.Forms.ContentPage {
        
        private sealed partial class OrderTemplate {
            
            /// <summary>
            /// Shared by every tree built here; it colours the order status and the total amount.
            /// </summary>
            private static readonly Color HighlightColor = Color.FromHex("#D32F2F");
            
            internal object LoadDataTemplate() {
                // Padding is 5 on every side; the nested list's margin of -5 left and right
                // cancels the horizontal part, so product rows reach the frame's edges.
                Frame pFrame = new Frame {
                    Padding = new Thickness(5),
                    CornerRadius = 5f,
                    HasShadow = false
                };
                
                Grid lstGrid = new Grid();
                // Rows: 0 holds the transaction code and status, 1 the order date, 2 the product
                // list sized to its content, 3 the item count, 4 the total and 5 the pay button.
                lstGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
                lstGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
                lstGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                lstGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
                lstGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
                // A RowDefinition with no height defaults to star, so the button row takes
                // whatever height remains.
                lstGrid.RowDefinitions.Add(new RowDefinition());
                lstGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                lstGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                
                Tellenex.Xam.Controls.Label lblOrderStatus = CreateLabel(0, 1, "Regular", 16, TextAlignment.End);
                lblOrderStatus.TextColor = HighlightColor;
                // The status text goes through the MultiLanguge converter rather than showing the
                // raw OrderStatus value.
                lblOrderStatus.SetBinding(Label.TextProperty, new Binding("OrderStatus", converter: (IValueConverter)FindResource("MultiLanguge")));
                lstGrid.Children.Add(lblOrderStatus);
                
                Tellenex.Xam.Controls.Label lblTransID = CreateLabel(0, 0, "SemiBold", 16, TextAlignment.Start);
                // Spans both columns and is start-aligned, so the code begins at the left while
                // the end-aligned status shares row 0.
                Grid.SetColumnSpan(lblTransID, 2);
                lblTransID.SetBinding(Label.TextProperty, new Binding("TransactionCode"));
                lstGrid.Children.Add(lblTransID);
                
                Tellenex.Xam.Controls.Label lblOrderDate = CreateLabel(1, 0, "Regular", 16, TextAlignment.Start);
                lblOrderDate.Text = Translate("Order Date");
                lstGrid.Children.Add(lblOrderDate);
                
                Tellenex.Xam.Controls.Label lblCreateDate = CreateLabel(1, 0, "Regular", 16, TextAlignment.End);
                // Sits in column 0 but spans both columns and is end-aligned, so the date lands at
                // the right edge of row 1, opposite the start-aligned caption.
                Grid.SetColumnSpan(lblCreateDate, 2);
                lblCreateDate.SetBinding(Label.TextProperty, new Binding("CreateDate", converter: (IValueConverter)FindResource("Date2String")));
                lstGrid.Children.Add(lblCreateDate);
                
                // InputTransparent keeps the nested list from taking touches, and swiping is off;
                // each product row is 80 units high.
                SfListView lstItems = new SfListView {
                    Margin = new Thickness(-5, 0, -5, 0),
                    AllowSwiping = false,
                    InputTransparent = true,
                    ItemSize = 80,
                    ItemSpacing = new Thickness(5),
                    SelectionMode = global::Syncfusion.ListView.XForms.SelectionMode.Multiple,
                    StyleId = "lstItems"
                };
                Grid.SetRow(lstItems, 2);
                Grid.SetColumnSpan(lstItems, 2);
                // Lets the page react each time the nested list's binding context changes, such as
                // when the cell is given an order.
                lstItems.BindingContextChanged += root.lstItems_BindingContextChanged;
                lstItems.SetBinding(SfListView.ItemsSourceProperty, new Binding("ProductList"));
                // Sorts the bound ProductList by OrderName ascending, so the displayed order does
                // not follow the source collection's order.
                global::Syncfusion.DataSource.DataSource dataSource = new global::Syncfusion.DataSource.DataSource();
                dataSource.SortDescriptors.Add(new SortDescriptor {
                    Direction = ListSortDirection.Ascending,
                    PropertyName = "OrderName"
                });
                lstItems.SetValue(SfListView.DataSourceProperty, dataSource);
                // The product rows get their own template object with the same root, so it works
                // against the same page.
                ProductTemplate productTemplate = new ProductTemplate();
                productTemplate.root = root;
                lstItems.ItemTemplate = new DataTemplate(productTemplate.LoadDataTemplate);
                lstGrid.Children.Add(lstItems);
                
                // Registers the nested list under "lstItems" in a name scope on the Frame, so code
                // holding this tree can look it up by that name.
                NameScope nameScope = new NameScope();
                NameScope.SetNameScope(pFrame, nameScope);
                ((INameScope)nameScope).RegisterName("lstItems", lstItems);
                
                Tellenex.Xam.Controls.Label lblItems = CreateLabel(3, 0, "Regular", 18, TextAlignment.Start);
                lblItems.Text = Translate("Items");
                lstGrid.Children.Add(lblItems);
                
                Tellenex.Xam.Controls.Label lblItemsCount = CreateLabel(3, 1, "SemiBold", 18, TextAlignment.End);
                // Bound to the nested list rather than the order: the count follows ItemsSource,
                // so an order whose ProductList has 3 entries shows 3.
                lblItemsCount.SetBinding(Label.TextProperty, new Binding("ItemsSource.Count", source: lstItems));
                lstGrid.Children.Add(lblItemsCount);
                
                Tellenex.Xam.Controls.Label lblTotal = CreateLabel(4, 0, "Regular", 18, TextAlignment.Start);
                lblTotal.Text = Translate("Total Amount");
                lstGrid.Children.Add(lblTotal);
                
                Tellenex.Xam.Controls.Label lblTotalAmt = CreateLabel(4, 1, "SemiBold", 18, TextAlignment.End);
                // The Currency converter runs first; the "{0}" format then passes its result
                // through unchanged.
                lblTotalAmt.SetBinding(Label.TextProperty, new Binding("TotalAmount", converter: (IValueConverter)FindResource("Currency"), stringFormat: "{0}"));
                lblTotalAmt.TextColor = HighlightColor;
                lstGrid.Children.Add(lblTotalAmt);
                
                Tellenex.Xam.Controls.Button btnPayNow = new Tellenex.Xam.Controls.Button {
                    Margin = new Thickness(5),
                    HeightRequest = 40,
                    IsEnabled = true
                };
                Grid.SetRow(btnPayNow, 5);
                Grid.SetColumnSpan(btnPayNow, 2);
                btnPayNow.Clicked += root.btnPayNowClicked;
                // Visibility comes from StatusID through payNowConverter, so that converter
                // decides which orders show the button.
                btnPayNow.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusID", converter: (IValueConverter)FindResource("payNowConverter")));
                btnPayNow.Text = Translate("Button.PayNow");
                lstGrid.Children.Add(btnPayNow);
                
                pFrame.Content = lstGrid;
                return pFrame;
            }
            
            /// <summary>
            /// Each label is input-transparent, word-wrapped, vertically centred and placed at the
            /// given row and column; its column span stays 1 unless the caller changes it.
            /// </summary>
            private static Tellenex.Xam.Controls.Label CreateLabel(int row, int column, string fontFamily, double fontSize, TextAlignment alignment) {
                Tellenex.Xam.Controls.Label label = new Tellenex.Xam.Controls.Label {
                    FontFamily = fontFamily,
                    FontSize = fontSize,
                    HorizontalTextAlignment = alignment,
                    VerticalTextAlignment = TextAlignment.Center,
                    InputTransparent = true,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                Grid.SetRow(label, row);
                Grid.SetColumn(label, column);
                return label;
            }
            
            /// <summary>
            /// Runs MLExtension outside XAML, with no service provider, and casts its result to
            /// string.
            /// </summary>
            private static string Translate(string text) {
                return (string)((IMarkupExtension)new MLExtension { Text = text }).ProvideValue(null);
            }
            
            /// <summary>
            /// The page's own Resources are searched first, so a page-level entry overrides an
            /// application entry with the same key.
            /// </summary>
            private object FindResource(string key) {
                if (root.Resources != null && root.Resources.TryGetValue(key, out object value)) {
                    return value;
                }
                // A key found in neither dictionary is not handled by this method.
                return Application.Current.Resources[key];
            }
        }
    }
}
