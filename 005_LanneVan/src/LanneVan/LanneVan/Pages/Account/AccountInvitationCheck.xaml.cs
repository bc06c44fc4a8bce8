/*
 * Page code that accepts an account invitation. The button handler trims the entered code and
 * warns if it is empty. It then sends the code with the logged user's account ID while a loader is
 * shown. On success it confirms and pushes a new MMHomeV2_Into page.
 */
using System;
using LanneVan.Models.Request;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountInvitationCheck : ContentPage
    {
        public AccountInvitationCheck()
        {
            InitializeComponent();
        }

        async void btnAccept_Clicked(object sender, EventArgs e)
        {
            string code = txtInvitationCode.Text?.Trim();
            if (string.IsNullOrEmpty(code))
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Dialog.FillRequiredFields"), MultiLanguage.Translate("Button.OK"));
                return;
            }

            var args = new InvitationAcceptRequestArgs() { AccountID = App.LoggedUser.AccountID, InvitationCode = code };
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            var res = await App.RestBridge.AcceptInvitation(args);
            // Cancelled before the result is inspected, so the loader is gone before either alert
            // appears.
            await activity.Cancel();
            if (res.Success)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.InvitationAccepted"), MultiLanguage.Translate("Button.OK"));
                // Pushed onto the stack rather than replacing it, so back navigation can still
                // return to this page.
                await Navigation.PushAsync(new MMHomeV2_Into(false));
            }
            else
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Dialog.InvalidInvitationCode"), MultiLanguage.Translate("Button.OK"));
            }
        }
    }
}
