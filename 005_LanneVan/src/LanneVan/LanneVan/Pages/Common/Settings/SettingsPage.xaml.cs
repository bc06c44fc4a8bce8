using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
            swAppTracking.IsToggled = LanneVan.Settings.AppTrackingEnabled;
        }

        async void swAppTracking_Toggled(object sender, ToggledEventArgs e)
        {
            LanneVan.Settings.AppTrackingEnabled = e.Value;
            await Analytics.SetEnabledAsync(e.Value);
        }
    }
}
