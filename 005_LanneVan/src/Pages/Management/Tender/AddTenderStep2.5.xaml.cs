using Tellenex.Xam.Controls;
using LanneVan.CustomControls;
using LanneVan.Library;
using LanneVan.Models;
using LanneVan.Properties;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTenderStep2 : ContentPage
    {  
    }
}
