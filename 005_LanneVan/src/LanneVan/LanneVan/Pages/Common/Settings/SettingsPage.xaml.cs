/*
 * Settings page code. The constructor shows the stored tracking choice and the logged user's
 * currency code. The tracking switch saves its value and turns analytics on or off to match. The
 * currency button opens a currency dialog and shows the chosen code.
 */
using System;
using LanneVan.Models;
using LanneVan.Pages.ContentViews;
using Microsoft.AppCenter.Analytics;
using Tellenex.Xam.Dialogs;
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
            btnCurrency.Text = App.LoggedUser?.Currency?.Code;
        }

        async void swAppTracking_Toggled(object sender, ToggledEventArgs e)
        {
            LanneVan.Settings.AppTrackingEnabled = e.Value;
            await Analytics.SetEnabledAsync(e.Value);
        }

        async void btnCurrency_Clicked(object sender, EventArgs e)
        {
            DialogResult result = await ContentViewDialog.Show(new Common_Currency_SettingsCV(), MultiLanguage.Translate("Set Currency"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), "", false, false);
            // The object is read whatever the dialog outcome, so a null object leaves the label
            // unchanged.
            if (result.ExpectedObject != null)
                btnCurrency.Text = ((CurrencyModel)result.ExpectedObject).Code;
        }
    }
}
