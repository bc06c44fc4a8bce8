/*
 * Builds in code the visual tree for one supplier list item: a colored, rounded frame around a
 * two-row grid. The first row shows the bound Brand, Model and SubModel values side by side as
 * titles. The second row shows Quality, PartType, ProductType and Color as smaller bound labels,
 * with literal commas between some of them. Small local helper functions create every label, and
 * each binding path is a plain property name resolved against the item's BindingContext.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Supplier
{
    public partial class SupplierDetails : ContentPage
    {
        private sealed partial class SupplierItemTemplate
        {
            /// <summary>
            /// Each call builds a new Frame tree, so no control instance is shared between list
            /// items.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // NoWrap makes a long title get cut off instead of growing the first row onto
                // extra lines.
                Tellenex.Xam.Controls.Label createTitleLabel(string path)
                {
                    var label = new Tellenex.Xam.Controls.Label
                    {
                        FontFamily = "SemiBold",
                        FontSize = 20,
                        LineBreakMode = LineBreakMode.NoWrap,
                        TextColor = Color.FromHex("#fafafa"),
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    label.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(path));
                    return label;
                }

                // Bound and comma labels both start from this one style, so the whole second row
                // matches in size and color.
                Xamarin.Forms.Label createDetailLabel()
                {
                    return new Xamarin.Forms.Label
                    {
                        FontSize = 16,
                        TextColor = Color.FromHex("#fafafa"),
                        VerticalTextAlignment = TextAlignment.Center
                    };
                }

                Xamarin.Forms.Label createBoundDetailLabel(string path)
                {
                    var label = createDetailLabel();
                    label.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(path));
                    return label;
                }

                // The comma is fixed text, not bound; the order below puts one after PartType and
                // one after ProductType, with none between Quality and PartType.
                Xamarin.Forms.Label createCommaLabel()
                {
                    var label = createDetailLabel();
                    label.Text = ",";
                    return label;
                }

                Frame frame = new Frame
                {
                    Padding = new Thickness(5, 2, 5, 2),
                    BackgroundColor = Color.FromHex("#03a9f4"),
                    CornerRadius = 5f,
                    HasShadow = false
                };

                Grid grid = new Grid
                {
                    Padding = new Thickness(10)
                };
                // Row 0 holds the titles and row 1 the details; the single star column gives both
                // stacks the full width.
                grid.RowDefinitions.Add(new RowDefinition());
                grid.RowDefinitions.Add(new RowDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                StackLayout stackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                // Without this row index, both stacks would default to row 0 and overlap.
                Grid.SetRow(stackLayout, 0);
                stackLayout.Children.Add(createTitleLabel("Brand"));
                stackLayout.Children.Add(createTitleLabel("Model"));
                stackLayout.Children.Add(createTitleLabel("SubModel"));
                grid.Children.Add(stackLayout);

                StackLayout stackLayout1 = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetRow(stackLayout1, 1);
                stackLayout1.Children.Add(createBoundDetailLabel("Quality"));
                stackLayout1.Children.Add(createBoundDetailLabel("PartType"));
                stackLayout1.Children.Add(createCommaLabel());
                stackLayout1.Children.Add(createBoundDetailLabel("ProductType"));
                stackLayout1.Children.Add(createCommaLabel());
                stackLayout1.Children.Add(createBoundDetailLabel("Color"));
                grid.Children.Add(stackLayout1);

                frame.Content = grid;
                return frame;
            }
        }
    }
}
