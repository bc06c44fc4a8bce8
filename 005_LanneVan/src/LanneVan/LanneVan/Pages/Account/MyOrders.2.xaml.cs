using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LanneVan.Managers;
using LanneVan.Models;
using LanneVan.ViewModels;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyOrders : ContentPage
    {
    }
}
