/*
 * Builds in code the card for one brand in a list: a rounded, shadowless frame holding a two-row
 * grid, with an image area above a name label. The image area stacks two images whose visibility
 * comes from the same BrandIcon binding and converter, with opposite parameters "False" and
 * "True". Converters are looked up in the page's Resources by key, so those entries must exist
 * before this method runs.
 */
using Tellenex.Xam.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace LanneVan.Pages.Account
{
    public partial class StreamInterestBuilder : ContentPage
    {
        // Builds the card shown for each brand in the list
        private Frame CreateBrandItemView()
        {
            // Fixed row heights of 80 for the images and 40 for the name give every card the same
            // height, whatever the name length.
            const double iUniformMinfHeight = 80d;
            const double iUniformMininHeight = 40d;

            // Brand.Icon image
            // datos oficiales para mostrar imagenes fijas de un producto o bien imagen generica
            var imgProductImg = new TintedImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 75,
                Source = (ImageSource)new ImageMultiResourceExtension { Source = "LanneVan.Resources.Images.products" }.ProvideValue(new XamlServiceProvider()),
                WidthRequest = 75
            };
            // Paired with the "True" parameter on imgBrandIcon, this lets the converter choose
            // which of the two images is shown for the same BrandIcon value.
            imgProductImg.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("BrandIcon", converter: (IValueConverter)Resources["prodImageIsVisibleConverter"], converterParameter: "False"));
            // A dynamic resource rather than a fixed color, so the tint follows later changes to
            // "ImageTintcolor".
            imgProductImg.SetDynamicResource(TintedImage.TintColorProperty, "ImageTintcolor");

            var imgBrandIcon = new Tellenex.Xam.Controls.Image
            {
                HeightRequest = 75,
                WidthRequest = 75
            };
            imgBrandIcon.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("BrandIcon", converter: (IValueConverter)Resources["prodImageIsVisibleConverter"], converterParameter: "True"));
            // The icon value is not used directly as a source; it first passes through the
            // "FromResource" converter.
            imgBrandIcon.SetBinding(Tellenex.Xam.Controls.Image.SourceProperty,
                new Binding("BrandIcon", converter: (IValueConverter)Resources["FromResource"]));

            var imageStack = new StackLayout
            {
                Children =
                {
                    imgProductImg,
                    imgBrandIcon
                }
            };
            // Grid rows are attached properties, so they can be set before the children are added
            // to the grid below.
            Grid.SetRow(imageStack, 0);

            // Nombre del Producto
            var lblName = new Tellenex.Xam.Controls.Label
            {
                AutoFit = Tellenex.Xam.Controls.Enums.AutoFit.Height,
                FontFamily = "Medium",
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // No binding source is given, so Name and BrandIcon resolve against whatever
            // BindingContext the returned frame inherits.
            lblName.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("Name"));
            Grid.SetRow(lblName, 1);

            var frame = new Frame
            {
                Padding = new Thickness(5),
                CornerRadius = 5f,
                HasShadow = false,

                Content = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(iUniformMinfHeight) },
                        new RowDefinition { Height = new GridLength(iUniformMininHeight) }
                    },

                    Children =
                    {
                        imageStack,
                        lblName
                    }
                }
            };
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "FrameInListBackgroundColor");

            return frame;
        }
    }
}
