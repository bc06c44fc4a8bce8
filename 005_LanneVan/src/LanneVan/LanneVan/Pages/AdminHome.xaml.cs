/*
 * Runs an admin home page whose bottom bar of five tappable buttons switches between embedded
 * content views, one visible at a time. The constructor wires the taps, subscribes to
 * messaging-center messages for the notification badge, opening a page by type name and theme
 * changes, then loads theme colors, selects tab 1 and sets the badge. SwapTabs and HideAll share
 * currentTab and the three color fields: HideAll resets every button to the default color and can
 * hide all views, then SwapTabs highlights one. OnAppearing refreshes the avatar and, on first
 * appearance only, loads three child views.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using LanneVan.Pages.Management.ContentViews;
using LanneVan.Pages.HomeStream.ContentViews;
using LanneVan.Pages.Common.ContentViews;
using LanneVan.Helpers;
using Tellenex.Xam.Controls;
using LanneVan.Models;

namespace LanneVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminHome : ContentPage
    {
        /// <summary>
        /// Set after the first OnAppearing, so the stream, manage and more views run their
        /// OnAppearing only once per page instance.
        /// </summary>
        private bool isLoaded;

        /// <summary>
        /// Last tab number passed to SwapTabs, reused by the theme_update handler to redraw the
        /// same tab.
        /// </summary>
        private int currentTab { get; set; }
        /// <summary>
        /// These hex values are only initial values; UpdateThemeColors replaces all three from app
        /// resources before the constructor's first SwapTabs.
        /// </summary>
        private Color SelectedButtonBgColor = Color.FromHex("#B5BCC2");
        private Color SelectedButtonColor = Color.FromHex("#455A64");
        private Color DefaultButtonColor = Color.FromHex("#B5BCC2");

        public AdminHome()
        {
            InitializeComponent();

            #region buttons
            TapGestureRecognizer _GestureHome = new TapGestureRecognizer();
            // Tab numbers 1 to 5 must match the case labels in SwapTabs.
            _GestureHome.Tapped += (s, e) => SwapTabs(1);
            btnHome.GestureRecognizers.Add(_GestureHome);

            TapGestureRecognizer _GestureFinance = new TapGestureRecognizer();
            _GestureFinance.Tapped += (s, e) => SwapTabs(2);
            btnFinance.GestureRecognizers.Add(_GestureFinance);

            TapGestureRecognizer _GestureManage = new TapGestureRecognizer();
            _GestureManage.Tapped += (s, e) => SwapTabs(3);
            btnManage.GestureRecognizers.Add(_GestureManage);

            TapGestureRecognizer _GestureChat = new TapGestureRecognizer();
            _GestureChat.Tapped += (s, e) => SwapTabs(4);
            btnChat.GestureRecognizers.Add(_GestureChat);

            TapGestureRecognizer _GestureMore= new TapGestureRecognizer();
            _GestureMore.Tapped += (s, e) => SwapTabs(5);
            btnMore.GestureRecognizers.Add(_GestureMore);

            TapGestureRecognizer _GestureAccount = new TapGestureRecognizer();
            // The handler ignores its arguments, so placeholder sender and args are passed.
            _GestureAccount.Tapped += (s, e) => { btnAccount_Clicked(new object(), new EventArgs()); };
            imgAvatar.GestureRecognizers.Add(_GestureAccount);
            #endregion

            // Unsubscribing this instance before subscribing keeps it at most one handler per
            // message.
            MessagingCenter.Unsubscribe<Page>(this, PageEvents.notification_update.ToString());
            MessagingCenter.Subscribe<Page>(this, PageEvents.notification_update.ToString(), (sender) =>
            {
                UpdateNotificationBedge();
            });

            MessagingCenter.Unsubscribe<Page, string>(this, PageEvents.open_page.ToString());
            MessagingCenter.Subscribe<Page, string>(this, PageEvents.open_page.ToString(), async (sender, args) =>
            {
                // The message string must name a Page type that Type.GetType can resolve
                // (assembly-qualified if it is outside this assembly), with a public parameterless
                // constructor for Activator.CreateInstance.
                Type pageType = Type.GetType(args);

                await Navigation.PushAsync(Activator.CreateInstance(pageType) as Page);
            });

            MessagingCenter.Unsubscribe<Page>(this, PageEvents.theme_update.ToString());
            MessagingCenter.Subscribe<Page>(this, PageEvents.theme_update.ToString(), (sender) =>
            {
                // Colors are reread first so the recolor below uses the new theme; passing true
                // keeps the current view visible instead of hiding it.
                UpdateThemeColors();

                SwapTabs(currentTab, true);
            });

            // Must run before SwapTabs(1), otherwise the first highlight would use the hex
            // defaults.
            UpdateThemeColors();

            SwapTabs(1);

            UpdateNotificationBedge();
        }

        private void UpdateThemeColors()
        {
            // Each cast throws if its resource key is missing or the value is not a Color.
            SelectedButtonBgColor = (Color)Application.Current.Resources["FooterMenuSelectedBackgroundColor"];
            SelectedButtonColor = (Color)Application.Current.Resources["FooterMenuSelectedItemColor"];
            DefaultButtonColor = (Color)Application.Current.Resources["FooterMenuItemColor"];
        }

        private void UpdateNotificationBedge()
        {
            // Any positive count shows a dot on the more button; zero or less removes it.
            if (App.LoggedUser.NotificationsCount > 0)
            {
                badgeMore.BadgeSettings.BadgeIcon = Syncfusion.XForms.BadgeView.BadgeIcon.Dot;
            }
            else
            {
                badgeMore.BadgeSettings.BadgeIcon = Syncfusion.XForms.BadgeView.BadgeIcon.None;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Rebuilt on every appearance so the avatar follows App.LoggedUser's current email;
            // 128 is passed as the size argument.
            imgAvatar.ImageSource = new UriImageSource()
            {
                Uri = LanneVan.Helpers.Gravatar.GetImageUrl(App.LoggedUser.Email, 128),
                CachingEnabled = true,
            };

            if (isLoaded == false)
            {
                await view_mystream.OnAppearing();
                await view_admin_manage.OnAppearing();
                await view_more.OnAppearing();

                isLoaded = true;
            }
        }

        protected override void OnDisappearing()
        {

            base.OnDisappearing();
        }

        /// <summary>
        /// Maps the button's CommandParameter string to a tab number; "chat" and any unknown string
        /// leave the current tab unchanged.
        /// </summary>
        private void btnHomeButton_Clicked(object sender, EventArgs e)
        {
            var btn = sender as ToolButton;

            String tabName = (String)btn.CommandParameter;

            switch (tabName)
            {
                case "home": SwapTabs(1); break;
                case "tasks": SwapTabs(2); break;
                case "ops": SwapTabs(3); break;

                case "chat": break;
                case "more": SwapTabs(5); break;
            }

        }

        /// <summary>
        /// As async void, callers do not wait for the child views' OnAppearing calls to finish.
        /// Example: SwapTabs(2) hides all views, resets colors, shows the finance view, highlights
        /// its button, then reloads it.
        /// </summary>
        public async void SwapTabs(int tab, bool VisualUpdatesOnly = false)
        {
            currentTab = tab;

            HideAll(VisualUpdatesOnly);

            // On a theme update the manage view is reloaded so it picks up the new colors.
            if (VisualUpdatesOnly)
            {
                await view_admin_manage.OnAppearing();
            }

            switch (tab)
            {
                case 1:
                    imgHome.TintColor = SelectedButtonColor;
                    lblHome.TextColor = SelectedButtonColor;
                    view_mystream.IsVisible = true;
                    break;
                case 2:
                    view_admin_finance.IsVisible = true;
                    imgFinance.TintColor = SelectedButtonColor;
                    lblFinance.TextColor = SelectedButtonColor;

                    // The finance view reloads every time tab 2 is chosen, after it has been made
                    // visible.
                    await view_admin_finance.OnAppearing();
                    break;
                case 3:
                    view_admin_manage.IsVisible = true;
                    imgManage.TintColor = SelectedButtonColor;
                    lblManage.TextColor = SelectedButtonColor;
                    break;

                case 5:
                    view_more.IsVisible = true;
                    imgMore.TintColor = SelectedButtonColor;
                    lblMore.TextColor = SelectedButtonColor;
                    break;
            }
        }

        /// <summary>
        /// With VisualUpdatesOnly true, only the button colors are reset, so the visible view stays
        /// as it is.
        /// </summary>
        private void HideAll(bool VisualUpdatesOnly)
        {
            if (VisualUpdatesOnly == false)
            {
                view_chat.IsVisible = false;

                view_more.IsVisible = false;
                view_admin_finance.IsVisible = false;
                view_admin_manage.IsVisible = false;
                view_mystream.IsVisible = false;
            }

            //buttons
            lblHome.TextColor = DefaultButtonColor;
            imgHome.TintColor = DefaultButtonColor;

            lblChat.TextColor = DefaultButtonColor;
            imgChat.TintColor = DefaultButtonColor;

            imgMore.TintColor = DefaultButtonColor;
            lblMore.TextColor = DefaultButtonColor;

            imgFinance.TintColor = DefaultButtonColor;
            lblFinance.TextColor = DefaultButtonColor;

            imgManage.TintColor = DefaultButtonColor;
            lblManage.TextColor = DefaultButtonColor;

        }

        /// <summary>
        /// Pushes onto App.Main's navigation stack, not this page's own Navigation.
        /// </summary>
        private async void btnSettingsButton_Clicked(object sender, EventArgs e)
        {
            await App.Main.Navigation.PushAsync(new Account.MyInterests());
        }

        private async void btnAccount_Clicked(object sender, EventArgs e)
        {
            await App.Main.Navigation.PushAsync(new Account.MyAccount());
        }
    }
}
