/*
 * Backs a Xamarin.Forms page whose only behaviour is building the layout declared in its XAML,
 * compiled ahead of time.
 */
using LanneVan.Models;
using Newtonsoft.Json.Linq;
using Syncfusion.XForms.PullToRefresh;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockManagementProductFilterList : ContentPage
    {
        public StockManagementProductFilterList()
        {
            // Creates the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
