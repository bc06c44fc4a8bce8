/*
 * A view hidden from its constructor onward that carries a bindable IsValid flag, defaulting to
 * false rather than true as on ExtendedEntry.
 */
using Xamarin.Forms;

namespace Tellenex.Xam.Controls
{
    public class PageValidation : View
    {
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(PageValidation), false);

        public PageValidation()
        {
            IsVisible = false;
        }

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }
    }
}
