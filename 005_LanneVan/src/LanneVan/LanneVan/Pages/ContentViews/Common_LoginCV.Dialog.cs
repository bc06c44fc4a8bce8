/*
 * Dialog hooks and sign-in handlers of the login content view. Login and signup each send the
 * entered credentials with a Base64-encoded password, the app's account ID and the Firebase token.
 * On success, SignedIn stores the returned user in App and Settings, sets ExpectedData and asks
 * the dialog to close.
 */
using System;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;

namespace LanneVan.Pages.ContentViews
{
    public partial class Common_LoginCV
    {
        ExtendedEntry txtLoginEmail, txtLoginPassword, txtSignupName, txtSignupEmail, txtSignupPassword;

        public event OnDialogCloseDelegate OnDialogCloseRequest;
        public object ExpectedData { get; set; }

        public Task OnAppearing() => Task.CompletedTask;
        /// <summary>
        /// Accept is refused until a sign-in has set ExpectedData; cancelling nulls it, so a
        /// cancelled dialog yields no user.
        /// </summary>
        public Task<bool> DoSave() => Task.FromResult(ExpectedData != null);
        public Task<bool> OnAcceptButton() => DoSave();
        public Task<bool> OnMiddleButton() => Task.FromResult(true);
        public Task<bool> OnCancelButton()
        {
            ExpectedData = null;
            return Task.FromResult(true);
        }

        async void btnLogin_Clicked(object sender, EventArgs e)
        {
            RestResponseModel result = await App.RestBridge.LoginUser(new LoginRequestArgs
            {
                Username = txtLoginEmail.Text,
                Password = Utils.Base64Encode(txtLoginPassword.Text),
                FirebaseToken = App.FIREBASETOKEN.ToString(),
                AccountID = App.AccountID
            });
            if (result.Success)
                SignedIn(((JToken)result.ExpectedObject).ToObject<UserModel>(), txtLoginEmail.Text, txtLoginPassword.Text);
            else
                await DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Form.CredentialsWarning"), MultiLanguage.Translate("Button.OK"));
        }

        async void btnSignup_Clicked(object sender, EventArgs e)
        {
            RestResponseModel result = await App.RestBridge.SignupAccount(new SingupAccountRequestArgs
            {
                AccountID = App.AccountID,
                FirebaseToken = App.FIREBASETOKEN.ToString(),
                FirstName = txtSignupName.Text,
                Email = txtSignupEmail.Text,
                Password = Utils.Base64Encode(txtSignupPassword.Text)
            });
            // A failed signup gives feedback only when the status is RegisteredEmail; any other
            // failure shows nothing.
            if (result.Success)
                SignedIn(((JToken)result.ExpectedObject).ToObject<UserModel>(), txtSignupEmail.Text, txtSignupPassword.Text);
            else if (result.StatusDesc == "RegisteredEmail")
                await Toast.Show(MultiLanguage.Translate("Dialog.AlreadyRegisteredEmail"), false);
        }

        void SignedIn(UserModel user, string email, string password)
        {
            App.LoggedUser = user;
            // The app's account ID switches to the signed-in user's, replacing the one sent with
            // the request.
            App.AccountID = user.AccountID;
            App.IsGuestUser = false;
            Settings.UserName = email;
            // The plain password, not the encoded one, is stored; the password change page
            // compares its old-password field against this value.
            Settings.Password = password;
            Settings.IsUserLogged = true;
            Settings.LoggedUserID = user.AccountID;
            ExpectedData = user;
            // Passing true asks the hosting dialog to close; with no subscriber, nothing happens.
            OnDialogCloseRequest?.Invoke(true);
        }
    }
}
