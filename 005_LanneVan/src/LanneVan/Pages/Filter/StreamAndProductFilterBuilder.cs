/*
 * A content page compiled from XAML at build time, whose constructor builds its controls from that
 * markup.
 */
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using LanneVan.Core;
using LanneVan.Core.Service;
using LanneVan.Models;
using LanneVan.Models.Filter;
using LanneVan.Models.Service;
using LanneVan.PageModels.Common;
using LanneVan.PageModels.Filter;
using LanneVan.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Forms9Patch;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.NumericTextBox;
using Syncfusion.XForms.Buttons;

namespace LanneVan.Pages.Filter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamAndProductFilterBuilder : Xamarin.Forms.ContentPage
    {
        public StreamAndProductFilterBuilder()
        {
            // InitializeComponent creates the XAML-declared controls, so code using their fields
            // must run after this call or finds them null.
            this.InitializeComponent();
        }
    }
}
