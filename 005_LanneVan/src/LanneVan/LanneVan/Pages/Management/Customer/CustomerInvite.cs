/*
 * Page for inviting a customer by name, surname and e-mail. Invite checks the input and creates
 * the customer through AddOrEditCustomer. It then reloads the customer list to find the new record
 * by e-mail, because the invitation request needs that customer's ID. The loader is cancelled on
 * every path after it is shown. On success an alert is shown and the page is popped.
 */
using System;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Customer
{
    public class CustomerInvite : ContentPage
    {
        readonly Entry txtName = new Entry { StyleId = "txtName", Placeholder = "Name" };
        readonly Entry txtSurName = new Entry { StyleId = "txtSurName", Placeholder = "Surname" };
        readonly Entry txtEmail = new Entry { StyleId = "txtEmail", Placeholder = "E-mail", Keyboard = Keyboard.Email };

        public CustomerInvite()
        {
            Title = MultiLanguage.Translate("Invite Customer");
            var btnInvite = new Button { StyleId = "btnInvite", Text = MultiLanguage.Translate("Button.Invite") };
            btnInvite.Clicked += btnInvite_Clicked;
            Content = new StackLayout { Padding = 10, Children = { txtName, txtSurName, txtEmail, btnInvite } };
        }

        async void btnInvite_Clicked(object sender, EventArgs e)
        {
            // Only the name and e-mail are required, and the e-mail check is just the presence of
            // "@", so "a@" passes. The surname may be blank.
            if (string.IsNullOrWhiteSpace(txtName.Text) || string.IsNullOrWhiteSpace(txtEmail.Text) || !txtEmail.Text.Contains("@"))
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Dialog.NameAndEmailRequired"), MultiLanguage.Translate("Button.OK"));
                return;
            }
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            var res = await App.RestBridge.AddOrEditCustomer(new AddOrEditCustomerRequest { CustomerData = new CustomerModel { Name = txtName.Text, SurName = txtSurName.Text, Email = txtEmail.Text } });
            if (res.Success)
            {
                var list = await App.RestBridge.GetCustomersList();
                // Compares the trimmed input ignoring case; when no customer matches, a toast is
                // shown and no invitation is sent.
                var customer = list.Data?.FirstOrDefault(x => string.Equals(x.Email, txtEmail.Text.Trim(), StringComparison.OrdinalIgnoreCase));
                if (customer == null)
                {
                    await activity.Cancel();
                    await Toast.Show(MultiLanguage.Translate("Dialog.InvitationNotSent"));
                    return;
                }
                // res is reused, so the check below reports the invitation result, or the creation
                // failure if creation failed.
                res = await App.RestBridge.SendLanneVanInvitation(new SupplierIniviationRequestArgs { SupplierAccountID = customer.ID });
            }
            await activity.Cancel();
            if (!res.Success)
            {
                // The server's StatusDesc is used as a translation key for the toast.
                await Toast.Show(MultiLanguage.Translate(res.StatusDesc));
                return;
            }
            await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.InvitationSent"), MultiLanguage.Translate("Button.OK"));
            await Navigation.PopAsync();
        }
    }
}
