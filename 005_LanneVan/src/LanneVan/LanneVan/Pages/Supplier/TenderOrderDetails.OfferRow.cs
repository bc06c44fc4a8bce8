/*
 * Builds the visual tree for one offer row in a tender order list: a light-grey rounded frame
 * around a grid whose labels bind to ProductName, OrderName, OfferAmount and OfferPrice on the
 * row's binding context. The price label's converter is looked up by the key "Currency" through
 * FindResource. FindResource searches the parentValues collection first and then the application
 * resources.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Supplier
{
    public partial class TenderOrderDetails : ContentPage
    {
        private sealed partial class TenderOrderLineTemplate
        {
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    Padding = new Thickness(2.0),
                    BackgroundColor = Color.FromRgb(240, 240, 240),
                    CornerRadius = 5f,
                    HasShadow = false
                };

                var grid = new Grid { ColumnSpacing = 5.0 };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // The third column is a fixed 90 units wide, and the first two star columns split
                // the remaining width equally.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90) });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var productLabel = new Label
                {
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(productLabel, 0);
                // Spanning all three columns gives the product name the full row width to
                // word-wrap in.
                Grid.SetColumnSpan(productLabel, 3);
                productLabel.SetBinding(Label.TextProperty, new Binding("ProductName"));
                grid.Children.Add(productLabel);

                var orderLabel = new Label
                {
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(orderLabel, 1);
                // The order name sits only in the first star column, so it gets about half the
                // width left after the fixed column.
                Grid.SetColumn(orderLabel, 0);
                orderLabel.SetBinding(Label.TextProperty, new Binding("OrderName"));
                grid.Children.Add(orderLabel);

                var amountLabel = new Label
                {
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetRow(amountLabel, 2);
                Grid.SetColumn(amountLabel, 0);
                // The amount and price labels share row 2 and both span every column; they sit
                // apart only because one is aligned to the start and the other to the end.
                Grid.SetColumnSpan(amountLabel, 3);
                // The custom format "0" drops decimals with rounding, so an amount of 12.6 shows
                // as "Total Pieces: 13".
                amountLabel.SetBinding(Label.TextProperty, new Binding("OfferAmount", stringFormat: "Total Pieces: {0:0}"));
                grid.Children.Add(amountLabel);

                var priceLabel = new Label
                {
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    TextColor = Color.FromRgb(211, 47, 47),
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetRow(priceLabel, 2);
                Grid.SetColumn(priceLabel, 0);
                Grid.SetColumnSpan(priceLabel, 3);
                // A missing key yields null, and the binding then formats the raw price. A
                // resource that is not an IValueConverter throws InvalidCastException here.
                var currencyConverter = (IValueConverter)FindResource("Currency");
                // The converter runs first and StringFormat then wraps its output, giving "Your
                // Offer X/piece" where X is the converted price.
                priceLabel.SetBinding(Label.TextProperty, new Binding("OfferPrice", converter: currencyConverter, stringFormat: "Your Offer {0}/piece"));
                grid.Children.Add(priceLabel);

                frame.Content = grid;
                return frame;
            }

            private object FindResource(string key)
            {
                // The first match wins, so a key found in an earlier parent hides the same key
                // further on or in the application.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                        if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var found))
                            return found;
                    }
                }

                var application = Application.Current;
                // Application.Current is checked because it can be null, for example before the
                // app object exists.
                if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                return null;
            }
        }
    }
}
