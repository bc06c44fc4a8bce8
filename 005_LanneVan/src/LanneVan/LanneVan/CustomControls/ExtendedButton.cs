/*
 * Adds a selected state to a button that paints its background: true sets a fixed blue, false
 * resets it to Color.Default.
 */
using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    public class ExtendedButton : Xamarin.Forms.Button
    {
        /// <summary>
        /// The callback runs only when the value changes, so the default false leaves any
        /// background set in markup until the first toggle.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(ExtendedButton), false,
            propertyChanged: (b, o, n) => ((ExtendedButton)b).BackgroundColor = (bool)n ? Color.FromHex("#0277BD") : Color.Default);

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }
    }
}
