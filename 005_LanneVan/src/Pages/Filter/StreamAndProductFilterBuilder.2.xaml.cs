using LanneVan.Models;
using LanneVan.ViewModels.Filter;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Filter {
    [XamlCompilation( XamlCompilationOptions.Compile )]
    public partial class StreamAndProductFilterBuilder : ContentPage {
    }
}
