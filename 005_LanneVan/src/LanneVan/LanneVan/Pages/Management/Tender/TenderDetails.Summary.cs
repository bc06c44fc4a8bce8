/*
 * Builds the visual tree for one tender summary item: a rounded, shadowless frame around a 3×3
 * grid of equal star-sized cells. Every label binds by property name, so its text comes from
 * whatever BindingContext the frame receives. The name fills the top-left two rows and columns,
 * the order name sits below it, and three formatted count labels stack down the right column. Each
 * call to LoadDataTemplate returns a new Frame, so items never share views.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Tender
{
    public partial class TenderDetails : ContentPage
    {
        private sealed class SummaryTemplate
        {
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    ColumnSpacing = 5d,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = GridLength.Star }
                    }
                };

                var nameLabel = new Label
                {
                    FontSize = 18d,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The name spans rows 0–1 and columns 0–1 so long text can wrap over four cells,
                // leaving column 2 for the counts.
                nameLabel.SetBinding(Label.TextProperty, "Name");
                Grid.SetRow(nameLabel, 0);
                Grid.SetRowSpan(nameLabel, 2);
                Grid.SetColumn(nameLabel, 0);
                Grid.SetColumnSpan(nameLabel, 2);
                grid.Children.Add(nameLabel);

                // NoWrap keeps the order name on one line because it gets only the single cell at
                // row 2, column 0.
                var orderNameLabel = new Label
                {
                    FontSize = 16d,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                orderNameLabel.SetBinding(Label.TextProperty, "OrderName");
                Grid.SetRow(orderNameLabel, 2);
                Grid.SetColumn(orderNameLabel, 0);
                grid.Children.Add(orderNameLabel);

                // The rows 0, 1 and 2 stack the counts in column 2; the "0" format drops decimals,
                // so a count of 3 shows as "Orders: 3".
                grid.Children.Add(CreateCountLabel("OrderCount", "Orders: {0:0}", 0));
                grid.Children.Add(CreateCountLabel("ItemCount", "Items: {0:0}", 1));
                grid.Children.Add(CreateCountLabel("OfferCount", "Offers: {0:0}", 2));

                return new Frame
                {
                    Padding = new Thickness(5d, 2d, 5d, 2d),
                    CornerRadius = 5f,
                    HasShadow = false,
                    Content = grid
                };
            }

            /// <summary>
            /// Sets the row and column but leaves adding the label to the grid to the caller.
            /// </summary>
            static Label CreateCountLabel(string path, string format, int row)
            {
                var label = new Label
                {
                    FontSize = 18d,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The binding passes the bound value as {0} in the format string.
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
                Grid.SetRow(label, row);
                Grid.SetColumn(label, 2);
                return label;
            }
        }
    }
}
