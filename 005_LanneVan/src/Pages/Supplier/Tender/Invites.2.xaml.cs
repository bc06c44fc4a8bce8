/*
 * Builds, in code, the visual for one row of the Invites list: a light-grey rounded frame wrapping
 * a two-row grid with three labels bound to Name, OrderName and ItemCount. Each call to
 * uf.LoadDataTemplate creates a new tree, so rows never share controls.
 */
namespace LanneVan.Pages.Supplier {

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;


    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Pages\\Supplier\\Tender\\Invites.xaml")]
    public partial class Invites : ContentPage {
        private sealed class uf {
            internal object[] parentValues;
            internal Invites root;
            public uf() {
            }
            /// <summary>
            /// The bindings name no Source, so they resolve against whatever BindingContext the
            /// returned frame receives for its item.
            /// </summary>
            internal object LoadDataTemplate() {
                Frame frame = new Frame {
                    Padding = new Thickness(2),
                    BackgroundColor = Color.FromRgb(240, 240, 240),
                    CornerRadius = 5,
                    HasShadow = false
                };

                Grid grid = new Grid {
                    ColumnSpacing = 5
                };
                // Two equal star rows split the grid's height in half.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                Label nameLabel = new Label {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                Grid.SetRow(nameLabel, 0);
                // With no column set, all three labels sit in column 0; spanning both rows lets
                // the name fill the full height behind the other two.
                Grid.SetRowSpan(nameLabel, 2);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                grid.Children.Add(nameLabel);

                Label orderNameLabel = new Label {
                    FontSize = 16,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The order name and the item count share row 1, kept apart only by start versus
                // end alignment.
                Grid.SetRow(orderNameLabel, 1);
                orderNameLabel.SetBinding(Label.TextProperty, new Binding("OrderName"));
                grid.Children.Add(orderNameLabel);

                Label itemCountLabel = new Label {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(itemCountLabel, 1);
                // The "0" format prints a whole number, so an ItemCount of 3 shows "Total Items:
                // 3".
                itemCountLabel.SetBinding(Label.TextProperty, new Binding("ItemCount", stringFormat: "Total Items: {0:0}"));
                grid.Children.Add(itemCountLabel);

                frame.Content = grid;
                return frame;
            }
        }
        private sealed partial class ug {
            internal object[] parentValues;
            internal Invites root;
            public ug() {
            }
        }
    }
}
