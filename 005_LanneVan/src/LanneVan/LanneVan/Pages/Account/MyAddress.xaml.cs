/*
 * Shows the logged-in account's saved addresses and lets the user add, edit, delete, or mark one
 * as default. The addressView field is shared state: LoadData points it at the current account,
 * refreshes it, binds it as the page context and feeds its Items to the list. Selecting a row
 * opens an action menu whose choice leads to the edit page or to a request sent through
 * App.RestBridge.AddOreditAccountAddress. A successful request reloads the data.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json;
using P42.Utils;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAddress : ContentPage
    {
        #region attributes
        /// <summary>
        /// Built once in the constructor and reused by every reload, so its AccountID is reassigned
        /// on each LoadData.
        /// </summary>
        AccountAddressModelView addressView;
        #endregion

        #region constructor
        public MyAddress()
        {
            InitializeComponent();

            addressView = new AccountAddressModelView(false);

            lstItems.SelectionChanged += LstItems_SelectionChanged;
        }

        private async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var itemData = (AccountAddresModel)lstItems.SelectedItem;
            List<ActionItem> lst = new List<ActionItem>();

            lst.Add(new ActionItem() { ID = 1, Text = MultiLanguage.Translate("Button.Edit") });

            // IsDefault is nullable and .Value needs it set; the default address gets no "set
            // default" option, leaving two entries instead of three.
            if (!itemData.IsDefault.Value)
            {
                lst.Add(new ActionItem() { ID = 2, Text = MultiLanguage.Translate("Button.SetDefault") });
            }

            lst.Add(new ActionItem() { ID = 3, Text = MultiLanguage.Translate("Button.Delete") });

            // The result is null when the user cancels, and nothing then happens; otherwise its ID
            // picks the branch below.
            var opt = await Tellenex.Xam.Dialogs.Action.Show(lst, 3, "", MultiLanguage.Translate("Button.Cancel"), false, null);

            if (opt != null)
            {
                switch (opt.ID)
                {
                    case 1:
                        // PushAsync completes once the edit page is shown, so this refresh runs
                        // then; OnAppearing reloads again when this page returns to view.
                        await Navigation.PushAsync(new EditAddress(itemData), true);
                        await addressView.RefreshData();
                        break;
                    case 2:
                        await SetDefault(itemData);
                        break;
                    case 3:
                        await DeleteItem(itemData);
                        break;
                }
            }
            lstItems.SelectedItem = 1;
        }

        /// <summary>
        /// Runs on first display and whenever the page comes back from EditAddress, which keeps the
        /// list current after an add or edit.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();
            NavStack.Clear(this, true);
        }

        private async Task LoadData()
        {
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            // AccountID must be set before RefreshData so the view fetches the current user's
            // addresses.
            addressView.AccountID = App.LoggedUser.AccountID;
            await addressView.RefreshData();

            BindingContext = addressView;
            await activity.Cancel();

            // An empty result hides the list and shows the not-found label; any other count does
            // the reverse and rebinds the list.
            if (addressView.Items.Count == 0)
            {
                lblNotFound.IsVisible = true;
                lstItems.IsVisible = false;
            }
            else
            {
                lblNotFound.IsVisible = false;
                lstItems.IsVisible = true;
                lstItems.ItemsSource = addressView.Items;
                lstItems.RefreshView();
            }
        }
        #endregion

        #region events handlers

        async void btnAddNew(object sender, System.EventArgs e)
        {
            // Opens the edit page in add mode; the address list loads again as soon as that push
            // finishes.
            await Navigation.PushAsync(new EditAddress(false), true);
            await LoadData();
        }

        async Task DeleteItem(AccountAddresModel itemData)
        {
            var response = await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"), MultiLanguage.Translate("Dialog.SureDelete"), MultiLanguage.Translate("Button.OK"), MultiLanguage.Translate("Button.Cancel"));

            if (response)
            {
                var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

                // Deletion goes through the add/edit endpoint: only AccountID and ID are filled,
                // and IsEdit plus IsDelete select the delete case.
                AddOrEditAccountAddressRequest args = new AddOrEditAccountAddressRequest
                {
                    Address = new AccountAddresModel
                    {
                        AccountID = App.LoggedUser.AccountID,
                        ID = itemData.ID
                    },
                    IsEdit = true,
                    IsDelete = true
                };

                await activity.Cancel();

                var resp = await App.RestBridge.AddOreditAccountAddress(args);

                if (resp.Success)
                {
                    await Toast.Show(MultiLanguage.Translate("Item Deleted"));
                    // Reloading rebinds the list so the deleted address drops out.
                    await LoadData();
                }
                else
                {
                    // The error text is a fixed code, not a translated string.
                    await Toast.Show($"Internal Error #MA130");
                }
            }
        }

        async Task SetDefault(AccountAddresModel itemData)
        {
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            // Same endpoint as delete, but IsDefault with IsEdit marks this address as the
            // account's default.
            AddOrEditAccountAddressRequest args = new AddOrEditAccountAddressRequest
            {
                Address = new AccountAddresModel
                {
                    AccountID = App.LoggedUser.AccountID,
                    ID = itemData.ID
                },
                IsEdit = true,
                IsDefault = true

            };

            await activity.Cancel();

            var resp = await App.RestBridge.AddOreditAccountAddress(args);

            if (resp.Success)
            {
                await Toast.Show(MultiLanguage.Translate("Form.DefaultChanged"));
                // A reload updates every row's IsDefault, so the action menu offers "set default"
                // only on the non-default addresses.
                await LoadData();
            }
            else
            {
                await Toast.Show($"Internal Error #MA174");
            }
        }
        #endregion
    }
}
