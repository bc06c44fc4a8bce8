/*
 * Drives a sign-up screen that creates an account either from a name, email and password form or
 * through one of several social sign-in providers. Both paths send a request through
 * App.RestBridge while a loading dialog is shown, and on success they fill the same App and
 * Settings fields with the returned user before pushing the home page. Which social buttons appear
 * is decided once, in the constructor, from boolean app settings.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LanneVan.Pages.Account
{
    public partial class AccountRegisterPage : ContentPage
    {
        public SocialLoginServiceModelView socialLoginProvider { get; }
        public AccountRegisterPage()
        {
            this.InitializeComponent();
            // Created once per page and reused by every provider button except Apple, which goes
            // through a separate platform service.
            this.socialLoginProvider = new SocialLoginServiceModelView();
            this.btnLogin_Google.IsVisible = Statics.GetAppSettingBool("SocialLogin.Google");
            this.btnLogin_Facebook.IsVisible = Statics.GetAppSettingBool("SocialLogin.Facebook");
            this.btnLogin_Twitter.IsVisible = Statics.GetAppSettingBool("SocialLogin.Twitter");
            this.btnLogin_Instagram.IsVisible = Statics.GetAppSettingBool("SocialLogin.Instagram");
            this.btnLogin_Microsoft.IsVisible = Statics.GetAppSettingBool("SocialLogin.Microsoft");
            this.btnLogin_Yandex.IsVisible = Statics.GetAppSettingBool("SocialLogin.Yandex");
            // The Apple button can only show on iOS 13 or later; on iOS 12 or Android it is hidden
            // even when its setting is true.
            if (DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.Version.Major >= 13)
            {
                this.btnLogin_Apple.IsVisible = Statics.GetAppSettingBool("SocialLogin.Apple");
            }
            else
            {
                this.btnLogin_Apple.IsVisible = false;
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs each time the page appears, so the word-capitalising keyboards are set again
            // and focus returns to the first-name field on every return to this page.
            txtFirstName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeWord);
            txtLastName.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeWord);
            txtFirstName.Focus();
        }
        private async void btnRegistration_Clicked(System.Object sender, System.EventArgs e)
        {
            // The loader is dismissed right after the response arrives and before the result is
            // checked, so none of the three outcome branches below has to close it.
            LoadingDialogPage _loadingActivty = await Loader.Show(MultiLanguage.Translate("Loading"));
            SingupAccountRequestArgs req = new SingupAccountRequestArgs()
            {
                AccountID = App.AccountID,
                FirebaseToken = App.FIREBASETOKEN.ToString(),
                FirstName = txtFirstName.Text,
                LastName = txtLastName.Text,
                Email = txtSignupEmail.Text,
                Password = Utils.Base64Encode(txtSignupPassword.Text)
            };
            RestResponseModel m = await App.RestBridge.SignupAccount(req);
            await _loadingActivty.Cancel();
            // There are three outcomes: success logs the user in, a StatusDesc of
            // "RegisteredEmail" gets its own translated toast, and any other failure shows a fixed
            // error toast.
            if (m.Success)
            {
                // The payload must be a Json.NET JToken for this cast to work, and it is then
                // converted into a UserModel.
                UserModel usr = ((Newtonsoft.Json.Linq.JToken)m.ExpectedObject).ToObject<UserModel>();
                App.LoggedUser = usr;
                App.AccountID = usr.AccountID;
                // After an email sign-up the saved credentials are the returned account email and
                // the password as typed, unlike the social path, which saves other account fields.
                Settings.UserName = usr.Account.Email;
                Settings.Password = txtSignupPassword.Text;
                Settings.IsUserLogged = true;
                Settings.LoggedUserID = usr.AccountID;
                App.IsGuestUser = false;
                App.AccountID = usr.AccountID;

                await Toast.Show(MultiLanguage.Translate("Form.CompleteRegistration"), true);
                await Navigation.PushAsync(new MMHomeV2_Into(false));
            }
            else if (!m.Success && m.StatusDesc == "RegisteredEmail")
            {
                await Toast.Show(MultiLanguage.Translate("Dialog.AlreadyRegisteredEmail"), false);
            }
            else
            {
                await Toast.Show("Internal Error #ARP79", false);
            }
        }
        public async Task btnForgotClicked(System.Object sender, System.EventArgs e)
        {
            // The true argument makes the push animated.
            await Navigation.PushAsync(new AccountResetPassword(), true);
        }
        private async void btnBackButton_Clicked(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }
        private async void btnSocialLogin_Clicked(System.Object sender, System.EventArgs e)
        {
            // The sender must be a ToolButton, and its CommandParameter is a lowercase provider
            // key such as "google"; a key that matches no case below does nothing.
            string _socialType = ((Tellenex.Xam.Controls.ToolButton)sender).CommandParameter.ToString();
            SocialAutenticationModel _socialAccount = null;
            switch (_socialType)
            {
                case "google":
                    _socialAccount = await this.socialLoginProvider.OnAuthenticate("Google");
                    if (_socialAccount != null)
                    {
                        await this.CreateLoggedUserFromSocial(_socialAccount, "Google");
                    }
                    break;
                // Apple does not go through socialLoginProvider: the platform service returns a
                // token, and its name, email and user id are copied into a model with no photo and
                // the scheme set to "Apple".
                case "apple":
                    var idToken = await DependencyService.Get<Interfaces.IAppleSignInService>().SignInAsync();
                    // A null token skips the login, in the same way a null account does for the
                    // other providers.
                    if (idToken != null)
                    {
                        _socialAccount = new SocialAutenticationModel() { Name = idToken.Name, Email = idToken.Email, PhotoURL = null, Scheme = "Apple", SchemeID = idToken.UserId };
                        await this.CreateLoggedUserFromSocial(_socialAccount, "Apple");
                    }
                    break;
                case "facebook":
                    _socialAccount = await this.socialLoginProvider.OnAuthenticate("Facebook");
                    if (_socialAccount != null)
                    {
                        await this.CreateLoggedUserFromSocial(_socialAccount, "Facebook");
                    }
                    break;
                case "twitter":
                    _socialAccount = await this.socialLoginProvider.OnAuthenticate("Twitter");
                    if (_socialAccount != null)
                    {
                        await this.CreateLoggedUserFromSocial(_socialAccount, "Twitter");
                    }
                    break;
                case "microsoft":
                    _socialAccount = await this.socialLoginProvider.OnAuthenticate("Microsoft");
                    if (_socialAccount != null)
                    {
                        await this.CreateLoggedUserFromSocial(_socialAccount, "Microsoft");
                    }
                    break;
                case "instagram":
                    _socialAccount = await this.socialLoginProvider.OnAuthenticate("Instagram");
                    if (_socialAccount != null)
                    {
                        await this.CreateLoggedUserFromSocial(_socialAccount, "Instagram");
                    }
                    break;
                case "yandex":
                    _socialAccount = await this.socialLoginProvider.OnAuthenticate("Yandex");
                    if (_socialAccount != null)
                    {
                        await this.CreateLoggedUserFromSocial(_socialAccount, "Yandex");
                    }
                    break;
            }
        }
        /// <summary>
        /// Channel is the capitalised provider name, and it is passed unchanged to the server as
        /// the request's Channel field.
        /// </summary>
        private async Task CreateLoggedUserFromSocial(SocialAutenticationModel SocialAccount, string Channel)
        {
            SocialLoginRequestArgs req = new SocialLoginRequestArgs()
            {
                SocialUserData = SocialAccount,
                Channel = Channel,
                AccountID = App.AccountID,
                FirebaseToken = App.FIREBASETOKEN.ToString()
            };
            // The loader opens only after the request object is built and is closed before the
            // result is checked, so both branches run with the dialog already dismissed.
            LoadingDialogPage _loadingActivty = await Loader.Show(MultiLanguage.Translate("Connecting"));
            RestResponseModel m = await App.RestBridge.LoginWithSocial(req);
            await _loadingActivty.Cancel();
            if (m.Success)
            {
                UserModel usr = ((Newtonsoft.Json.Linq.JToken)m.ExpectedObject).ToObject<UserModel>();

                App.LoggedUser = usr;
                App.AccountID = usr.AccountID;
                // For social accounts the saved credentials are the SocialLoginID and the account
                // GUID, not an email and a typed password.
                Settings.UserName = usr.Account.SocialLoginID;
                Settings.Password = usr.Account.GUID.ToString();
                Settings.IsUserLogged = true;
                Settings.LoggedUserID = usr.AccountID;
                App.IsGuestUser = false;
                App.AccountID = usr.AccountID;

                // Navigation only happens on success; on failure the user stays on this page after
                // the alert.
                await Navigation.PushAsync(new MMHomeV2_Into(false));
            }
            else
            {
                //display some error
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), $"Internal Error #CLCV207!", MultiLanguage.Translate("Button.OK"));
            }
        }
    }
}
