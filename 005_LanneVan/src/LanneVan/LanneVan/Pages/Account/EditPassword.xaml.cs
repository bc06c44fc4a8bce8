/*
 * Page code for changing the password. The save handler runs three checks in order, each stopping
 * with a warning: both password fields are filled, the old password equals the one kept in
 * Settings, and the new password equals its confirmation. It then sends the Base64-encoded new
 * password under the logged user's account ID. Only on success does it store the new password in
 * Settings, confirm and pop the page.
 */
using System;
using LanneVan.Models.Request;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditPassword : ContentPage
    {
        public EditPassword()
        {
            InitializeComponent();
        }

        async void btnSave_Clicked(object sender, EventArgs e)
        {
            // The confirmation field is not checked for emptiness here; an empty confirmation
            // fails the match check below instead.
            if (string.IsNullOrEmpty(txtOldPassword.Text) || string.IsNullOrEmpty(txtNewPassword.Text))
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Dialog.FillRequiredFields"), MultiLanguage.Translate("Button.OK"));
                return;
            }
            if (txtOldPassword.Text != Settings.Password)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Dialog.WrongOldPassword"), MultiLanguage.Translate("Button.OK"));
                return;
            }
            if (txtNewPassword.Text != txtNewPasswordConfirm.Text)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Dialog.PasswordsDoNotMatch"), MultiLanguage.Translate("Button.OK"));
                return;
            }

            var args = new PasswordChangeRequest() { UserID = App.LoggedUser.AccountID, Password = Utils.Base64Encode(txtNewPassword.Text) };
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            var res = await App.RestBridge.ChangePassword(args);
            await activity.Cancel();
            if (res.Success)
            {
                // Updated only after the server accepts, so a failed call leaves the stored
                // password, and with it the old-password check, unchanged.
                Settings.Password = txtNewPassword.Text;
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.PasswordChanged"), MultiLanguage.Translate("Button.OK"));
                await Navigation.PopAsync();
            }
            else
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Dialog.ServerError.1"), MultiLanguage.Translate("Button.OK"));
            }
        }
    }
}
