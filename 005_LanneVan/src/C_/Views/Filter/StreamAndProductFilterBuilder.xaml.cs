using Tellenex.Xam.Core;
using LanneVan.Controls;
using LanneVan.Models;
using LanneVan.Models.Consultation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Filter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamAndProductFilterBuilder : ContentPage
    {
    }
}
