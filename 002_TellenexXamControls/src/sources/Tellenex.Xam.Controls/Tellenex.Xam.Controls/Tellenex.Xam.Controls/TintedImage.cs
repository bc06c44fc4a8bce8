/*
 * Derives from this namespace's Image, so it carries both ImageColor and its own bindable
 * TintColor, which defaults to Color.Default.
 */
using Xamarin.Forms;

namespace Tellenex.Xam.Controls
{
    public class TintedImage : Image
    {
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(TintedImage), Color.Default);

        public Color TintColor
        {
            get { return (Color)GetValue(TintColorProperty); }
            set { SetValue(TintColorProperty, value); }
        }
    }
}
