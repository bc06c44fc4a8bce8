/*
 * Builds the visual tree for one product tile and resolves the converters its bindings need. A
 * fixed-padding, rounded frame wraps a two-row grid: the top row stacks two images and the bottom
 * row holds a label bound to Name. Both images bind IsVisible to BrandIcon through the same
 * converter and differ only in the converter parameter. FindResource looks up keys in the
 * resources of the elements in parentValues, then in the application's resources.
 */
using Tellenex.Xam.Controls.Enums;
using LanneVan.Resources.Images;
using Xamarin.Forms;

namespace LanneVan.Pages.Customer.ContentViews
{
    public partial class CustomerView_Home : ContentView
    {
        private sealed partial class ProductTileTemplate
        {
            internal object LoadDataTemplate()
            {
                var __frame = new Frame();
                __frame.SetValue(Layout.PaddingProperty, new Thickness(5));
                // The background is a dynamic resource, so the tile's colour follows any later
                // change to FrameInListBackgroundColor.
                __frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");
                __frame.SetValue(Frame.CornerRadiusProperty, 5f);
                __frame.SetValue(Frame.HasShadowProperty, false);

                var __grid = new Grid();
                // Fixed row heights of 80 and 40 keep every tile the same size; the 75-unit images
                // fit inside the 80-unit first row.
                __grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
                __grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

                var __stacklayout = new StackLayout();
                __stacklayout.SetValue(Grid.RowProperty, 0);

                var __tintedimage = new Tellenex.Xam.Controls.TintedImage();
                __tintedimage.SetValue(Xamarin.Forms.Image.AspectProperty, Aspect.AspectFit);
                __tintedimage.SetValue(VisualElement.HeightRequestProperty, 75d);
                // The parameter here is "False" and the second image passes "True", so the
                // converter can make exactly one of the pair visible for a given BrandIcon.
                __tintedimage.SetBinding(VisualElement.IsVisibleProperty, new Binding("BrandIcon", converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"), converterParameter: "False"));
                // ProvideValue is called with a null service provider, so this image source is
                // fixed when the tile is built.
                __tintedimage.Source = (ImageSource)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" }.ProvideValue(null);
                __tintedimage.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
                __tintedimage.SetValue(VisualElement.WidthRequestProperty, 75d);
                __stacklayout.Children.Add(__tintedimage);

                var __image = new Tellenex.Xam.Controls.Image();
                __image.SetValue(VisualElement.HeightRequestProperty, 75d);
                __image.SetBinding(VisualElement.IsVisibleProperty, new Binding("BrandIcon", converter: (IValueConverter)FindResource("prodImageIsVisibleConverter"), converterParameter: "True"));
                // The same BrandIcon value also feeds this image's Source through the FromResource
                // converter.
                __image.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("BrandIcon", converter: (IValueConverter)FindResource("FromResource")));
                __image.SetValue(VisualElement.WidthRequestProperty, 75d);
                __stacklayout.Children.Add(__image);

                __grid.Children.Add(__stacklayout);

                var __label = new Tellenex.Xam.Controls.Label();
                __label.SetValue(Grid.RowProperty, 1);
                __label.AutoFit = AutoFit.Height;
                __label.SetValue(Xamarin.Forms.Label.FontFamilyProperty, "Medium");
                __label.SetValue(Xamarin.Forms.Label.FontSizeProperty, 15d);
                __label.SetValue(Xamarin.Forms.Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
                __label.SetValue(Xamarin.Forms.Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
                // With two lines at most and tail truncation, longer product names are cut off
                // with an ellipsis.
                __label.SetValue(Xamarin.Forms.Label.MaxLinesProperty, 2);
                __label.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Name"));
                __grid.Children.Add(__label);

                __frame.SetValue(ContentView.ContentProperty, __grid);
                return __frame;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    // Parents are searched in order, so the first element that defines the key
                    // wins over later ones and over the application.
                    foreach (var parent in parentValues)
                    {
                        // Entries that are not VisualElements are skipped rather than failing the
                        // lookup.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                // A null result cast to IValueConverter does not throw, so the bindings are
                // created with no converter.
                return null;
            }
        }
    }
}
