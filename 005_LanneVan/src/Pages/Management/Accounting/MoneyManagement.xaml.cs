using Tellenex.Xam.Core.XamarinForms;

using LanneVan.Classes;
using LanneVan.Models;
using LanneVan.Popups.Finance;
using LanneVan.ViewModels.Management.Accounting;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Accounting
{
    public partial class MoneyManagement : ContentPage
    {
    }
}
