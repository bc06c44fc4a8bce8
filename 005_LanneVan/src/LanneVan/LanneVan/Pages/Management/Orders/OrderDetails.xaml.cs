/*
 * Builds the row template for a product list: each row is a ViewCell holding a three-row,
 * three-column grid with a product image, the name, the OrderName and OemCode lines, and the price
 * with cart count, plus a red stock warning. Every binding path (Name, OrderName, OemCode, Price,
 * CartCount, IsInStock, Picture.ThumbPath) resolves against the row's own binding context.
 * LoadDataTemplate creates a fresh cell tree on each call. It pulls its value converters through
 * FindResource, which searches parentValues first and then the application resources.
 */
using LanneVan.CustomControls;
using LanneVan.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Orders
{
    public partial class OrderDetails : ContentPage
    {
        private sealed partial class bds
        {
            /// <summary>
            /// Returns a new ViewCell each call, so rows never share controls; no binding context
            /// is set here, leaving each row to take its item from the list.
            /// </summary>
            internal object LoadDataTemplate()
            {
                ViewCell viewCell = new ViewCell();
                Grid grid = new Grid();
                // SetDynamicResource keeps the background tied to the "FrameInListBackgroundColor"
                // key, so a later change to that resource recolours rows already shown.
                grid.SetValue(Layout.PaddingProperty, new Thickness(5.0));
                grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

                // Rows are a fixed 40 plus two equal star rows; a 160-unit-tall cell gives 40, 60
                // and 60.
                var row1 = new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40") };
                var row2 = new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") };
                var row3 = new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") };
                grid.RowDefinitions.Add(row1);
                grid.RowDefinitions.Add(row2);
                grid.RowDefinitions.Add(row3);
                // Columns are fixed 75 and 140 with a star column between; on a 400-wide cell the
                // middle column gets 185, and columns 1 and 2 together give 325 to the text that
                // spans them.
                var col1 = new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("75") };
                var col2 = new ColumnDefinition();
                var col3 = new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("140") };
                grid.ColumnDefinitions.Add(col1);
                grid.ColumnDefinitions.Add(col2);
                grid.ColumnDefinitions.Add(col3);

                // The image stack fills column 0 across rows 0 and 1, so with the 160-unit example
                // it has 100 units of height for its 75-unit images.
                StackLayout stackLayout = new StackLayout();
                stackLayout.SetValue(Grid.RowProperty, 0);
                stackLayout.SetValue(Grid.RowSpanProperty, 2);
                stackLayout.SetValue(Grid.ColumnProperty, 0);

                // Both image controls sit in this stack; which one shows depends on the visibility
                // bindings below.
                Tellenex.Xam.Controls.TintedImage tintedImage = new Tellenex.Xam.Controls.TintedImage();
                tintedImage.SetValue(Xamarin.Forms.Image.AspectProperty, Aspect.AspectFit);
                tintedImage.SetValue(VisualElement.HeightRequestProperty, 75.0);
                // prodImageIsVisibleConverter gets "False" here and "True" on the thumbnail image,
                // so for the same ThumbPath the two controls can take different visibility.
                tintedImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath", converter: FindResource("prodImageIsVisibleConverter") as IValueConverter, converterParameter: "False"));
                ImageMultiResourceExtension imageExtension = new ImageMultiResourceExtension();
                imageExtension.Source = "LanneVan.Resources.Images.products";
                // The extension is evaluated once with a null service provider, so this source is
                // fixed at template build time rather than bound per row.
                tintedImage.Source = (ImageSource)((IMarkupExtension)imageExtension).ProvideValue(null);
                // The tint follows the "ImageTintcolor" resource dynamically, like the row
                // background.
                tintedImage.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
                tintedImage.SetValue(VisualElement.WidthRequestProperty, 75.0);
                stackLayout.Children.Add(tintedImage);

                Tellenex.Xam.Controls.Image image = new Tellenex.Xam.Controls.Image();
                image.SetValue(VisualElement.HeightRequestProperty, 75.0);
                image.SetBinding(VisualElement.IsVisibleProperty, new Binding("Picture.ThumbPath", converter: FindResource("prodImageIsVisibleConverter") as IValueConverter, converterParameter: "True"));
                // The thumbnail source comes from Picture.ThumbPath passed through
                // prodImageConverter; if that resource is not found, the converter argument is
                // null.
                image.SetBinding(
                   Tellenex.Xam.Controls.Image.SourceProperty,
                   new Binding("Picture.ThumbPath",
                       BindingMode.Default,
                       FindResource("prodImageConverter") as IValueConverter,
                       null));
                image.SetValue(VisualElement.WidthRequestProperty, 75.0);
                stackLayout.Children.Add(image);
                grid.Children.Add(stackLayout);

                // The name sits in the 40-unit top row across columns 1 and 2; AutoFit.Height and
                // WordWrap are set together on this label.
                Tellenex.Xam.Controls.Label label = new Tellenex.Xam.Controls.Label();
                label.SetValue(Grid.RowProperty, 0);
                label.SetValue(Grid.ColumnProperty, 1);
                label.SetValue(Grid.ColumnSpanProperty, 2);
                label.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Height;
                label.SetValue(Xamarin.Forms.Label.FontFamilyProperty, "Medium");
                label.SetValue(Xamarin.Forms.Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("16"));
                label.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, Xamarin.Forms.LineBreakMode.WordWrap);
                label.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Name"));
                label.SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                grid.Children.Add(label);

                StackLayout stackLayout1 = new StackLayout();
                stackLayout1.SetValue(Grid.RowProperty, 1);
                stackLayout1.SetValue(Grid.ColumnProperty, 1);
                stackLayout1.SetValue(Grid.ColumnSpanProperty, 2);
                // The -2 top margin pulls the OrderName and OemCode lines up against the name row;
                // the spacing of 1 keeps the two lines close.
                stackLayout1.SetValue(View.MarginProperty, new Thickness(0.0, -2.0, 0.0, 0.0));
                stackLayout1.SetValue(StackLayout.SpacingProperty, 1.0);
                // NoWrap on both 12-size lines keeps each to a single line within the 325-unit
                // width in the example.
                Xamarin.Forms.Label label6 = new Xamarin.Forms.Label();
                label6.SetValue(Xamarin.Forms.Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("12"));
                label6.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, Xamarin.Forms.LineBreakMode.NoWrap);
                label6.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("OrderName"));
                label6.SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                stackLayout1.Children.Add(label6);
                Xamarin.Forms.Label label7 = new Xamarin.Forms.Label();
                label7.SetValue(Xamarin.Forms.Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("12"));
                label7.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, Xamarin.Forms.LineBreakMode.NoWrap);
                label7.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("OemCode"));
                label7.SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                stackLayout1.Children.Add(label7);
                grid.Children.Add(stackLayout1);

                // The price group is pushed to the right end of row 2; label10 shares that same
                // row and column span, aligned Start, so both are laid out in one cell.
                StackLayout stackLayout2 = new StackLayout();
                stackLayout2.SetValue(Grid.RowProperty, 2);
                stackLayout2.SetValue(Grid.ColumnProperty, 1);
                stackLayout2.SetValue(Grid.ColumnSpanProperty, 2);
                stackLayout2.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                stackLayout2.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                Xamarin.Forms.Label label8 = new Xamarin.Forms.Label();
                label8.SetValue(Xamarin.Forms.Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("16"));
                label8.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, Xamarin.Forms.LineBreakMode.NoWrap);
                // Price goes through the "Currency" converter; if FindResource finds nothing, or
                // the resource is not an IValueConverter, the as cast yields null.
                label8.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Price", converter: FindResource("Currency") as IValueConverter));
                label8.SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                stackLayout2.Children.Add(label8);
                Xamarin.Forms.Label label9 = new Xamarin.Forms.Label();
                label9.SetValue(Xamarin.Forms.Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("16"));
                label9.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, Xamarin.Forms.LineBreakMode.NoWrap);
                // The format "x {0:0}" shows the count with no decimals, so a CartCount of 3
                // renders as "x 3".
                label9.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("CartCount", stringFormat: "x {0:0}"));
                label9.SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                stackLayout2.Children.Add(label9);
                grid.Children.Add(stackLayout2);

                Xamarin.Forms.Label label10 = new Xamarin.Forms.Label();
                label10.SetValue(Grid.RowProperty, 2);
                label10.SetValue(Grid.ColumnProperty, 1);
                label10.SetValue(Grid.ColumnSpanProperty, 2);
                label10.SetValue(Xamarin.Forms.Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("16"));
                label10.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                // The warning's visibility is IsInStock passed through the inverseBoolConverter
                // resource, so it changes per row while its text does not.
                label10.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsInStock", converter: FindResource("inverseBoolConverter") as IValueConverter));
                label10.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, Xamarin.Forms.LineBreakMode.NoWrap);
                MLExtension ml = new MLExtension();
                ml.Text = "Insufficient Stock";
                // The warning text is resolved once through MLExtension with a null service
                // provider and assigned directly, not bound.
                label10.Text = (string)((IMarkupExtension)ml).ProvideValue(null);
                label10.SetValue(Xamarin.Forms.Label.TextColorProperty, Color.Red);
                label10.SetValue(Xamarin.Forms.Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                grid.Children.Add(label10);

                viewCell.View = grid;
                return viewCell;
            }

            /// <summary>
            /// Returns the first match for key, checking parentValues in order before the
            /// application resources, and null when neither has it; every caller casts with as, so
            /// a miss leaves the binding without a converter.
            /// </summary>
            private object FindResource(string key)
            {
                // A null parentValues skips straight to the application lookup instead of
                // throwing.
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        // Items that are not VisualElements, or have no Resources, are passed
                        // over; the first element holding the key wins, so nearer entries in
                        // parentValues can shadow later ones and the app-level value.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                        {
                            return value;
                        }
                    }
                }
                // Application.Current and its Resources are both null-checked, so the lookup just
                // falls through to null when no application resources are available.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                {
                    return appValue;
                }
                return null;
            }
        }
    }
}
