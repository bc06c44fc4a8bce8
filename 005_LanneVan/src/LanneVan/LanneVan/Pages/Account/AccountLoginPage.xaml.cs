/*
 * Drives the sign-in screen: the constructor shows only the social buttons enabled in app
 * settings, and then either the email/password button or a social button sends a request to
 * App.RestBridge. Email login sends the typed credentials directly. Each social button first gets
 * a SocialAutenticationModel, either from the native Apple service or from socialLoginProvider,
 * and hands it to CreateLoggedUserFromSocial. On success, both paths convert result.ExpectedObject
 * to a UserModel, write it into the App statics and the persisted Settings, and push
 * MMHomeV2_Into; on failure they show a warning. The page also links to password reset and
 * registration, and can go back.
 */
using Tellenex.Xam;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Interfaces;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountLoginPage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and reused by every social sign-in in
        /// btnSocialLogin_Clicked that does not use the native Apple service.
        /// </summary>
        public SocialLoginServiceModelView socialLoginProvider { get; }

        public AccountLoginPage()
        {
            InitializeComponent();

            // Must be assigned before any button can fire, because the social handler calls
            // OnAuthenticate on it directly.
            socialLoginProvider = new SocialLoginServiceModelView();
            // Each social button's visibility comes from a boolean app setting keyed by provider
            // name, so showing or hiding a provider needs only a configuration change.
            btnLogin_Google.IsVisible = Statics.GetAppSettingBool("SocialLogin.Google");
            btnLogin_Facebook.IsVisible = Statics.GetAppSettingBool("SocialLogin.Facebook");
            btnLogin_Twitter.IsVisible = Statics.GetAppSettingBool("SocialLogin.Twitter");
            btnLogin_Instagram.IsVisible = Statics.GetAppSettingBool("SocialLogin.Instagram");
            btnLogin_Microsoft.IsVisible = Statics.GetAppSettingBool("SocialLogin.Microsoft");
            btnLogin_Yandex.IsVisible = Statics.GetAppSettingBool("SocialLogin.Yandex");
            // Apple is the exception: its button can appear only on iOS with major version 13 or
            // higher, and then only if its setting is on. For example, iOS 12.4 hides it whatever
            // SocialLogin.Apple says.
            if (DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.Version.Major >= 13)
                btnLogin_Apple.IsVisible = Statics.GetAppSettingBool("SocialLogin.Apple");
            else
                btnLogin_Apple.IsVisible = false;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Focuses the email field each time the page becomes visible, including when returning
            // from the pages pushed from here.
            txtLoginEmail.Focus();
        }

        public async void btnLogin_Click(object sender, EventArgs e)
        {
            // Builds the request from the two text fields, the stored Firebase token and the
            // current App.AccountID. The password goes through Utils.Base64Encode here, while
            // Settings below keeps the text exactly as typed.
            var request = new LoginRequestArgs()
            {
                Username = txtLoginEmail.Text,
                Password = Utils.Base64Encode(txtLoginPassword.Text),
                FirebaseToken = App.FIREBASETOKEN.ToString(),
                AccountID = App.AccountID
            };

            // The loader is shown before the call and cancelled right after it, before the result
            // is checked, so the alert or the navigation below appears without the overlay.
            LoadingDialogPage activity = await Loader.Show(MultiLanguage.Translate("LoggingIn"));
            RestResponseModel result = await App.RestBridge.LoginUser(request);
            await activity.Cancel();

            if (result.Success)
            {
                // ExpectedObject is cast to JToken, so the bridge must leave the payload as parsed
                // JSON; ToObject then maps it to UserModel.
                var user = ((JToken)result.ExpectedObject).ToObject<UserModel>();
                App.LoggedUser = user;
                App.AccountID = user.AccountID;

                // These persisted values keep the email and password as typed, along with the
                // logged flag and the user ID, so they outlive the process, unlike the App
                // statics.
                Settings.UserName = txtLoginEmail.Text;
                Settings.Password = txtLoginPassword.Text;
                Settings.IsUserLogged = true;
                Settings.LoggedUserID = user.AccountID;
                App.IsGuestUser = false;
                App.AccountID = user.AccountID;

                // REDIREZIONO SULLA HOME PRINCIPALE
                await Navigation.PushAsync(new MMHomeV2_Into(false));
            }
            else
            {
                // Any unsuccessful result, whatever the reason, shows the same credentials
                // warning.
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"),
                                        MultiLanguage.Translate("Form.CredentialsWarning"),
                                        MultiLanguage.Translate("Button.OK"));
            }
        }

        private async void btnSocialLogin_Clicked(object sender, EventArgs e)
        {
            // The scheme comes from the pressed ToolButton's CommandParameter. Case labels are
            // lowercase, and a value that matches no case falls through with nothing done. The
            // capitalised name passed on becomes the Channel sent to the server.
            string Scheme = ((ToolButton)sender).CommandParameter.ToString();
            SocialAutenticationModel Account = null;
            switch(Scheme)
            {
                case "google":
                    // Each case has its own try, so any exception, from the provider or from
                    // CreateLoggedUserFromSocial, ends as an alert showing ex.Message. A null
                    // account ends the case with no message.
                    try
                    {
                        Account = await socialLoginProvider.OnAuthenticate("Google");
                        if (Account != null)
                            await this.CreateLoggedUserFromSocial(Account, "Google");
                    }
                    catch(Exception ex)
                    {
                        await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"),
                                                ex.Message,
                                                MultiLanguage.Translate("Button.OK"));
                    }
                    break;
                case "apple":
                    try
                    {
                        // Repeats the constructor's version rule: on iOS 13 and later the service
                        // registered with DependencyService signs in natively, and otherwise the
                        // shared provider is used.
                        if (DeviceInfo.Platform == DevicePlatform.iOS && DeviceInfo.Version.Major >= 13)
                        {
                            var signInService = DependencyService.Get<IAppleSignInService>();
                            var account = await signInService.SignInAsync();

                            if(account != null)
                            {
                                // The native result is mapped by hand: there is no photo, Scheme
                                // is fixed to Apple, and the service's UserId becomes SchemeID.
                                Account = new SocialAutenticationModel()
                                {
                                    Name = account.Name,
                                    Email = account.Email,
                                    PhotoURL = null,
                                    Scheme = "Apple",
                                    SchemeID = account.UserId,
                                };
                                await this.CreateLoggedUserFromSocial(Account, "Apple");
                            }
                        }
                        else
                        {
                            Account = await socialLoginProvider.OnAuthenticate("Apple");
                            if (Account != null)
                                await this.CreateLoggedUserFromSocial(Account, "Apple");
                        }
                    }
                    catch (Exception ex) { await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), ex.Message, MultiLanguage.Translate("Button.OK")); }
                    break;
                case "facebook":
                    try
                    {
                        Account = await socialLoginProvider.OnAuthenticate("Facebook");
                        if (Account != null)
                            await this.CreateLoggedUserFromSocial(Account, "Facebook");
                    }
                    catch (Exception ex) { await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), ex.Message, MultiLanguage.Translate("Button.OK")); }
                    break;
                case "twitter":
                    try
                    {
                        Account = await socialLoginProvider.OnAuthenticate("Twitter");
                        if (Account != null)
                            await this.CreateLoggedUserFromSocial(Account, "Twitter");
                    }
                    catch (Exception ex) { await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), ex.Message, MultiLanguage.Translate("Button.OK")); }
                    break;
                case "microsoft":
                    try
                    {
                        Account = await socialLoginProvider.OnAuthenticate("Microsoft");
                        if (Account != null)
                            await this.CreateLoggedUserFromSocial(Account, "Microsoft");
                    }
                    catch (Exception ex) { await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), ex.Message, MultiLanguage.Translate("Button.OK")); }
                    break;
                case "instagram":
                    try
                    {
                        Account = await socialLoginProvider.OnAuthenticate("Instagram");
                        if (Account != null)
                            await this.CreateLoggedUserFromSocial(Account, "Instagram");
                    }
                    catch (Exception ex) { await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), ex.Message, MultiLanguage.Translate("Button.OK")); }
                    break;
                case "yandex":
                    try
                    {
                        Account = await socialLoginProvider.OnAuthenticate("Yandex");
                        if (Account != null)
                            await this.CreateLoggedUserFromSocial(Account, "Yandex");
                    }
                    catch (Exception ex) { await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"), ex.Message, MultiLanguage.Translate("Button.OK")); }
                    break;
            }
            
        }

        /// <summary>
        /// Pops this page, returning to whichever page pushed it.
        /// </summary>
        private async void btnBackButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Shared ending of every social sign-in: it sends the provider data together with the
        /// current AccountID and Firebase token, then mirrors the success handling of
        /// btnLogin_Click.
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

            LoadingDialogPage activity = await Loader.Show(MultiLanguage.Translate("Connecting"));
            RestResponseModel result;
            // The finally closes the loader even when LoginWithSocial throws. The exception then
            // reaches the caller's catch in btnSocialLogin_Clicked, which shows its message.
            try
            {
                result = await App.RestBridge.LoginWithSocial(req);
            }
            finally
            {
                await activity.Cancel();
            }

            if (result.Success)
            {
                var user = ((JToken)result.ExpectedObject).ToObject<UserModel>();
                App.LoggedUser = user;
                App.AccountID = user.AccountID;

                // Since there is no typed password here, Settings stores the account's
                // SocialLoginID as the user name and its GUID as the password.
                Settings.UserName = user.Account.SocialLoginID;
                Settings.Password = user.Account.GUID.ToString();
                Settings.IsUserLogged = true;
                Settings.LoggedUserID = user.AccountID;
                App.IsGuestUser = false;
                App.AccountID = user.AccountID;

                // REDIREZIONO SULLA HOME PRINCIPALE
                await Navigation.PushAsync(new MMHomeV2_Into(false));
            }
            else
            {
                // A failed result here shows a fixed, untranslated message instead of the
                // credentials warning used by the email path.
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"),
                                        "Internal Error #CLCV207!",
                                        MultiLanguage.Translate("Button.OK"));
            }
        }

        private async void lblForgotPassword_Clicked(object sender, EventArgs e)
        {
            // Pushes onto this page's navigation stack, so going back from the reset page returns
            // here.
            await Navigation.PushAsync(new AccountResetPassword());
        }

        private async void lblRegister_Clicked(object sender, EventArgs e)
        {
            // Also pushes rather than replaces, so leaving registration comes back to this login
            // page.
            await Navigation.PushAsync(new AccountRegisterPage());
        }
    }
}
