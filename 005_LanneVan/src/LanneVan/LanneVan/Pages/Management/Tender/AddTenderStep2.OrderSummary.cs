/*
 * Builds the visual for one product entry: a three-by-three grid of labels, each bound by property
 * name to whatever binding context the returned view receives, wrapped in a rounded, shadowless
 * frame. The product name fills the top-left block, the order name sits bottom-left, and three
 * right-aligned counts (orders, items, stock) fill the right side. The frame is returned as an
 * object, and nothing is bound until a binding context is set on it.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Tender
{
    public partial class AddTenderStep2 : ContentPage
    {
        private sealed partial class TenderProductTemplate
        {
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    ColumnSpacing = 5.0
                };
                // Three star columns and three star rows split the grid into equal thirds in both
                // directions, so each cell's size follows the frame's size rather than its
                // content.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var nameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Spanning rows 0–1 and columns 0–1 gives the name a large block for word
                // wrapping, while row 2 of column 0 stays free for the order name.
                Grid.SetRow(nameLabel, 0);
                Grid.SetRowSpan(nameLabel, 2);
                Grid.SetColumn(nameLabel, 0);
                Grid.SetColumnSpan(nameLabel, 2);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                grid.Children.Add(nameLabel);

                var orderNameLabel = new Label
                {
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(orderNameLabel, 2);
                Grid.SetColumn(orderNameLabel, 0);
                // Binding paths are resolved against the binding context at runtime. If the
                // context has no property of that name, the label simply shows nothing instead of
                // throwing.
                orderNameLabel.SetBinding(Label.TextProperty, new Binding("OrderName"));
                grid.Children.Add(orderNameLabel);

                var orderCountLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(orderCountLabel, 0);
                Grid.SetColumn(orderCountLabel, 2);
                // The custom format "0" rounds a numeric value to a whole number, so 3 shows
                // "Orders: 3" and 3.6 shows "Orders: 4".
                orderCountLabel.SetBinding(Label.TextProperty, new Binding("OrderCount", stringFormat: "Orders: {0:0}"));
                grid.Children.Add(orderCountLabel);

                var itemCountLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(itemCountLabel, 1);
                // This label starts in the middle column and spans into the right one, giving the
                // "Items:" text two columns of width on row 1.
                Grid.SetColumn(itemCountLabel, 1);
                Grid.SetColumnSpan(itemCountLabel, 2);
                itemCountLabel.SetBinding(Label.TextProperty, new Binding("ItemCount", stringFormat: "Items: {0:0}"));
                grid.Children.Add(itemCountLabel);

                var stockCountLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(stockCountLabel, 2);
                Grid.SetColumn(stockCountLabel, 2);
                stockCountLabel.SetBinding(Label.TextProperty, new Binding("StockCount", stringFormat: "In Stock: {0:0}"));
                grid.Children.Add(stockCountLabel);

                // The padding is 5 on the left and right and 2 on the top and bottom, in that
                // order.
                var frame = new Frame
                {
                    Padding = new Thickness(5.0, 2.0, 5.0, 2.0),
                    CornerRadius = 5f,
                    HasShadow = false
                };
                // A dynamic resource is looked up by key and followed, so the background updates
                // whenever that resource entry is replaced. If the key is not found, the frame
                // keeps its default background.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");
                frame.Content = grid;
                return frame;
            }
        }
    }
}
