using LanneVan.TemplateSelectors;
using LanneVan.Utilities;
using LanneVan.ViewModels.Management.PaymentTypes;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.PaymentTypes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentTypeManagement : ContentPage
    {
    }
}
