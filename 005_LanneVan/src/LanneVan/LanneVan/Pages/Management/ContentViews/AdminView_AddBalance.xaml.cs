/*
 * Adds a balance to an account from a dialog form. The constructor binds the form to a copy of the
 * given account and fills the currency and transaction-type combo boxes from two list views. When
 * the user accepts, the form is validated and an add-balance request is sent through
 * App.RestBridge, moving funds from the logged-in user's account to the shown account. The cancel
 * and middle buttons return true without saving anything.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using LanneVan.Views.Admin;
using System.Threading.Tasks;
using Syncfusion.XForms.ComboBox;
using Tellenex.Xam.Controls;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AdminView_AddBalance : IContentView
	{
        public event OnDialogCloseDelegate OnDialogCloseRequest; // Event triggered on dialog close request

        AccountModel ItemData { get; set; }                 // Item Data
        public object ExpectedData { get; set; }
        /// <summary>
        /// The combo boxes later use the Items collections of these two list views as their data
        /// sources.
        /// </summary>
        AdminExchangeRatesListView currencyView = new AdminExchangeRatesListView(true);
        AdminTransactionTypesModelView transactionTypeView = new AdminTransactionTypesModelView(true);
        byte[] imageBytes { get; set; }


        /// <summary>
        /// Main constructor
        /// </summary>
        public AdminView_AddBalance(AccountModel ItemData)
        {
            InitializeComponent();

            // The form binds to a new AccountModel filled from the argument, so edits made through
            // binding go to this instance and not to the caller's object.
            this.ItemData = new AccountModel();
            Statics.CopyProperties(ItemData, this.ItemData);

            BindingContext = this.ItemData;
            cmbCurrency.DataSource = currencyView.Items;
            cmbType.DataSource = transactionTypeView.Items;
        }

        /// <summary>
        /// Returns true only when the form is valid and the server reports success. Otherwise it
        /// shows a toast and returns false.
        /// </summary>
        public async Task<bool> DoSave()
        {
            // Check if form is valid
            if (!PageValidator.IsValid)
            {
                await Toast.Show(MultiLanguage.Translate("Form.FillRequiredField"));
                return false;
            }

            // Save
            var request = new AddBalanceRequestArgs
            {
                FromAccountID = App.LoggedUser.AccountID,
                ToAccountID = ItemData.ID,
                Debit = (decimal)txtBalance.Value,
                Note = txtNote.Text,
                CurrencyID = (cmbCurrency.SelectedItem as CurrencyModel).ID,
                TransactionTypeID = (cmbType.SelectedItem as TransactionTypesModel).ID
            };

            var resp = await App.RestBridge.AddBalanceToAccount(request);
            if (resp.Success)
            {
                await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"));
                return true;
            }
            else
            {
                // A fixed error code is shown here instead of any message from the response.
                await Toast.Show("Internal Error #AVAB60");
                return false;
            }
        }

        #region Dialog calls

        /// <summary>
        /// Dialog accept request
        /// </summary>
        public async Task<bool> OnAcceptButton()
        {
            return await DoSave();
        }

        public async Task OnAppearing()
        {
            
        }
        /// <summary>
        /// User wants to cancel
        /// </summary>
        public async Task<bool> OnCancelButton()
        {
            // Cancel returns true without sending any request.
            return true;
        }

        public async Task<bool> OnMiddleButton()
        {
            return true;
        }
        #endregion
    }
}
