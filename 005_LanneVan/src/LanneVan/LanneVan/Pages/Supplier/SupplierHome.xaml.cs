/*
 * Runs a supplier home page with a hand-built bottom tab bar. Five tappable buttons each call
 * SwapTabs with a tab number. SwapTabs first resets every content view and tab colour through
 * HideAll, then shows and highlights the chosen tab. The constructor wires the taps and selects
 * tab 1 before the page appears. The first OnAppearing shows a loading dialog while the stream
 * view loads, and for admins the management view too. The isLoaded flag stops that load from
 * repeating on later appearances.
 */
using Forms9Patch;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Pages.Common.ContentViews;
using LanneVan.Pages.HomeStream.ContentViews;
using LanneVan.Pages.Management.ContentViews;
using Syncfusion.XForms.BadgeView;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplierHome : ContentPage
    {
        /// <summary>
        /// Set only after the first load finishes, so coming back to the page does not reload the
        /// views.
        /// </summary>
        private bool isLoaded = false;
        /// <summary>
        /// Copied from the logged-in account in the constructor and read by OnAppearing to decide
        /// whether the management view loads its data.
        /// </summary>
        private bool IsAdmin      { get; set; }
        #region initializer
        /// <summary>
        /// Hex strings parsed by Color.FromHex on every tab switch: notselected greys a tab,
        /// selected marks the active one.
        /// </summary>
        private string  color_notselected = "#90A4AE";
        private string color_selected = "#0657A5";
        public SupplierHome()
        {
            InitializeComponent();

            if (App.LoggedUser.Account.IsAdmin.Value)
            {
                IsAdmin = true;
            }
            else
            {
                IsAdmin = false;
            }

            #region Initial Tabbed Menu
            //first tab
            var tap_home = new TapGestureRecognizer();
            // Each button gets its own recognizer tied to a fixed tab number: 1 home, 2 finance, 3
            // management, 4 chat, 5 more.
            tap_home.Tapped += (s, e) =>
            {
                SwapTabs(1);
            };
            btnHome.GestureRecognizers.Add(tap_home);
            //finance tab
            var tap_finance = new TapGestureRecognizer();
            tap_finance.Tapped += (s, e) =>
            {
                SwapTabs(2);
            };
            btnFinance.GestureRecognizers.Add(tap_finance);
            //operations tab
            var tap_manage = new TapGestureRecognizer();
            tap_manage.Tapped += (s, e) =>
            {
                SwapTabs(3);
            };
            btnManage.GestureRecognizers.Add(tap_manage);
            //chat tab
            var tap_chat = new TapGestureRecognizer();
            tap_chat.Tapped += (s, e) =>
            {
                SwapTabs(4);
            };
            btnChat.GestureRecognizers.Add(tap_chat);
            //more tab
            var tap_more = new TapGestureRecognizer();
            tap_more.Tapped += (s, e) =>
            {
                SwapTabs(5);
            };
            btnMore.GestureRecognizers.Add(tap_more);
            #endregion
            // Shows the home stream at construction, before OnAppearing has loaded any data into
            // it.
            SwapTabs(1);
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!isLoaded)
            {
                // The dialog stays up until every awaited load below completes, and Cancel then
                // dismisses it.
                LoadingDialogPage activity = await Loader.Show("Loading...");
                await view_mystream.OnAppearing();
                if (IsAdmin == true)
                {
                    await view_admin_manage.OnAppearing();
                }
                isLoaded = true;
                await activity.Cancel();
            }
        }
        #endregion
        public async void SwapTabs(int tab)
        {
            // Resetting everything first means the matching case below leaves one view visible and
            // one tab coloured, and a number with no case leaves every view hidden.
            HideAll();

            switch (tab)
            {
                case 1:
                    {
                        view_mystream.IsVisible = true;
                        Title = "LanneVan";
                        imgHome.TintColor = Color.FromHex(color_selected);
                        lblHome.TextColor = Color.FromHex(color_selected);
                        break;
                    }
                case 3:
                    {
                        Title = "Management";
                        view_admin_manage.IsVisible = true;
                        imgManage.TintColor = Color.FromHex(color_selected);
                        lblManage.TextColor = Color.FromHex(color_selected);
                        break;
                    }
                case 4:
                    {
                        Title = "Chat";
                        // Chat reloads each time it is selected and is awaited before being made
                        // visible, so it appears with its content.
                        await view_Chat.OnAppearing();
                        view_Chat.IsVisible = true;
                        imgChat.TintColor = Color.FromHex(color_selected);
                        lblChat.TextColor = Color.FromHex(color_selected);
                        break;
                    }
                case 5:
                    {
                        Title = "More";
                        view_more.IsVisible = true;
                        imgMore.TintColor = Color.FromHex(color_selected);
                        lblMore.TextColor = Color.FromHex(color_selected);
                        break;
                    }
            }
        }
        private void HideAll()
        {
            view_mystream.IsVisible = false;
            imgHome.TintColor = Color.FromHex(color_notselected);
            lblHome.TextColor = Color.FromHex(color_notselected);


            view_Chat.IsVisible = false;
            imgChat.TintColor = Color.FromHex(color_notselected);
            lblChat.TextColor = Color.FromHex(color_notselected);

            view_more.IsVisible = false;
            imgMore.TintColor = Color.FromHex(color_notselected);
            lblMore.TextColor = Color.FromHex(color_notselected);

            // Finance has only an icon and a label to reset here, with no content view to hide.
            imgFinance.TintColor = Color.FromHex(color_notselected);
            lblFinance.TextColor = Color.FromHex(color_notselected);

            view_admin_manage.IsVisible = false;
            imgManage.TintColor = Color.FromHex(color_notselected);
            lblManage.TextColor = Color.FromHex(color_notselected);
        }
    }
}
