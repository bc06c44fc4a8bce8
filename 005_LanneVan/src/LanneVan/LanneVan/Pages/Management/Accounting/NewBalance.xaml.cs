/*
 * Lets the user record a new balance entry for an account and send it to the server. The
 * constructor binds the page to a new AccountModel, filled through Statics.CopyProperties from the
 * passed account, and fills the currency and transaction-type pickers. An image picked from the
 * gallery or camera is kept in memory and sent as the invoice data. On save, the form is validated
 * and the amount and currency code are confirmed in a dialog before the request goes through
 * App.RestBridge. Success broadcasts a message and closes the page.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Models.Response;
using LanneVan.Views;
using LanneVan.Views.Admin;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Accounting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewBalance : ContentPage
    {
        #region Data

        private AccountModel ItemData { get; set; }
        private AdminExchangeRatesListView currencyView = new AdminExchangeRatesListView(true);
        private AdminTransactionTypesModelView transactionTypeView = new AdminTransactionTypesModelView(true);
        /// <summary>
        /// Stays null until an image is picked, in which case the request carries no invoice data.
        /// </summary>
        private byte[] imageBytes { get; set; }

        #endregion

        public NewBalance(AccountModel ItemData)
        {
            InitializeComponent();

            // The page binds its own new instance rather than the passed one.
            this.ItemData = new AccountModel();

            LanneVan.Statics.CopyProperties(ItemData, this.ItemData);
            this.BindingContext = this.ItemData;

            this.cmbCurrency.DataSource = currencyView.Items;
            this.cmbType.DataSource = transactionTypeView.Items;
        }

        #region Events

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();

        }

        #endregion
        #region Functions

        private async Task LoadData()
        {
        }

        #endregion

        #region Method

        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            if (!this.PageValidator.IsValid)
            {
                await Toast.Show(MultiLanguage.Translate("Form.FillRequiredField"), false);
                return;
            }

            // The confirmation text fills the translated template with the entered amount and the
            // selected currency's code; only a Yes answer builds and sends the request.
            if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"), String.Format(MultiLanguage.Translate("Dialog.CreateBalance"), Convert.ToDecimal(this.txtBalance.Value), ((CurrencyModel)this.cmbCurrency.SelectedItem).Code), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.Cancel")))
            {
                AddBalanceRequestArgs nrole = new AddBalanceRequestArgs
                {
                    ToAccountID = this.ItemData.ID,
                    Debit = Convert.ToDecimal(txtBalance.Value),
                    Note = this.txtNote.Text,
                    CurrencyID = ((CurrencyModel)cmbCurrency.SelectedItem).ID,
                    TransactionTypeID = ((TransactionTypesModel)cmbType.SelectedItem).ID,
                    InvoiceData = imageBytes
                };
                // The debit comes from the user's company when CompanyID is positive, otherwise
                // from the user's own account; for example, CompanyID 0 uses AccountID.
                if (App.LoggedUser.CompanyID > 0)
                    nrole.FromAccountID = App.LoggedUser.CompanyID;
                else
                    nrole.FromAccountID = App.LoggedUser.AccountID;

                if ((await App.RestBridge.AddBalanceToAccount(nrole)).Success)
                {
                    // Sent from App.Main before the toast and navigation, so any subscriber to
                    // this message hears of the new balance.
                    MessagingCenter.Send((Page)App.Main, "added_NewBalance");

                    await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"), false);
                    await Navigation.PopAsync();
                }
                else
                {
                    await Toast.Show("Internal Error #NB60", false);
                }

            }
        }

        private async void btnFromGallery_Clicked(object sender, EventArgs e)
        {
            var picked = await GalleryPicker.Show();

            if (picked != null)
            {
                this.imageBytes = picked;
                // The factory creates a fresh MemoryStream over the picked array each time the
                // image source asks for a stream.
                this.imgPhoto.Source = ImageSource.FromStream(() => new MemoryStream(picked));
            }
        }

        private async void btnFromCamera_Clicked(object sender, EventArgs e)
        {
            // A null result from the camera keeps the earlier image, so a cancelled capture does
            // not clear a previous pick.
            this.imageBytes = await CameraPicker.Show() ?? this.imageBytes;

            if (this.imageBytes != null)
            {
                // The lambda reads the imageBytes field when the stream is opened, not the value
                // it holds at this point.
                this.imgPhoto.Source = ImageSource.FromStream(() => new MemoryStream(imageBytes));
            }
        }
        #endregion




    }
}
