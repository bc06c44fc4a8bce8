/*
 * Builds one tile for a list of models entirely in code, without XAML. A Frame holds a two-row
 * Grid. The top row stacks a tinted placeholder image and a product image, and both of their
 * visibility bindings read ModelIcon. The bottom row shows the bound Name. Converters are looked
 * up first in the parentValues elements and then in the application resources.
 */
using System.Collections.Generic;

using Xamarin.Forms;

using Tellenex.Xam.Controls.Enums;

namespace LanneVan.Pages.Filter {
    public partial class StreamAndProductFilterBuilder : global::Xamarin.Forms.ContentPage {
        private sealed partial class ModelTileTemplate {
            internal object LoadDataTemplate() {
                var frame = new Frame {
                    Padding = new Thickness(5),
                    CornerRadius = 5F,
                    HasShadow = false
                };
                // A dynamic resource, unlike a value read once, updates the background if the
                // resource dictionary entry is replaced later.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameSelectedInListBackgroundColor");

                var grid = new Grid();
                // The first row is 80 units high and holds the 75x75 images. The second row is 40
                // units high and holds the name label.
                grid.RowDefinitions.Add(new RowDefinition { Height = 80 });
                grid.RowDefinitions.Add(new RowDefinition { Height = 40 });

                var imageStack = new StackLayout();
                Grid.SetRow(imageStack, 0);

                var placeholderImage = new global::Tellenex.Xam.Controls.TintedImage {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 75.0,
                    WidthRequest = 75.0
                };
                // The same converter is used with parameter "False" here and "True" on
                // productImage, so the converter decides from ModelIcon and the parameter which of
                // the two images is visible.
                placeholderImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("ModelIcon",
                        converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
                        converterParameter: "False"));
                var placeholderSource = new global::LanneVan.ImageMultiResourceExtension {
                    Source = "LanneVan.Resources.Images.products"
                };
                // ProvideValue is called once with a null service provider, so the placeholder
                // source is fixed when the tile is built and is not bound.
                placeholderImage.Source = (ImageSource)((global::Xamarin.Forms.Xaml.IMarkupExtension)placeholderSource).ProvideValue(null);
                placeholderImage.SetDynamicResource(global::Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
                imageStack.Children.Add(placeholderImage);

                var productImage = new global::Tellenex.Xam.Controls.Image {
                    HeightRequest = 75.0,
                    WidthRequest = 75.0
                };
                productImage.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("ModelIcon",
                        converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
                        converterParameter: "True"));
                // The FromResource converter turns ModelIcon into the image source.
                productImage.SetBinding(global::Tellenex.Xam.Controls.Image.SourceProperty,
                    new Binding("ModelIcon",
                        converter: (IValueConverter)FindStaticResource("FromResource")));
                imageStack.Children.Add(productImage);

                grid.Children.Add(imageStack);

                var nameLabel = new global::Tellenex.Xam.Controls.Label {
                    FontFamily = "Medium",
                    FontSize = 15,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetRow(nameLabel, 1);
                nameLabel.AutoFit = AutoFit.Vertical;
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                grid.Children.Add(nameLabel);

                frame.Content = grid;
                return frame;
            }

            /// <summary>
            /// Resolves the key from the Resources of each VisualElement in parentValues, in
            /// enumeration order, and the first match wins. Other entries are skipped. Next it
            /// tries the application resources.
            /// </summary>
            private object FindStaticResource(string key) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                // Any unresolved converter key makes LoadDataTemplate throw instead of binding
                // with a null converter.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
