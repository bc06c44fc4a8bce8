/*
 * Lets the user choose one of the logged-in account's addresses from a list, preselecting the
 * address whose ID was passed in, and exposes the current choice through ExpectedData. OnAppearing
 * loads and binds the addresses, then selects the match. Later selection changes overwrite
 * ExpectedData. Accept and cancel only report true, and the middle button opens address editing
 * and asks the host to close.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models;
using LanneVan.Pages.Account;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Controls;
using Newtonsoft.Json;

namespace LanneVan.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Common_Address_ChangeCV : ContentView, IContentView
    {
        public event OnDialogCloseDelegate OnDialogCloseRequest;
        public AccountAddressModelView addressView = null;

        public object ExpectedData { get; set; }
        private int AddressID { get; set; }

        public Common_Address_ChangeCV(int AddressID)
        {
            InitializeComponent();
            this.AddressID = AddressID;
            addressView = new AccountAddressModelView(false);
        }

        public async Task<bool> DoSave()
        {
            return true;
        }

        public async Task<bool> OnAcceptButton()
        {
            return await DoSave();
        }

        public async Task OnAppearing()
        {
            await Tellenex.Xam.Dialogs.Loader.Show("İşleniyor...");
            addressView.AccountID = App.LoggedUser.AccountID;
            await addressView.RefreshData();
            this.BindingContext = addressView;
            // Single needs exactly one refreshed address with this ID; none or duplicates throw.
            AccountAddresModel si = addressView.Items.Single(x => x.ID == AddressID);
            
            lstItems.SelectedItem = si;
            ExpectedData = si;
            await Tellenex.Xam.Dialogs.Loader.Cancel();
        }

        public async Task<bool> OnCancelButton()
        {
            return true;
        }

        public async Task<bool> OnMiddleButton()
        {
            await Navigation.PushAsync(new EditAddress(true));
            // Signals the host with false only after the edit page has been pushed.
            OnDialogCloseRequest?.Invoke(false);
            return true;
        }

        private void lstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            AccountAddresModel si = lstItems.SelectedItem as AccountAddresModel;
            // A selection that isn't an AccountAddresModel sets ExpectedData to null.
            ExpectedData = si;
        }
    }
}
