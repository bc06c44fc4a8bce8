/*
 * Builds, in code, the view for one order in the orders list: a frame holding a two-column grid
 * with the transaction code, a translated status, the date, a nested sorted product list, the item
 * count, the total and a pay-now button. Every bound value is read from the order that becomes the
 * view's binding context. Converters are looked up by key in the page's resources first and then
 * the application's. Captions are translated once, when the view is built. The `root` page field
 * supplies resources and event handlers, and is handed on to the nested product template, so it
 * must be set before LoadDataTemplate runs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Models;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using XamButton = Tellenex.Xam.Controls.Button;
using XamLabel = Tellenex.Xam.Controls.Label;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyOrders : ContentPage
    {
        private sealed partial class OrderTemplate
        {
            /// <summary>
            /// Creates a new, unshared view tree on each call, so the method can serve as a
            /// DataTemplate factory, as ProductTemplate's is used below.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var accent = Color.FromRgb(211, 47, 47);

                var frame = new Frame
                {
                    Padding = new Thickness(5),
                    CornerRadius = 5,
                    HasShadow = false
                };

                // Rows 0, 1, 3 and 4 have a fixed height of 25. Row 2 sizes to the product list.
                // Row 5 has the default star height and takes what is left, for the button.
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = 25 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 25 });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = 25 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 25 });
                grid.RowDefinitions.Add(new RowDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // Order status
                var statusLabel = CreateLabel(0, 1, "Regular", 16, TextAlignment.End);
                // Converter keys must match the resource keys exactly as spelled here.
                // FindResource throws if a key is found in neither dictionary.
                statusLabel.SetBinding(Label.TextProperty, new Binding("OrderStatus", converter: (IValueConverter)FindResource("MultiLanguge")));
                statusLabel.TextColor = accent;
                grid.Children.Add(statusLabel);

                // Transaction code
                var codeLabel = CreateLabel(0, 0, "SemiBold", 16, TextAlignment.Start);
                // The code spans both columns and shares row 0 with the status. They stay apart
                // only because the code is start-aligned and the status is end-aligned.
                Grid.SetColumnSpan(codeLabel, 2);
                codeLabel.SetBinding(Label.TextProperty, new Binding("TransactionCode"));
                grid.Children.Add(codeLabel);

                // Order date
                var dateCaption = CreateLabel(1, 0, "Regular", 16, TextAlignment.Start);
                dateCaption.Text = Translate("Order Date");
                grid.Children.Add(dateCaption);

                // Shares row 1 with the caption: the caption sits at the left, and the date,
                // spanning both columns, sits at the right.
                var dateLabel = CreateLabel(1, 0, "Regular", 16, TextAlignment.End);
                Grid.SetColumnSpan(dateLabel, 2);
                dateLabel.SetBinding(Label.TextProperty, new Binding("CreateDate", converter: (IValueConverter)FindResource("Date2String")));
                grid.Children.Add(dateLabel);

                // Ordered products
                var lstItems = new SfListView
                {
                    StyleId = "lstItems",
                    Margin = new Thickness(-5, 0, -5, 0),
                    AllowSwiping = false,
                    InputTransparent = true,
                    ItemSize = 80,
                    ItemSpacing = new Thickness(5),
                    SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple
                };
                // The list is input-transparent and not swipeable, so taps reach the order row
                // rather than individual products.
                Grid.SetRow(lstItems, 2);
                Grid.SetColumnSpan(lstItems, 2);
                // Raised whenever the list's binding context changes, including when a recycled
                // row is given another order.
                lstItems.BindingContextChanged += root.lstItems_BindingContextChanged;
                lstItems.SetBinding(SfListView.ItemsSourceProperty, new Binding("ProductList"));

                // Sorts the order's products in ascending order by each product's OrderName
                // property, not by position in ProductList.
                var dataSource = new DataSource();
                dataSource.SortDescriptors.Add(new SortDescriptor
                {
                    Direction = ListSortDirection.Ascending,
                    PropertyName = "OrderName"
                });
                lstItems.SetValue(SfListView.DataSourceProperty, dataSource);

                var productTemplate = new ProductTemplate { root = root };
                lstItems.ItemTemplate = new DataTemplate(productTemplate.LoadDataTemplate);
                grid.Children.Add(lstItems);

                // Item count
                var itemsCaption = CreateLabel(3, 0, "Regular", 18, TextAlignment.Start);
                itemsCaption.Text = Translate("Items");
                grid.Children.Add(itemsCaption);

                var itemsLabel = CreateLabel(3, 1, "SemiBold", 18, TextAlignment.End);
                // Bound to the nested list's ItemsSource rather than to the order, so the count
                // follows whatever ProductList was supplied. If that list is null, nothing is
                // shown.
                itemsLabel.SetBinding(Label.TextProperty, new Binding("ItemsSource.Count", source: lstItems));
                grid.Children.Add(itemsLabel);

                // Total amount
                var totalCaption = CreateLabel(4, 0, "Regular", 18, TextAlignment.Start);
                totalCaption.Text = Translate("Total Amount");
                grid.Children.Add(totalCaption);

                var totalLabel = CreateLabel(4, 1, "SemiBold", 18, TextAlignment.End);
                // The "{0}" format is applied to the converter's output and leaves the currency
                // text as it is.
                totalLabel.SetBinding(Label.TextProperty, new Binding("TotalAmount", converter: (IValueConverter)FindResource("Currency"), stringFormat: "{0}"));
                totalLabel.TextColor = accent;
                grid.Children.Add(totalLabel);

                // Pay now
                var payNowButton = new XamButton
                {
                    Margin = new Thickness(5),
                    HeightRequest = 40,
                    IsEnabled = true
                };
                Grid.SetRow(payNowButton, 5);
                Grid.SetColumnSpan(payNowButton, 2);
                // Every order's button calls the same page handler. The order it belongs to can be
                // read from the sender's binding context.
                payNowButton.Clicked += root.btnPayNowClicked;
                // StatusID decides, through the converter, whether the button is shown at all.
                payNowButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("StatusID", converter: (IValueConverter)FindResource("payNowConverter")));
                payNowButton.Text = Translate("Button.PayNow");
                grid.Children.Add(payNowButton);

                frame.Content = grid;
                return frame;
            }

            /// <summary>
            /// Labels are input-transparent so they never capture taps meant for the row. WordWrap
            /// lets long text grow only within its grid cell.
            /// </summary>
            private static XamLabel CreateLabel(int row, int column, string fontFamily, double fontSize, TextAlignment alignment)
            {
                var label = new XamLabel
                {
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

            private static string Translate(string text)
            {
                // Calls the markup extension directly, with no service provider. The text is fixed
                // at build time and does not update if the language changes later.
                return (string)((IMarkupExtension)new MLExtension { Text = text }).ProvideValue(null);
            }

            private object FindResource(string key)
            {
                // Page-level resources override application-level ones that have the same key.
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
                // The ResourceDictionary indexer throws KeyNotFoundException when the key is
                // missing here too.
                return Application.Current.Resources[key];
            }
        }
    }
}
