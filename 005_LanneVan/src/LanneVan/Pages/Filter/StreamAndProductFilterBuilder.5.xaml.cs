using Tellenex.Xam.Data.LanneVan;
using Microsoft.AppCenter.Analytics;
using LanneVan;
using LanneVan.Models;
using LanneVan.Pages;
using LanneVan.Pages.Modals;
using LanneVan.Services;
using Syncfusion.SfListView.XForms;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Filter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamAndProductFilterBuilder : ContentPage
    {
    }
}
