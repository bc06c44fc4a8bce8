/*
 * Adds a bindable ImageColor, default Color.Default, to the Forms image. Within this namespace
 * Image means this subclass, which CircleImage and TintedImage extend.
 */
using Xamarin.Forms;

namespace Tellenex.Xam.Controls
{
    public class Image : Xamarin.Forms.Image
    {
        public static readonly BindableProperty ImageColorProperty = BindableProperty.Create(nameof(ImageColor), typeof(Color), typeof(Image), Color.Default);

        public Color ImageColor
        {
            get { return (Color)GetValue(ImageColorProperty); }
            set { SetValue(ImageColorProperty, value); }
        }
    }
}
