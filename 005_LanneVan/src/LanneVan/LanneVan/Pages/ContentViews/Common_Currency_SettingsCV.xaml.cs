/*
 * Shows the list of currencies in a dialog so the logged-in user can choose their default
 * currency. OnAppearing loads the items through the shared view model and preselects the account's
 * current default. OnAcceptButton sends the selected currency through the REST bridge. On success,
 * it updates the logged user's default currency and ExpectedData. The cancel and middle buttons do
 * nothing but return true.
 */
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;

namespace LanneVan.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Common_Currency_SettingsCV : ContentView,IContentView
    {
        public object ExpectedData { get; set; }
        public event OnDialogCloseDelegate OnDialogCloseRequest;

        /// <summary>
        /// Holds the currency list. The constructor sets it as the BindingContext, OnAppearing
        /// refreshes it, and it is searched to find the preselected item.
        /// </summary>
        AdminExchangeRatesListView modelView = new AdminExchangeRatesListView(false);
        public Common_Currency_SettingsCV()
        {
            InitializeComponent();
            this.BindingContext = modelView;
        }

        /// <summary>
        /// Returns false without sending a request when nothing is selected. Otherwise it returns
        /// the response's Success flag. A successful response with a null object leaves the user's
        /// state unchanged.
        /// </summary>
        public async Task<bool> DoSave()
        {
            var item = (CurrencyModel)lstItems.SelectedItem;
            if (item == null)
                return false;

            var args = new CurrencyUpdateRequest
            {
                CurrencyID = item.ID,
                UserID = App.LoggedUser.AccountID
            };

            await Loader.Show("İşleniyor...");
            var response = await App.RestBridge.CurrencyUpdate(args);
            await Loader.Cancel();
            if (response.Success)
            {
                if (response.ExpectedObject != null)
                {
                    // The payload arrives as a JSON token and is converted to a CurrencyModel. Its
                    // ID becomes the account default, and the object becomes the user's currency.
                    var createdItem = ((JToken)response.ExpectedObject).ToObject<CurrencyModel>();
                    App.LoggedUser.Account.DefaultCurrencyID = createdItem.ID;
                    App.LoggedUser.Currency = createdItem;
                    this.ExpectedData = createdItem;
                }
            }
            else
                await Toast.Show(response.StatusDesc, false);
            return response.Success;
        }

        public async Task<bool> OnAcceptButton()
        {
            return await DoSave();
        }

        public async Task OnAppearing()
        {
            await Loader.Show("İşleniyor...");
            await modelView.RefreshData();
            if (App.LoggedUser.Account.DefaultCurrencyID.HasValue)
            {
                // Single throws unless exactly one loaded item has the stored default ID.
                this.lstItems.SelectedItem = modelView.Items.Single(x => x.ID == App.LoggedUser.Account.DefaultCurrencyID);
            }
            await Loader.Cancel();
        }

        public async Task<bool> OnCancelButton()
        {
            return true;
        }

        public async Task<bool> OnMiddleButton()
        {
            return true;
        }
    }
}
