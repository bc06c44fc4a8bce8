/*
 * Builds in code the visual tile for one filter item: a padded, rounded frame holding a two-row
 * grid with icons on top and the item's name beneath. The images and label bind to SubModelIcon
 * and Name, so the tile only shows data once its binding context is set to an item.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Controls;

namespace LanneVan.Pages.Filter
{
    public partial class StreamAndProductFilterBuilder : ContentPage
    {
        private sealed partial class FilterItemTemplate
        {
            /// <summary>
            /// Creates a fresh view tree on each call, so every item gets its own controls; the
            /// declared type is object, but the returned value is the Frame.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var defaultIcon = new TintedImage
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 75,
                    Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" }).ProvideValue(null),
                    WidthRequest = 75,
                };
                // Uses the same converter as the resource image but with parameter False instead
                // of True, so that converter alone decides from SubModelIcon which image is
                // visible.
                defaultIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("SubModelIcon",
                    converter: (IValueConverter)Application.Current.Resources["prodImageIsVisibleConverter"],
                    converterParameter: "False"));
                // A dynamic resource, so the tint follows later changes to ImageTintcolor in the
                // resources.
                defaultIcon.SetDynamicResource(TintedImage.TintColorProperty, "ImageTintcolor");

                var resourceIcon = new Tellenex.Xam.Controls.Image
                {
                    HeightRequest = 75,
                    WidthRequest = 75,
                };
                resourceIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("SubModelIcon",
                    converter: (IValueConverter)Application.Current.Resources["prodImageIsVisibleConverter"],
                    converterParameter: "True"));
                // The FromResource converter turns the bound SubModelIcon value into the image
                // source.
                resourceIcon.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding("SubModelIcon",
                    converter: (IValueConverter)Application.Current.Resources["FromResource"]));

                var iconStack = new StackLayout();
                Grid.SetRow(iconStack, 0);
                iconStack.Children.Add(defaultIcon);
                iconStack.Children.Add(resourceIcon);

                var nameLabel = new Tellenex.Xam.Controls.Label
                {
                    AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                    FontFamily = "Medium",
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("15"),
                    HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                    LineBreakMode = LineBreakMode.TailTruncation
                };
                Grid.SetRow(nameLabel, 1);
                nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Name"));

                // Rows of 80 and 40 fix the tile height whichever image shows; the 75-unit icons
                // fit inside the first row.
                var grid = new Grid()
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("80")},
                        new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("40")},
                    },
                };
                grid.Children.Add(iconStack);
                grid.Children.Add(nameLabel);

                var frame = new Frame()
                {
                    Padding = 5,
                };
                // Set as a dynamic resource so the background tracks theme changes at runtime.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");
                frame.CornerRadius = 5;
                frame.HasShadow = false;
                frame.Content = grid;

                return frame;
            }
        }
    }
}
