using Tellenex.Xam.Core.Extensions;
using LanneVan.Data;
using LanneVan.Helper;
using LanneVan.Models;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static LanneVan.Helper.Logger;

namespace LanneVan.Pages.Management.Customer
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerDetails : ContentPage
    {

    }
}
