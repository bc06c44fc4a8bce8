using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using Tellenex.Xam.Dialogs;

using LanneVan;
using LanneVan.Adapters;
using LanneVan.Models;
using LanneVan.Models.Routings;
using LanneVan.Pages.Routing.Entries;
using LanneVan.CustomControls;

namespace LanneVan.Pages.Management.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductReferencesList : ContentPage
    {
     }
}
