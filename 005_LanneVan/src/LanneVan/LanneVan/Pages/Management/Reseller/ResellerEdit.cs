/*
 * Creates a new reseller or edits an existing one. With no model, the form is empty and saving
 * creates a customer marked as a reseller. With a model, the fields are prefilled, the email is
 * locked, and saving sends an account update for that user ID. After a successful save the
 * in-memory model is updated (edit mode only), "admin_reseller_update" is broadcast, a success
 * alert is shown and the page closes. A failed save shows the server's status and keeps the page
 * open.
 */
using System;
using LanneVan.Models;
using LanneVan.Models.Request;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Reseller
{
    public class ResellerEdit : ContentPage
    {
        readonly AccountModel reseller;
        readonly Entry txtName = new Entry { StyleId = "txtName", Placeholder = "Name" };
        readonly Entry txtSurName = new Entry { StyleId = "txtSurName", Placeholder = "Surname" };
        readonly Entry txtEmail = new Entry { StyleId = "txtEmail", Placeholder = "E-mail", Keyboard = Keyboard.Email };
        readonly Entry txtPhone = new Entry { StyleId = "txtPhone", Placeholder = "Phone", Keyboard = Keyboard.Telephone };
        readonly Entry txtWeChat = new Entry { StyleId = "txtWeChat", Placeholder = "WeChat" };

        public ResellerEdit() : this(null)
        {
        }

        public ResellerEdit(AccountModel reseller)
        {
            this.reseller = reseller;
            // A new reseller gets a translated title, and an existing one is titled with the
            // reseller's name.
            Title = reseller == null ? MultiLanguage.Translate("New Reseller") : reseller.Name;
            if (reseller != null)
            {
                txtName.Text = reseller.Name;
                txtSurName.Text = reseller.SurName;
                txtEmail.Text = reseller.Email;
                // The update request has no email field, so the email cannot be changed when
                // editing.
                txtEmail.IsEnabled = false;
                txtPhone.Text = reseller.PhoneLand;
                txtWeChat.Text = reseller.WeChat;
            }
            var btnSave = new Button { StyleId = "btnSave", Text = MultiLanguage.Translate("Button.Save") };
            btnSave.Clicked += btnSave_Clicked;
            Content = new ScrollView { Content = new StackLayout { Padding = 10, Children = { txtName, txtSurName, txtEmail, txtPhone, txtWeChat, btnSave } } };
        }

        async void btnSave_Clicked(object sender, EventArgs e)
        {
            // Name and email are required. Surname, phone and WeChat may stay empty.
            if (string.IsNullOrWhiteSpace(txtName.Text) || string.IsNullOrWhiteSpace(txtEmail.Text))
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Dialog.NameAndEmailRequired"), MultiLanguage.Translate("Button.OK"));
                return;
            }
            // The loader covers both request paths and is dismissed before the result is checked,
            // so it closes on failure too.
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            RestResponseModel res;
            if (reseller == null)
                res = await App.RestBridge.AddOrEditCustomer(new AddOrEditCustomerRequest { CustomerData = new CustomerModel { Name = txtName.Text, SurName = txtSurName.Text, Email = txtEmail.Text, PhoneLand = txtPhone.Text, WeChat = txtWeChat.Text, IsReseller = true } });
            else
                res = await App.RestBridge.AccountUpdate(new AccountUpdateRequestArgs { UserID = reseller.ID, FirstName = txtName.Text, LastName = txtSurName.Text ?? "", PhoneLand = txtPhone.Text ?? "", WeChat = txtWeChat.Text ?? "" });
            await activity.Cancel();
            if (!res.Success)
            {
                await Toast.Show(MultiLanguage.Translate(res.StatusDesc));
                return;
            }
            // The local model is updated only in edit mode and only after success, so the calling
            // list shows the new values.
            if (reseller != null)
            {
                reseller.Name = txtName.Text;
                reseller.SurName = txtSurName.Text;
                reseller.PhoneLand = txtPhone.Text;
                reseller.WeChat = txtWeChat.Text;
            }
            MessagingCenter.Send<Page>(this, "admin_reseller_update");
            await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.ResellerSaved"), MultiLanguage.Translate("Button.OK"));
            await Navigation.PopAsync();
        }
    }
}
