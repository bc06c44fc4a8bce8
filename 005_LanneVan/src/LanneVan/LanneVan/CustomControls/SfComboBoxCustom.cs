/*
 * Adds a bindable IsValid flag, false by default, to the Syncfusion combo box; the class only
 * stores it.
 */
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    public class SfComboBoxCustom : SfComboBox
    {
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(SfComboBoxCustom), false);

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }
    }
}
