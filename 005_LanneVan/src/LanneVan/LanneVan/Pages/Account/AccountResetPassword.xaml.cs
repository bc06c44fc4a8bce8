/*
 * Page code that requests a password reset. The send handler trims the entered email, warns when
 * it is empty, and sends it as the username while a loader is shown. On success it confirms and
 * pops back to the previous page.
 */
using System;
using LanneVan.Models.Request;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountResetPassword : ContentPage
    {
        public AccountResetPassword()
        {
            InitializeComponent();
        }

        async void btnSend_Clicked(object sender, EventArgs e)
        {
            string email = txtEmail.Text?.Trim();
            if (string.IsNullOrEmpty(email))
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Dialog.FillRequiredFields"), MultiLanguage.Translate("Button.OK"));
                return;
            }

            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            var res = await App.RestBridge.ResetPassword(new ResetPasswordRequestArgs() { Username = email });
            await activity.Cancel();
            if (res.Success)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.PasswordResetSent"), MultiLanguage.Translate("Button.OK"));
                await Navigation.PopAsync();
            }
            else
            {
                // Every unsuccessful response, whatever its cause, is reported with the
                // email-not-found message, and the page stays open.
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Dialog.EmailNotFound"), MultiLanguage.Translate("Button.OK"));
            }
        }
    }
}
