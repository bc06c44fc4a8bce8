using LanneVan.ViewModel.Supplier;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.LocalNotifications;
using Microsoft.AppCenter.Crashes;


namespace LanneVan.Pages.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TenderDetails : ContentPage
    {

    }

}
