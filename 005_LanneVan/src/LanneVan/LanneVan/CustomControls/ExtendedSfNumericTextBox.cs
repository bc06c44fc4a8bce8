/*
 * Adds two bindable flags to the Syncfusion numeric text box for error display and validity; the
 * class stores them and draws nothing from them itself.
 */
using Syncfusion.SfNumericTextBox.XForms;
using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    public class ExtendedSfNumericTextBox : SfNumericTextBox
    {
        public static readonly BindableProperty IsBorderErrorVisibleProperty = BindableProperty.Create(nameof(IsBorderErrorVisible), typeof(bool), typeof(ExtendedSfNumericTextBox), false);

        public bool IsBorderErrorVisible
        {
            get { return (bool)GetValue(IsBorderErrorVisibleProperty); }
            set { SetValue(IsBorderErrorVisibleProperty, value); }
        }

        /// <summary>
        /// Unlike the combo boxes, whose flag defaults to false, this control starts as valid.
        /// </summary>
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(ExtendedSfNumericTextBox), true);

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }
    }
}
