/*
 * Builds the visual for one product tile in code: a rounded frame holding a two-row grid, with
 * images on top and the product name below. Both images read the bound item's QualityIcon through
 * converters looked up by key. FindStaticResource resolves those converter keys, first from the
 * page's resources and then from the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Filter
{
    public partial class StreamAndProductFilterBuilder : ContentPage
    {
        /// <summary>
        /// Each call creates and returns a new frame and its children, so no views are shared
        /// between tiles.
        /// </summary>
        private object LoadProductItemTemplate()
        {
            var frame = new Frame
            {
                Padding = new Thickness(5.0),
                CornerRadius = 5f,
                HasShadow = false
            };
            // Set as a dynamic resource, so the background updates if the resource value changes
            // later.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

            var grid = new Grid();
            // The top row is 80 high, which leaves room for the 75-high images. The second row is
            // 40 high for the name.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            var imageStack = new StackLayout();
            Grid.SetRow(imageStack, 0);

            var productImage = new Tellenex.Xam.Controls.TintedImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 75.0
            };
            // Both images bind QualityIcon through the same converter. Only the parameter differs
            // ("False" here, "True" below), so the converter decides which of the two images is
            // visible.
            productImage.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("QualityIcon",
                    converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
                    converterParameter: "False"));
            var productImageSource = new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" };
            // The source is resolved once, when the tile is built, and is not bound.
            productImage.Source = (ImageSource)((IMarkupExtension)productImageSource).ProvideValue(null);
            productImage.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
            productImage.WidthRequest = 75.0;
            imageStack.Children.Add(productImage);

            var qualityImage = new Tellenex.Xam.Controls.Image
            {
                HeightRequest = 75.0
            };
            qualityImage.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("QualityIcon",
                    converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
                    converterParameter: "True"));
            // The image source comes from QualityIcon through the "FromResource" converter.
            qualityImage.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty,
                new Binding("QualityIcon",
                    converter: (IValueConverter)FindStaticResource("FromResource")));
            qualityImage.WidthRequest = 75.0;
            imageStack.Children.Add(qualityImage);

            grid.Children.Add(imageStack);

            var nameLabel = new Tellenex.Xam.Controls.Label();
            Grid.SetRow(nameLabel, 1);
            nameLabel.AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Width;
            nameLabel.FontFamily = "Medium";
            nameLabel.FontSize = 15.0;
            nameLabel.HorizontalTextAlignment = TextAlignment.Center;
            nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
            nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Name"));
            grid.Children.Add(nameLabel);

            frame.Content = grid;
            return frame;
        }

        private object FindStaticResource(string key)
        {
            object value;
            // Page resources are checked first, so a page key hides an application key with the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Returns null when neither dictionary has the key.
            return null;
        }
    }
}
