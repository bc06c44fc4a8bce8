/*
 * Builds a product image template: each item becomes a 250x250 aspect-filled image whose source
 * binds to BigPath through a converter found by key.
 */
using LanneVan.CustomControls;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TellenexImage = Tellenex.Xam.Controls.Image;

namespace LanneVan.Pages.Common.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductView : ContentPage
    {
        private DataTemplate CreateImageTemplate()
        {
            return new DataTemplate(() =>
            {
                var image = new TellenexImage();
                image.SetValue(TellenexImage.AspectProperty, Aspect.AspectFill);
                image.SetValue(VisualElement.HeightRequestProperty, 250d);
                // The converter lookup runs for every image the template creates; a null result
                // leaves BigPath unconverted.
                image.SetBinding(TellenexImage.SourceProperty, new Binding("BigPath", converter: FindConverter("prodImageConverter")));
                image.SetValue(VisualElement.WidthRequestProperty, 250d);
                return image;
            });
        }

        private IValueConverter FindConverter(string key)
        {
            // Page resources take precedence; a value under the key that is not a converter
            // returns null without checking the application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as IValueConverter;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;

            return null;
        }
    }
}
