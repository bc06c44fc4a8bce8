/*
 * Builds, in code, the view for one product tile and finds the resources it needs.
 * LoadProductItemTemplate returns a framed two-row grid. The top row holds two images whose
 * visibility both follow the item's SubModelIcon, and the bottom row holds a label bound to Name.
 * The bindings set no source, so they resolve against whatever binding context the tile is given.
 * The converters come from FindStaticResource, which checks the page's resources before the
 * application's.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using P42.Utils;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Products
{
    public partial class ProductFilterBuilder : ContentPage
    {
        private object LoadProductItemTemplate()
        {
            var frame = new Frame
            {
                Padding = new Thickness(5),
                CornerRadius = 5f,
                HasShadow = false
            };
            // A dynamic resource, so the background changes if that resource key is replaced at
            // run time.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

            var grid = new Grid();
            // The image row is 80 high, enough for the 75-high images, and the name row is 40.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            var imageStack = new StackLayout();
            Grid.SetRow(imageStack, 0);

            var defaultImage = new Tellenex.Xam.Controls.TintedImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 75
            };
            // Both images pass SubModelIcon through the same converter and differ only in the
            // parameter: "False" here and "True" on iconImage.
            defaultImage.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                "SubModelIcon",
                converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
                converterParameter: "False"));
            // The markup extension is called directly with a null service provider, because no
            // XAML parser is involved here, and its result is cast to ImageSource.
            defaultImage.Source = (ImageSource)((IMarkupExtension)new ImageMultiResourceExtension
            {
                Source = "LanneVan.Resources.Images.products"
            }).ProvideValue(null);
            defaultImage.SetDynamicResource(Tellenex.Xam.Controls.TintedImage.TintColorProperty, "ImageTintcolor");
            defaultImage.WidthRequest = 75;
            imageStack.Children.Add(defaultImage);

            var iconImage = new Tellenex.Xam.Controls.Image
            {
                HeightRequest = 75
            };
            iconImage.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                "SubModelIcon",
                converter: (IValueConverter)FindStaticResource("prodImageIsVisibleConverter"),
                converterParameter: "True"));
            // The icon's source also comes from SubModelIcon, through the converter under the key
            // FromResource.
            iconImage.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty, new Binding(
                "SubModelIcon",
                converter: (IValueConverter)FindStaticResource("FromResource")));
            iconImage.WidthRequest = 75;
            imageStack.Children.Add(iconImage);

            grid.Children.Add(imageStack);

            var nameLabel = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Both,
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

        /// <summary>
        /// Returns the value from the page's resources first, then from the application's, or null
        /// when neither has the key. A null result cast to IValueConverter leaves that binding with
        /// no converter.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
