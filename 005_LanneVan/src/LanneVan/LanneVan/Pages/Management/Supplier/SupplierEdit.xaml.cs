/*
 * Lets an admin edit a supplier account by binding the form to a new AccountModel filled from the
 * given supplier. On save, the form values are written into that model and the debit is checked.
 * The model is then sent as an update request, and the page closes on success.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using Syncfusion.XForms.Buttons;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplierEdit : ContentPage
    {
        AccountModel SupplierData { get; set; }
        public SupplierEdit(AccountModel supplierData)
        {
            InitializeComponent();

            // Edits go to this separate instance, which is also the binding context, rather than
            // to the object passed in.
            SupplierData = new AccountModel();
            Statics.CopyProperties(supplierData, SupplierData);

            Title += SupplierData.Name;
            BindingContext = SupplierData;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();

            txtSupplierName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtSupplierTitle.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            txtSupplierAddress.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
        }
        async void btnSaveClicked(System.Object sender, System.EventArgs e)
        {
            var editSupplier = new SupplierUpdateRequest();
            // The request holds the same SupplierData reference, so the assignments below still
            // reach what gets sent.
            editSupplier.SupplierData = SupplierData;
            SupplierData.Name = txtSupplierName.Text;
            SupplierData.Title = txtSupplierTitle.Text;
            SupplierData.Address = txtSupplierAddress.Text;
            SupplierData.PhoneLand = txtSupplierPhone.Text;
            SupplierData.Email = txtSupplierMail.Text;
            SupplierData.WeChat = txtSupplierWeChat.Text;
            SupplierData.CanAddProducts = chkCanAddProducts.IsChecked.Value;

            // An empty debit is written back into the field as "0", so it parses to a debit of 0.
            if (string.IsNullOrEmpty(txtDebit.Text))
            {
                txtDebit.Text = "0";
            }

            // Unparsable text ends the save before any request is sent, though the fields above
            // are already assigned to SupplierData.
            if (!decimal.TryParse(txtDebit.Text, out var debit))
            {
                await Toast.Show("Invalid debit amount", false);
                return;
            }
            SupplierData.Debit = debit;

            var activity = await Loader.Show("Loading...");
            var res = await App.RestBridge.AdminEditSupplierAccount(editSupplier);
            // The loader is closed before the result is checked, so it is dismissed on both
            // success and failure.
            await activity.Cancel();

            if (res.Success)
            {
                // Sends the "admin_supplier_update" message before the page is popped.
                MessagingCenter.Send<Page>(this, "admin_supplier_update");
                await Toast.Show("Supplier Updated!", false);
                await Navigation.PopAsync();
            }
            else
            {
                await Toast.Show("Internal Error #SE67", false);
            }
        }
    }

}
