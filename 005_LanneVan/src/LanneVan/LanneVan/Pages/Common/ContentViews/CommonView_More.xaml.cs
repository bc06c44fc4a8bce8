/*
 * Builds the account and "more" menu view. The constructor subscribes to two MessagingCenter
 * messages, shows either the guest sign-in panel or the signed-in user panel, and wires tap
 * gestures for the avatar, sign-in, profile and a hidden label. Menu buttons are routed by their
 * CommandParameter, and several routes first pass through Utils.LoginIfGuest. Logout restores or
 * creates a guest device ID, clears saved credentials and pushes a fresh home page. IsPopOpen is
 * shared by the hidden-label tap handler and OpenServerPopup, so only one server dialog is open at
 * a time.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using LanneVan.CustomControls;
using LanneVan.Pages.Account;
using LanneVan.Pages.ContentViews;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static LanneVan.Statics;

namespace LanneVan.Pages.Common.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonView_More : ContentView
    {
        /// <summary>
        /// True while the server selection dialog is showing. It goes back to false once the dialog
        /// returns a non-null result.
        /// </summary>
        private bool IsPopOpen { get; set; }
        bool IsTapping = false;
        /// <summary>
        /// Counts taps on the hidden label and is never reset, so every tap after the tenth can
        /// reopen the server dialog.
        /// </summary>
        int TapCount = 0;

        public CommonView_More()
        {
            InitializeComponent();



            MessagingCenter.Unsubscribe<Page>(this, "notification_update");
            // Refreshes the notification badge whenever any Page sends "notification_update".
            MessagingCenter.Subscribe<Page>(this, "notification_update", (sender) => { UpdateNotificationBedge(); });

            MessagingCenter.Unsubscribe<Page>(this, "goodname_update");
            // Rewrites the name label from App.LoggedUser when a Page sends "goodname_update".
            MessagingCenter.Subscribe<Page>(this, "goodname_update", (sender) => { lblNameSurname.Text = App.LoggedUser.NameSurname; });

            // Renders the badge once at construction, before any message arrives.
            UpdateNotificationBedge();

            // On physical and virtual devices the test panel follows App.IsDeveloper. An unknown
            // device type always shows it.
            switch (DeviceInfo.DeviceType)
            {
                case DeviceType.Physical:
                    {
                        pnlTest.IsVisible = (App.IsDeveloper) ? true : false;
                        break;
                    }
                case DeviceType.Virtual:
                    {
                        pnlTest.IsVisible = (App.IsDeveloper) ? true : false;
                        break;
                    }
                case DeviceType.Unknown:
                    {
                        pnlTest.IsVisible = true;
                        break;
                    }
            }


            //For version label
            TapGestureRecognizer tg = new TapGestureRecognizer();
            // The first ten taps only increment TapCount, from 1 up to 10. The eleventh tap finds
            // TapCount at 10 and opens the server dialog, unless one is already open, then turns
            // on developer mode and the test panel without counting the tap.
            tg.Tapped += (s, e) =>
            {
                if (TapCount >= 10 && IsPopOpen == false)
                {
                    OpenServerPopup();

                    App.IsDeveloper = true;
                    pnlTest.IsVisible = true;
                    return;
                }
                ++TapCount;
                if (TapCount > 1)
                {
                    IsTapping = true;
                }
            };



            //For avatar
            TapGestureRecognizer tgm = new TapGestureRecognizer();
            // Tapping the avatar opens the avatar change dialog.
            tgm.Tapped += async (s, e) =>
            {
                await AvatarChange();
            };
            imgAvatar2.GestureRecognizers.Add(tgm);

            lblHiddenButton.GestureRecognizers.Add(tg);

            // Shows the app version string joined to DevType with a hyphen.
            lblVersionNumber.Text = App.APPVERSION_STRING + "-" + DevType;
            lblServerName.Text = Utils.GetWorkingServer().Name;


            //For sign in
            TapGestureRecognizer tgSignIn = new TapGestureRecognizer();
            // The sign-in panel is only visible to guests, and tapping it runs the shared guest
            // login flow.
            tgSignIn.Tapped += async (s, e) =>
            {
                await Utils.LoginIfGuest();
            };
            pnlSignIn.GestureRecognizers.Add(tgSignIn);

            //For signed in
            TapGestureRecognizer tgSignedIn = new TapGestureRecognizer();
            tgSignedIn.Tapped += async (s, e) =>
            {
                await Navigation.PushAsync(new EditProfile());
            };
            pnlSignedUserInfo.GestureRecognizers.Add(tgSignedIn);

            // Guests see only the sign-in panel. Signed-in users see the user panel and the logout
            // button.
            if (App.IsGuestUser)
            {
                pnlSignIn.IsVisible = true;
                pnlSignedUser.IsVisible = false;
                btnLogout.IsVisible = false;
            }
            else
            {
                pnlSignIn.IsVisible = false;
                pnlSignedUser.IsVisible = true;
                btnLogout.IsVisible = true;

                if (App.LoggedUser != null)
                {
                    lblNameSurname.Text = App.LoggedUser.NameSurname;
                    // Shows the company name when present; otherwise the label is hidden rather
                    // than left blank.
                    if (!string.IsNullOrEmpty(App.LoggedUser.CompanyName))
                    {
                        lblSupplierName.Text = App.LoggedUser.CompanyName;
                    }
                    else
                    {
                        lblSupplierName.IsVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// The invite button is shown only to a non-guest user whose CompanyID is 0, and this
        /// method never hides it again. A count of zero or below clears the badge text.
        /// </summary>
        private void UpdateNotificationBedge()
        {
            if (App.LoggedUser != null)
            {
                if (!App.IsGuestUser && App.LoggedUser.CompanyID == 0)
                    btnInvite.IsVisible = true;

                if (App.LoggedUser.NotificationsCount > 0)
                {
                    bedgeNotification.BadgeText = App.LoggedUser.NotificationsCount.ToString();
                }
                else
                {
                    bedgeNotification.BadgeText = "";
                }


            }
        }

        public async Task OnAppearing()
        {
        }


        /// <summary>
        /// Shows the avatar dialog with translated title and button captions. Its result is not
        /// used here.
        /// </summary>
        public async Task AvatarChange()
        {
            await ContentViewDialog.Show(new Common_Avatar_ChangeCV()
                , MultiLanguage.Translate("Dialog.Title.AvatarChange")
                , MultiLanguage.Translate("Button.Cancel")
                , MultiLanguage.Translate("Button.Save"));
        }

        private async void btnLogoutClicked(object sender, EventArgs e)
        {
            await ConfirmLogout();
        }

        private async Task ConfirmLogout()
        {
            // Nothing below runs unless the user confirms with Yes.
            var result = await DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"), MultiLanguage.Translate("Dialog.Logout"), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.No"));
            if (result)
            {
                // Resets the stored device ID and then reads it back. The .Result call blocks
                // until the read finishes.
                await Utils.ResetDeviceID();

                var task = Task.Run(() => Utils.ReadDeviceID());
                if (string.IsNullOrEmpty(task.Result))
                {
                    // An empty read means there is no device ID, so a new GUID string becomes the
                    // guest ID.
                    App.GuestID = Guid.NewGuid().ToString();

                    var rand = new Random();
                    var num = rand.Next(1, 30); // creates a number between 1 and 29
                    // For example, 7 becomes "07" while 15 stays "15".
                    var strWithPad = num.ToString().PadLeft(2, '0');

                    // Replaces the two characters after the first with the padded number, keeping
                    // the length at 36. For example, "3f2a9c…" with 7 becomes "307a9c…".
                    App.GuestID = (App.GuestID.Remove(1, 2).Insert(1, strWithPad));

                    await Utils.SaveDeviceID(App.GuestID);
                }
                else
                {
                    App.GuestID = task.Result;
                }

                // Clears the product filters held in Statics so the next session starts without
                // them.
                ProductFilters = null;

                // Clears the saved credentials and the logged-in flag before pushing a new home
                // page, so the app restarts as a guest.
                LanneVan.Settings.UserName = null;
                LanneVan.Settings.Password = null;
                LanneVan.Settings.IsUserLogged = false;
                await Navigation.PushAsync(new MMHomeV2_Into(NewOne: true));
            }
        }



        #region popup

        /// <summary>
        /// The sender must be a LanneVanMenuButton, because the cast is unchecked. An unmatched
        /// parameter does nothing. Cases wrapped in LoginIfGuest navigate only when that call
        /// returns true.
        /// </summary>
        public async void btnButtons_Click(object sender, EventArgs e)
        {
            switch (((LanneVanMenuButton)sender).CommandParameter.ToString())
            {
                case "invite":
                    if (await Utils.LoginIfGuest())
                        await Navigation.PushAsync(new AccountInvitationCheck());
                    break;
                case "accountinfo":
                    if (await Utils.LoginIfGuest())
                        await Navigation.PushAsync(new EditProfile());
                    break;
                case "password":
                    if (await Utils.LoginIfGuest())
                        await Navigation.PushAsync(new EditPassword());
                    break;
                case "address":
                    if (await Utils.LoginIfGuest())
                        await Navigation.PushAsync(new MyAddress());
                    break;
                case "notifications":
                    await Navigation.PushAsync(new NotificationsPage());
                    break;
                case "news":
                    await Navigation.PushAsync(new NewsPage());
                    break;
                case "feedback":
                    await Navigation.PushAsync(new Common.Feedback.FeedbackList());
                    break;
                case "faq":
                    await Navigation.PushAsync(new FaqPage());
                    break;
                case "logout":
                    await ConfirmLogout();
                    break;
                case "test":
                    await Navigation.PushAsync(new TestPage());
                    break;
                case "favorites":
                    await Navigation.PushAsync(new MyFavorites());
                    break;
                case "myorders":
                    if (await Utils.LoginIfGuest())
                        await Navigation.PushAsync(new MyOrders());
                    break;
                case "settings":
                    await Navigation.PushAsync(new Common.Settings.SettingsPage());
                    break;
                default:
                    break;
            }
        }

        #endregion
        #region dev settings

        /// <summary>
        /// Guards against a second dialog while one is open, and marks the dialog as open before
        /// awaiting it.
        /// </summary>
        private async void OpenServerPopup()
        {
            if (IsPopOpen == false)
            {
                IsPopOpen = true;

                DialogResult result = await ContentViewDialog.Show(new Dev_ServerSelectCV(App.APPVERSION_INT)
                    , MultiLanguage.Translate("Dialog.SelectServer")
                    , MultiLanguage.Translate("Button.Cancel")
                    , MultiLanguage.Translate("Button.Apply"));

                // Any non-null result, including a cancel, allows the dialog to open again. A null
                // result leaves IsPopOpen true.
                if (result != null)
                {
                    IsPopOpen = false;
                }

                // On success with a selected server, its URL is stored in settings and as the live
                // API address. Cached variables are then reloaded and a fresh home page is pushed.
                if (result != null && result.Success && result.ExpectedObject != null)
                {
                    LanneVan.Settings.DevSrv = ((ServerModel)result.ExpectedObject).Url;
                    Statics.ApiUri = LanneVan.Settings.DevSrv;
                    App.IsDeveloper = true;

                    await Utils.CacheVariables(true);
                    IsPopOpen = false;

                    await Navigation.PushAsync(new MMHomeV2_Into(NewOne: true));
                }
            }
        }

        #endregion dev settings

        private void lblHiddenButton_Clicked(object sender, EventArgs e)
        {

        }

    }
}
