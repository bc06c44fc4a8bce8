/*
 * Builds in code the visual tree for one order row: a padded, rounded frame holding a grid with
 * three rows and two columns of labels, each bound to a property of the row's BindingContext. Row
 * 0 holds the transaction code and the status, row 1 the customer name and the modified date, and
 * row 2 the item and piece counts and the total amount. Colours come through dynamic resources, so
 * they follow later changes to those resource keys. The date and currency converters are read from
 * Application.Current.Resources at build time, so those keys must be present whenever the template
 * is built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.ListView.XForms;
using LanneVan.CustomControls;

namespace LanneVan.Pages.Management.Orders
{
    public partial class OrderManagement : ContentPage
    {
        private sealed partial class OrderItemTemplate
        {
            /// <summary>
            /// Each call creates a new frame, grid and set of labels, so no element is shared
            /// between two trees built by separate calls; the return type is object, and the caller
            /// gets the Frame.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Frame frame = new Frame
                {
                    Padding = new Thickness(5),
                    CornerRadius = 5f,
                    HasShadow = false
                };
                // A dynamic resource, unlike a one-time lookup, updates the background if the
                // "FrameInListBackgroundColor" entry is replaced later.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

                Grid grid = new Grid();
                // All three rows are Auto, so each row is as tall as its tallest label and wrapped
                // text grows the row rather than being clipped.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Two Star columns split the width evenly between the left and right halves of the
                // row.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // Order code
                Tellenex.Xam.Controls.Label codeLabel = new Tellenex.Xam.Controls.Label
                {
                    FontFamily = "SemiBold",
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(codeLabel, 0);
                Grid.SetColumn(codeLabel, 0);
                // The code label spans both columns of row 0 while the status label also sits in
                // column 1 of that row; the two cells overlap and are kept apart only by Start
                // versus End text alignment.
                Grid.SetColumnSpan(codeLabel, 2);
                codeLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("TransactionCode"));
                grid.Children.Add(codeLabel);

                // Order status
                Tellenex.Xam.Controls.Label statusLabel = new Tellenex.Xam.Controls.Label
                {
                    FontFamily = "SemiBold",
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(statusLabel, 0);
                Grid.SetColumn(statusLabel, 1);
                statusLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("OrderStatus"));
                // Status and total amount share the "WarningRed" dynamic colour key, so changing
                // that one resource recolours both.
                statusLabel.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "WarningRed");
                grid.Children.Add(statusLabel);

                // Last modification date
                Tellenex.Xam.Controls.Label dateLabel = new Tellenex.Xam.Controls.Label
                {
                    FontFamily = "Regular",
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(dateLabel, 1);
                Grid.SetColumn(dateLabel, 1);
                dateLabel.SetBinding(Xamarin.Forms.Label.TextProperty,
                    new Binding("ModifiedDate", converter: (IValueConverter)Application.Current.Resources["Date2String"]));
                grid.Children.Add(dateLabel);

                // Customer
                MultiLabel customerLabel = new MultiLabel
                {
                    FontFamily = "Regular",
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetRow(customerLabel, 1);
                Grid.SetColumn(customerLabel, 0);
                // ProvideValue is called once with a null service provider, so Value1 is a fixed
                // string taken when the tree is built, not a binding that updates afterwards.
                customerLabel.Value1 = (string)((IMarkupExtension)new MLExtension { Text = "By" }).ProvideValue(null);
                // The " {0}" format puts a space in front of the bound name; for example, a
                // CustomerName of Smith is shown as " Smith".
                customerLabel.SetBinding(MultiLabel.Value2Property, new Binding("CustomerName", stringFormat: " {0}"));
                grid.Children.Add(customerLabel);

                // Item and piece counts
                StackLayout countsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                // Only the horizontal StackLayout gets a grid position; the items and pieces
                // labels inside it sit side by side in the order they are added.
                Grid.SetRow(countsLayout, 2);
                Grid.SetColumn(countsLayout, 0);

                MultiLabel itemsLabel = new MultiLabel
                {
                    FontFamily = "Regular",
                    FontSize = 15,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The "{0}" format turns the numeric count into a string for Value1; Value2 is a
                // literal space and Value3 is fixed text read once from MLExtension.
                itemsLabel.SetBinding(MultiLabel.Value1Property, new Binding("OrderItemCount", stringFormat: "{0}"));
                itemsLabel.SetValue(MultiLabel.Value2Property, " ");
                itemsLabel.Value3 = (string)((IMarkupExtension)new MLExtension { Text = "Label.Items" }).ProvideValue(null);
                countsLayout.Children.Add(itemsLabel);

                MultiLabel piecesLabel = new MultiLabel
                {
                    FontFamily = "Regular",
                    FontSize = 15,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                piecesLabel.SetBinding(MultiLabel.Value1Property, new Binding("OrderPieceCount", stringFormat: "{0}"));
                piecesLabel.SetValue(MultiLabel.Value2Property, " ");
                piecesLabel.Value3 = (string)((IMarkupExtension)new MLExtension { Text = "Pieces" }).ProvideValue(null);
                countsLayout.Children.Add(piecesLabel);

                // The layout is added to the grid after both of its labels, so the whole counts
                // group goes into row 2, column 0 as one child.
                grid.Children.Add(countsLayout);

                // Total amount
                Tellenex.Xam.Controls.Label amountLabel = new Tellenex.Xam.Controls.Label
                {
                    FontFamily = "SemiBold",
                    FontSize = 15,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(amountLabel, 2);
                Grid.SetColumn(amountLabel, 1);
                amountLabel.SetBinding(Xamarin.Forms.Label.TextProperty,
                    new Binding("TotalAmount", converter: (IValueConverter)Application.Current.Resources["Currency"]));
                amountLabel.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "WarningRed");
                grid.Children.Add(amountLabel);

                // The grid becomes the frame's only content, and the frame is the root that is
                // returned.
                frame.Content = grid;
                return frame;
            }
        }
    }
}
