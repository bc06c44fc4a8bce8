/*
 * Builds, in code, the view for one item of a bound list: a rounded, shadowless frame around a
 * two-row grid whose three labels bind to the item's Name, OrderName and ItemCount. Each call to
 * LoadDataTemplate creates a fresh tree, and the bindings resolve against the BindingContext the
 * list gives the returned frame.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Supplier
{
    public partial class Invites : ContentPage
    {
        private sealed partial class ug
        {
            internal object LoadDataTemplate()
            {
                // One light text color is shared by every label, so all three contrast the same
                // way with the frame background set below.
                var lightText = new Color(0.9803921580314636, 0.9803921580314636, 0.9803921580314636, 1d);

                var grid = new Grid
                {
                    ColumnSpacing = 5d
                };
                // Two equal star rows split the grid's height in half.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1d, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1d, GridUnitType.Star) });

                var nameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 16d,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = lightText
                };
                Grid.SetRow(nameLabel, 0);
                // Spanning both rows gives a long name the full height to wrap into.
                Grid.SetRowSpan(nameLabel, 2);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                grid.Children.Add(nameLabel);

                var orderLabel = new Label
                {
                    FontSize = 16d,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = lightText,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // With no column definitions, this label and the count label share row 1's single
                // cell, and Start versus End alignment pushes them to opposite edges.
                Grid.SetRow(orderLabel, 1);
                orderLabel.SetBinding(Label.TextProperty, new Binding("OrderName"));
                grid.Children.Add(orderLabel);

                var countLabel = new Label
                {
                    FontSize = 18d,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = lightText,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(countLabel, 1);
                // The custom format "0" prints the value with no decimals, so an ItemCount of 12
                // shows as "Total Items: 12".
                countLabel.SetBinding(Label.TextProperty, new Binding("ItemCount", stringFormat: "Total Items: {0:0}"));
                grid.Children.Add(countLabel);

                var frame = new Frame
                {
                    Padding = new Thickness(5d, 2d, 5d, 2d),
                    BackgroundColor = new Color(0.0117647061124444, 0.6627451181411743, 0.95686274766922, 1d),
                    CornerRadius = 5f,
                    HasShadow = false,
                    Content = grid
                };
                // The frame is the template's root and holds the grid as Content, so the item's
                // binding context flows down to the labels.
                return frame;
            }
        }
    }
}
