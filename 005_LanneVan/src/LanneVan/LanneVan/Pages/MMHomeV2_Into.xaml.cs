/*
 * Runs app startup from an intro page: it shows the last saved banner, loads app settings, logs in
 * the saved customer or a guest (creating a guest account if needed), loads language data and
 * cached variables, refreshes the platform banner, and then either stops on maintenance or an
 * update prompt or opens the main page. State is shared through the static App, Settings and
 * Statics members. The order matters: banner and version keys are read only after settings load,
 * and a customer login failure falls back to guest login. A hidden tap sequence on the version
 * label opens a server picker that restarts this page against the chosen API.
 */
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MMHomeV2_Into : ContentPage
    {
        /// <summary>
        /// Default entry constructor: it fills the version and server labels and attaches the
        /// hidden developer gesture. TapCount starts at 0, and taps one to ten each add one. The
        /// eleventh tap sees TapCount 10 and opens the server popup if none is open.
        /// </summary>
        public MMHomeV2_Into()
        {
            InitializeComponent();
            loadBannerImage();
            lblVersionNumber.Text = App.APPVERSION_STRING + "-" + Statics.DevType;
            lblServerName.Text = Utils.GetWorkingServer().Name;

            var TapRecognizer = new TapGestureRecognizer();
            TapRecognizer.Tapped += (s, e) =>
            {
                // TapCount is never reset, so once the popup has closed with a result, every later
                // tap opens it again and sets App.IsDeveloper.
                if (TapCount >= 10 && !IsPopOpen)
                {
                    OpenServerPopup();
                    App.IsDeveloper = true;
                    return;
                }
                else
                {
                    TapCount++;
                    if (TapCount > 1)
                        IsTapping = true;
                }
            };
            lblVersionNumber.GestureRecognizers.Add(TapRecognizer);
        }

        /// <summary>
        /// Used after a server switch. No tap recognizer is attached here, so the server popup
        /// cannot be reopened from this instance. With NewOne true, the logged-in flags are cleared
        /// so OnAppearing takes the guest login path.
        /// </summary>
        public MMHomeV2_Into(bool NewOne)
        {
            InitializeComponent();
            loadBannerImage();
            lblVersionNumber.Text = App.APPVERSION_STRING + "-" + Statics.DevType;
            lblServerName.Text = Utils.GetWorkingServer().Name;
            if (NewOne)
            {
                App.IsGuestUser = true;
                Settings.IsUserLogged = false;
                Settings.LoggedUserID = 0;
            }
        }


        /// <summary>
        /// Shows the banner whose name was saved on a previous run, from the image cache or by
        /// downloading it from the API's Intro assets. When no name is saved yet (first run),
        /// nothing happens here, and OnAppearing assigns the banner directly. The image fades to
        /// full opacity over 1000 ms.
        /// </summary>
        private void loadBannerImage()
        {
            if (!string.IsNullOrEmpty(Settings.BannerImage))
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    string src = string.Format(Statics.ApiUri + "/Assets/Intro/{0}", Settings.BannerImage);
                    ImageSource imgsrc = await Utils.GetCachedImage(Settings.BannerImage, false);
                    if (imgsrc == null)
                        imgsrc = await Utils.SaveAndGetCachedImage(Settings.BannerImage, new Uri(src), false);

                    imgBanner.Source = imgsrc;
                    await imgBanner.FadeTo(1, 1000, null);
                });
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            NavStack.Clear(this);

            // Settings must be loaded before the Statics.GetAppSettingString/Int/Bool reads below.
            // On failure, an error alert is shown and startup stops on this page.
            if (!await Utils.GetAppSettingsV3(Settings.UserCulture))
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("", MultiLanguage.Translate("Dialog.ServerError.1"));
                return;
            }

            string strAndroidBanner = Statics.GetAppSettingString("App.Banner.Android");
            string strIosBanner = Statics.GetAppSettingString("App.Banner.Ios");
            string strAppCulture = Statics.GetAppSettingString("App.Default.Culture");
            // The guest sequence's result is not checked, so startup continues even if neither
            // customer nor guest login succeeded.
            if (!Settings.IsUserLogged)
            {
                await StartInternalGuestLoginSequence();
            }
            else
            {
                if (!await LoginCustomer())
                    await StartInternalGuestLoginSequence();
            }

            // A language data failure stops startup with an alert, like a settings failure.
            if (!await Utils.GetLanguageData())
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("", MultiLanguage.Translate("Dialog.ServerError.2"));
                return;
            }
            await Utils.CacheVariables(false);

            // Refreshes the banner only when the server's banner name differs from the saved one.
            // Example: saved "a.png", server "b.png". Then b is fetched from the cache or
            // downloaded and the name is saved, but imgBanner keeps showing a, because it is only
            // assigned when nothing was saved before. loadBannerImage shows b on the next launch.
            if (Device.RuntimePlatform == Device.Android)
            {
                if (Settings.BannerImage != strAndroidBanner)
                {
                    string src = string.Format(Statics.ApiUri + "/Assets/Intro/{0}", strAndroidBanner);
                    ImageSource imgsrc = await Utils.GetCachedImage(strAndroidBanner, false);
                    if (imgsrc == null)
                        imgsrc = await Utils.SaveAndGetCachedImage(strAndroidBanner, new Uri(src), false);

                    if (string.IsNullOrEmpty(Settings.BannerImage))
                        imgBanner.Source = imgsrc;
                    Settings.BannerImage = strAndroidBanner;
                }
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                // iOS mirror of the Android branch, using the App.Banner.Ios setting.
                if (Settings.BannerImage != strIosBanner)
                {
                    string src = string.Format(Statics.ApiUri + "/Assets/Intro/{0}", strIosBanner);
                    ImageSource imgsrc = await Utils.GetCachedImage(strIosBanner, false);
                    if (imgsrc == null)
                        imgsrc = await Utils.SaveAndGetCachedImage(strIosBanner, new Uri(src), false);

                    if (string.IsNullOrEmpty(Settings.BannerImage))
                        imgBanner.Source = imgsrc;
                    Settings.BannerImage = strIosBanner;
                }
            }

            int androidVersion = Statics.GetAppSettingInt("AndroidVersion");
            int iosVersion = Statics.GetAppSettingInt("IosVersion");
            bool isMandatoryUpdate = Statics.GetAppSettingBool("IsMandatory");
            bool isMaintenanceMode = Statics.GetAppSettingBool("IsMaintenanceMode");

            bool fUpdateChecker = false;
            bool fIsMandatory = false;
            // Maintenance mode is checked before any version logic; it shows the maintenance panel
            // and returns without navigating.
            if (isMaintenanceMode)
            {
                lblMaintenance.Text = MultiLanguage.Translate("Dialog.Maintenance");
                pnlMaintenance.IsVisible = true;
                return;
            }
            // An update is flagged only when the server version for this platform is strictly
            // greater than App.APPVERSION_INT. Example: server 42 and app 41 gives an update,
            // while 41 and 41 gives none. IsMandatory only matters once a newer version exists.
            if (Device.RuntimePlatform == Device.Android)
            {
                if (androidVersion > App.APPVERSION_INT)
                {
                    if (!isMandatoryUpdate)
                    {
                        fUpdateChecker = true;
                    }
                    else
                    {
                        fUpdateChecker = true;
                        fIsMandatory = true;
                    }
                }
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                if (iosVersion > App.APPVERSION_INT)
                {
                    if (!isMandatoryUpdate)
                    {
                        fUpdateChecker = true;
                    }
                    else
                    {
                        fUpdateChecker = true;
                        fIsMandatory = true;
                    }
                }
            }

            if (isMaintenanceMode)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("", MultiLanguage.Translate("Dialog.Maintenance"));
                return;
            }
            else if (fUpdateChecker)
            {
                // The mandatory path opens the store after the alert and returns, so the main page
                // is never pushed.
                if (fIsMandatory)
                {
                    await Tellenex.Xam.Dialogs.DisplayAlert.Show("", MultiLanguage.Translate("Dialog.MandatoryUpdate"), MultiLanguage.Translate("Button.UpdateNow"));
                    DependencyService.Get<Interfaces.IAppStore>().OpenStore();
                    fUpdateChecker = true;
                    return;
                }
                else
                {
                    // With the optional prompt, both choices return without pushing the main page
                    // during this appearance.
                    bool fRes = await Tellenex.Xam.Dialogs.DisplayAlert.Show("", MultiLanguage.Translate("Dialog.Update"), MultiLanguage.Translate("Button.UpdateNow"), MultiLanguage.Translate("Button.UpdateLater"));
                    if (fRes)
                    {
                        DependencyService.Get<Interfaces.IAppStore>().OpenStore();
                    }
                    return;
                }
            }
            else
            {
                // No update is pending: product filters are reset to empty lists and a fresh main
                // page is created, then the cart and favorites are reloaded.
                Statics.ProductFilters = new VariablesModel();
                Statics.ProductFilters.Var_Parttypes = new System.Collections.Generic.List<PartTypeModel>();
                Statics.ProductFilters.Var_Brands = new System.Collections.Generic.List<BrandModel>();
                Statics.ProductFilters.Var_Models = new System.Collections.Generic.List<ModelModel>();
                Statics.ProductFilters.Var_Submodels = new System.Collections.Generic.List<SubModelModel>();
                Statics.ProductFilters.Var_Colors = new System.Collections.Generic.List<ColorModel>();
                Statics.ProductFilters.Var_Qualities = new System.Collections.Generic.List<QualityTypeModel>();
                Statics.ProductFilters.Var_Categories = new System.Collections.Generic.List<CategoriesModel>();
                App.Main = new LanneVan.Pages.MMHomeV2();
                await App.Cart.Reload();
                await App.Favorites.Reload();
                // Waits one second synchronously, blocking the calling thread instead of awaiting,
                // before pushing the main page.
                System.Threading.Tasks.Task.Delay(1000).Wait();

                await Navigation.PushAsync(App.Main);
            }
        }

        /// <summary>
        /// Internal guest login
        /// </summary>
        /// <returns></returns>
        private async Task<bool> StartInternalGuestLoginSequence()
        {
            // First tries to log in with App.GuestID. If that fails, it creates a guest account
            // and logs in again. A failed second login shows a toast, while a failed creation
            // returns false silently.
            bool blnRes = false;

            if (!await LoginGuest())
            {//If no guest login then create one
                if (await CreateGuestAccount())
                {
                    if (await LoginGuest())//login as guest
                        return true;
                    else
                        await Toast.Show("Internal error, please restart. If still does not work, please reinstall.", true);
                }

            }

            return blnRes;
        }

        /// <summary>
        /// Sends the guest ID and Firebase token. On success, the JContainer payload is converted
        /// to a UserModel and stored in App as a guest session. On failure, App state is left
        /// untouched.
        /// </summary>
        private async Task<bool> LoginGuest()
        {
            bool blnRes = false;

            LoginRequestArgs args = new LoginRequestArgs();
            args.Username = App.GuestID;
            args.FirebaseToken = App.FIREBASETOKEN;

            var res = await App.RestBridge.LoginGuest(args);
            if (res.Success && res.ExpectedObject != null)
            {
                UserModel user = ((JContainer)res.ExpectedObject).ToObject<UserModel>();
                blnRes = true;
                App.AccountID = user.AccountID;
                App.LoggedUser = user;
                App.IsGuestUser = true;
            }
            else
                blnRes = false;

            return blnRes;
        }


        /// <summary>
        /// Logs in with the saved username and the Base64-encoded saved password. On success, the
        /// user's language culture is written to Settings.UserCulture, which the next
        /// GetAppSettingsV3 call receives. A false result makes OnAppearing fall back to guest
        /// login.
        /// </summary>
        private async Task<bool> LoginCustomer()
        {
            bool blnRes = false;

            LoginRequestArgs args = new LoginRequestArgs();
            args.Username = Settings.UserName;
            args.Password = Utils.Base64Encode(Settings.Password);
            args.FirebaseToken = App.FIREBASETOKEN;

            var res = await App.RestBridge.LoginUser(args);
            if (res.Success && res.ExpectedObject != null)
            {
                UserModel user = ((JContainer)res.ExpectedObject).ToObject<UserModel>();
                App.LoggedUser = user;
                App.AccountID = user.AccountID;
                App.IsGuestUser = false;
                Settings.UserCulture = user.Language.Culture;
                blnRes = true;
            }
            else
                blnRes = false;


            return blnRes;
        }

        /// <summary>
        /// The customer GUID is parsed from App.GuestID, so a GuestID that is not a valid GUID
        /// string makes the Guid constructor throw. The server is not called when no default
        /// language is returned. The currency comes from that language's LanguageCurrenyID.
        /// </summary>
        private async Task<bool> CreateGuestAccount()
        {
            bool blnRes = false;

            AddOrEditCustomerRequest args = new AddOrEditCustomerRequest();
            args.CustomerData = new CustomerModel();
            args.CustomerData.GUID = new System.Guid(App.GuestID);
            args.CustomerData.Avatar = Statics.GetAvatar.ToString();
            var defaultLang = await GetDefaultLanguageID();
            if (defaultLang == null)
                return false;

            args.CustomerData.DefaultLanguageID = defaultLang.ID;
            args.CustomerData.DefaultCurrencyID = defaultLang.LanguageCurrenyID;

            var res = await App.RestBridge.AddGuestCustomer(args);
            if (res.Success)
            {
                blnRes = true;
            }
            else
                blnRes = false;

            return blnRes;
        }

        /// <summary>
        /// Requests the language for App.DefaultCulture and returns the whole model, or null when
        /// the call fails or returns no object.
        /// </summary>
        private async Task<LanguagesModel> GetDefaultLanguageID()
        {
            LanguagesModel retLang = null;

            AppSettingsRequest args = new AppSettingsRequest();
            args.CulturInfo = App.DefaultCulture;
            var res = await App.RestBridge.GetLanguage(args);
            if (res.Success && res.ExpectedObject != null)
            {
                retLang = ((JContainer)res.ExpectedObject).ToObject<LanguagesModel>();
            }

            return retLang;
        }

        #region Server popup actions
        /// <summary>
        /// TapCount counts taps on the version label for the hidden server popup.
        /// </summary>
        bool IsTapping = false;
        int TapCount = 0;

        /// <summary>
        /// Guards against opening a second server dialog while one is showing.
        /// </summary>
        private bool IsPopOpen { get; set; }
        /// <summary>
        /// Async void and not awaited by the tap handler. IsPopOpen is reset only when the dialog
        /// returns a result; a null result keeps it true and blocks further popups.
        /// </summary>
        private async void OpenServerPopup()
        {
            if (!IsPopOpen)
            {
                IsPopOpen = true;
                DialogResult dialogRes = await ContentViewDialog.Show(new ContentViews.Dev_ServerSelectCV(App.APPVERSION_INT),
                    MultiLanguage.Translate("Dialog.SelectServer"),
                    MultiLanguage.Translate("Button.Cancel"),
                    MultiLanguage.Translate("Button.Apply"),
                    "", false, false);
                if (dialogRes != null)
                {
                    IsPopOpen = false;
                }

                // On Apply with a chosen server, the URL is saved to Settings.DevSrv and
                // Statics.ApiUri, and variables are recached. A new intro page with NewOne true is
                // then pushed, so startup reruns as a guest against the new server.
                if (dialogRes != null && dialogRes.Success && dialogRes.ExpectedObject != null)
                {
                    var strAPIUrl = ((Statics.ServerModel)dialogRes.ExpectedObject).Url;
                    Settings.DevSrv = strAPIUrl;
                    Statics.ApiUri = Settings.DevSrv;
                    App.IsDeveloper = true;
                    await Utils.CacheVariables(true);
                    IsPopOpen = false;
                    await Navigation.PushAsync(new MMHomeV2_Into(true));
                }
            }
        }
        #endregion

    }
}
