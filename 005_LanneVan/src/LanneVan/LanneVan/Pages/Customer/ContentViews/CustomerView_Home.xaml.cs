using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Pages.ClosingPlan;
using LanneVan.Pages.Core;
using LanneVan.Pages.Core.DialogTypics;
using LanneVan.Pages.Core.DialogTypics.EditingDialogs.WorkTask;
using LanneVan.Pages.Core.ViewBuilder;
using Syncfusion.SfRating.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;
using ZXing;

namespace LanneVan.Pages.Customer.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerView_Home : ContentView
    {
    }
}
