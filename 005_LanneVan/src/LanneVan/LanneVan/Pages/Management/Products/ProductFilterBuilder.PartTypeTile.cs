/*
 * Builds in code a product tile: a themed frame around a grid with an 80-unit icon row over a
 * 40-unit name row. Two stacked images both bind PartTypeIcon through one visibility converter
 * with opposite parameters, so that value decides which image shows. Converters come from
 * GetStaticResource, which checks the page's resources before the application's.
 */
using Tellenex.Xam.Controls;
using LanneVan.Models;
using Newtonsoft.Json;
using P42.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
    public partial class ProductFilterBuilder : ContentPage
    {
        private object LoadProductTemplate()
        {
            var frame = new Frame
            {
                Padding = new Thickness(5),
                CornerRadius = 5,
                HasShadow = false
            };
            // A dynamic resource, so the background follows later changes to that resource key.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            var iconStack = new StackLayout();
            Grid.SetRow(iconStack, 0);

            var defaultIcon = new TintedImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 75,
                WidthRequest = 75
            };
            // The part-type image below uses the same converter with "True", so these two images
            // toggle from one bound value.
            defaultIcon.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("PartTypeIcon", BindingMode.Default, (IValueConverter)GetStaticResource("prodImageIsVisibleConverter"), "False"));
            // The source is resolved once when the tile is built, by calling the markup extension
            // with no service provider; it is not bound.
            defaultIcon.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension
            {
                Source = "LanneVan.Resources.Images.products"
            }).ProvideValue(null);
            defaultIcon.SetDynamicResource(TintedImage.TintColorProperty, "ImageTintcolor");
            iconStack.Children.Add(defaultIcon);

            var partTypeImage = new Tellenex.Xam.Controls.Image
            {
                HeightRequest = 75,
                WidthRequest = 75
            };
            partTypeImage.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("PartTypeIcon", BindingMode.Default, (IValueConverter)GetStaticResource("prodImageIsVisibleConverter"), "True"));
            // The FromResource converter turns the PartTypeIcon value into the image source.
            partTypeImage.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty,
                new Binding("PartTypeIcon", BindingMode.Default, (IValueConverter)GetStaticResource("FromResource")));
            iconStack.Children.Add(partTypeImage);

            grid.Children.Add(iconStack);

            var nameLabel = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Lines,
                FontFamily = "Medium",
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(nameLabel, 1);
            nameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Name"));
            grid.Children.Add(nameLabel);

            frame.Content = grid;
            return frame;
        }

        private object GetStaticResource(string key)
        {
            // The page dictionary wins; otherwise the application indexer is used, and it throws
            // KeyNotFoundException if the key is missing there too.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
