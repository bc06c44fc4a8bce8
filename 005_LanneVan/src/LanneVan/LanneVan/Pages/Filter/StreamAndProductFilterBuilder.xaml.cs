/*
 * Builds a Xamarin.Forms page from compiled XAML, then hides the status bar on iOS and applies the
 * shared dialog-page style.
 */
using LanneVan.Service;
using LanneVan.Service.BO;
using LanneVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DialogResults = LanneVan.Service.DialogResults;
using LColors = LanneVan.Service.LColors;
using LDialogs = LanneVan.Service.LDialogs;
using LGeo = LanneVan.Service.LGeo;
using LStatusBar = LanneVan.Service.LStatusBar;
using LStorage = LanneVan.Service.LStorage;
using LStr = LanneVan.Service.LStr;
using Syncfusion.SfComboBox.XForms;
using LanneVan.Controls;
using Syncfusion.XForms.Buttons;

namespace LanneVan.Pages.Filter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamAndProductFilterBuilder : ContentPage
    {
        public StreamAndProductFilterBuilder()
        {
            InitializeComponent();
            // The flag is set on the shared singleton, and this page never restores it.
            LStatusBar.Singleton.HideStatusBarOniOS = true;

            // Because this runs after InitializeComponent, it replaces any Style the XAML set on
            // the page.
            Style = ApplicationService.Singleton.MyStyle.DialogPage;
        }
    }
}
