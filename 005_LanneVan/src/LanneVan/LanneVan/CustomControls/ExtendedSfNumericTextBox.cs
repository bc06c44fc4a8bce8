using Syncfusion.SfNumericTextBox.XForms;

namespace LanneVan.CustomControls
{
    public class ExtendedSfNumericTextBox : SfNumericTextBox
    {
        public bool IsBorderErrorVisible { get; set; }

        public bool IsValid { get; set; } = true;
    }
}
