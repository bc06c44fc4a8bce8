/*
 * Extends the Syncfusion combo box with a bindable validity flag and a bindable ItemsSource that
 * is forwarded to the control's own DataSource.
 */
using System.Collections;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    public class ExtendedSfComboBox : SfComboBox
    {
        /// <summary>
        /// Stored only; nothing in this class reads it, so it has effect only where other code or
        /// styles bind to it.
        /// </summary>
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(ExtendedSfComboBox), false);

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        /// <summary>
        /// The forwarding runs one way: setting DataSource directly leaves ItemsSource unchanged,
        /// and reassigning ItemsSource replaces DataSource, null included.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ExtendedSfComboBox), null,
            propertyChanged: (b, o, n) => ((ExtendedSfComboBox)b).DataSource = (IEnumerable)n);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
    }
}
