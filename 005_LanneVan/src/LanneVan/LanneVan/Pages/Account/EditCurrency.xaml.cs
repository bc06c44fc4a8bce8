/*
 * Lets the logged-in user choose a default currency. Each time the page appears it fetches the
 * currency list, fills the combo box and preselects the account's current currency. Saving sends
 * the selection to the server and, on success, updates the in-memory account before opening the
 * account page.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditCurrency : ContentPage
    {
        public EditCurrency()
        {
            InitializeComponent();
            this.BindingContext = App.LoggedUser.Account;
            bool isIOS = Device.RuntimePlatform == "iOS";
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // loadData runs on every appearance, so returning to this page fetches the list again.
            await loadData();
        }

        async System.Threading.Tasks.Task loadData()
        {
            var activity = await Loader.Show("Loading...");
            RestResponseModel res = await App.RestBridge.GetCurrencies();
            if (res != null && res.Success && res.ExpectedObject != null)
            {
                var data = ((JToken)res.ExpectedObject).ToObject<List<CurrencyModel>>();
                cmbCurrency.DataSource = data;
                // FirstOrDefault gives null when no currency matches DefaultCurrencyID, so nothing
                // is preselected and save does nothing until the user picks one.
                cmbCurrency.SelectedItem = data.Where(x => x.ID == App.LoggedUser.Account.DefaultCurrencyID).FirstOrDefault();
            }

            // The loader is cancelled whether or not the fetch succeeded.
            await activity.Cancel();
            return;
        }

        public async void btnSave_Clicked(object s, EventArgs e)
        {
            if (cmbCurrency.SelectedItem == null)
                return;
            var activity = await Loader.Show("Loading...");
            var reqModel = new CurrencyUpdateRequest();
            reqModel.UserID = App.LoggedUser.Account.ID;
            reqModel.CurrencyID = ((CurrencyModel)cmbCurrency.SelectedItem).ID;
            RestResponseModel res = await App.RestBridge.CurrencyUpdate(reqModel);
            await activity.Cancel();

            if (res != null && res.Success)
            {
                // The in-memory account changes only after the server reports success, so a failed
                // request leaves it as it was.
                App.LoggedUser.Account.DefaultCurrencyID = ((CurrencyModel)cmbCurrency.SelectedItem).ID;
                App.LoggedUser.Currency = (CurrencyModel)cmbCurrency.SelectedItem;
                await Toast.Show("Your profile updated!", false);
                await Navigation.PushAsync(new MyAccount());
            }
            else
            {
                await Toast.Show("Internal Error #EC71", false);
            }
        }
    }
}
