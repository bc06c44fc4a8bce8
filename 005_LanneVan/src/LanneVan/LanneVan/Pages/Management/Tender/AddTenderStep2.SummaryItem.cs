/*
 * Builds the visual for one summary entry: a rounded, shadowless frame with a fixed RGB
 * background, wrapping a three-by-three grid of labels. Each label binds by property name (Name,
 * OrderName, OrderCount, ItemCount, StockCount) against whatever binding context the returned
 * frame is later given, so the template itself holds no data. Each call to LoadDataTemplate builds
 * a new, separate control tree, which suits use as a per-item template factory.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Tender
{
    public partial class AddTenderStep2
    {
        private sealed partial class SummaryItemTemplate
        {
            /// <summary>
            /// Returns the frame typed as object, which matches the shape of a template-loading
            /// delegate that yields a view.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    Padding = new Thickness(5, 2, 5, 2),
                    BackgroundColor = Color.FromRgb(3, 169, 244),
                    CornerRadius = 5f,
                    HasShadow = false
                };

                // All three columns and rows are equal star sizes, so the grid splits the frame's
                // space into equal thirds both ways.
                var grid = new Grid { ColumnSpacing = 5 };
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
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                // The name takes the top-left two-by-two block (rows 0–1, columns 0–1) and wraps,
                // so long names grow downward instead of being cut off.
                Grid.SetRow(nameLabel, 0);
                Grid.SetRowSpan(nameLabel, 2);
                Grid.SetColumn(nameLabel, 0);
                Grid.SetColumnSpan(nameLabel, 2);
                grid.Children.Add(nameLabel);

                var orderNameLabel = new Label
                {
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                orderNameLabel.SetBinding(Label.TextProperty, new Binding("OrderName"));
                // Row 2 has no label in column 1, so it is blank in the bottom row.
                Grid.SetRow(orderNameLabel, 2);
                Grid.SetColumn(orderNameLabel, 0);
                grid.Children.Add(orderNameLabel);

                var orderCountLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The "{0:0}" format prints numbers with no decimals: 12 shows as "Order Count:
                // 12", and 2.6 rounds to "3".
                orderCountLabel.SetBinding(Label.TextProperty, new Binding("OrderCount", stringFormat: "Order Count: {0:0}"));
                Grid.SetRow(orderCountLabel, 0);
                Grid.SetColumn(orderCountLabel, 2);
                grid.Children.Add(orderCountLabel);

                var itemCountLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                itemCountLabel.SetBinding(Label.TextProperty, new Binding("ItemCount", stringFormat: "Total Items: {0:0}"));
                // This label is placed in row 1 across columns 1–2, so its cells overlap the name
                // block's second row in column 1.
                Grid.SetRow(itemCountLabel, 1);
                Grid.SetColumn(itemCountLabel, 1);
                Grid.SetColumnSpan(itemCountLabel, 2);
                grid.Children.Add(itemCountLabel);

                var stockCountLabel = new Label
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                stockCountLabel.SetBinding(Label.TextProperty, new Binding("StockCount", stringFormat: "Stock: {0:0}"));
                Grid.SetRow(stockCountLabel, 2);
                Grid.SetColumn(stockCountLabel, 2);
                grid.Children.Add(stockCountLabel);

                // The grid only becomes part of the view once it is set as the frame's content,
                // and the frame is the root that gets returned.
                frame.Content = grid;
                return frame;
            }
        }
    }
}
