/*
 * Reseller home page that works as a tab host with a bottom bar of tappable buttons. Some buttons
 * switch which embedded view is visible through SwapTabs, and others push a separate page for
 * products or cart. HideAll resets the five embedded views and their bar items to hidden and
 * unselected before SwapTabs shows one view and highlights its item. MessagingCenter messages keep
 * the cart-count and notification badges current, and another message switches to the products
 * tab. On first appearance the embedded views run their own OnAppearing loading once, behind a
 * loading dialog.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Pages.Common.Cart;
using LanneVan.Pages.Reseller.Products;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Reseller
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResellerHome : ContentPage
    {
        private bool IsAdmin { get; set; }
        /// <summary>
        /// Set only after all three embedded views finish loading, so coming back from a pushed
        /// page does not reload them.
        /// </summary>
        private bool isLoaded = false;
        /// <summary>
        /// Hex colours parsed with Color.FromHex: the unselected one is applied to every bar item
        /// in HideAll, the selected one to the single item SwapTabs highlights.
        /// </summary>
        string color_notselected = "#90A4AE";
        string color_selected = "#0657A5";

        public ResellerHome()
        {
            InitializeComponent();

            // Starts on the Home tab, so exactly one view is visible before any tap.
            this.SwapTabs(1);

            TapGestureRecognizer mystream = new TapGestureRecognizer();
            mystream.Tapped += (s, e) =>
            {
                this.SwapTabs(1);
            };
            btnHome.GestureRecognizers.Add(mystream);

            TapGestureRecognizer managment = new TapGestureRecognizer();
            managment.Tapped += (s, e) =>
            {
                this.SwapTabs(3);
            };
            btnManage.GestureRecognizers.Add(managment);


            TapGestureRecognizer edit = new TapGestureRecognizer();
            edit.Tapped += (s, e) =>
            {
                // Pushes a new ProductsList page on each tap instead of showing the embedded
                // products view, which is reached only through the customer_show_product_tab
                // message.
                Navigation.PushAsync(new ProductsList());
            };
            btnProducs.GestureRecognizers.Add(edit);

            TapGestureRecognizer selling = new TapGestureRecognizer();
            selling.Tapped += (s, e) =>
            {
                // Pushes CartPage; view_cart is hidden by HideAll but no SwapTabs case makes it
                // visible.
                Navigation.PushAsync(new CartPage());
            };
            btnCart.GestureRecognizers.Add(selling);

            TapGestureRecognizer more = new TapGestureRecognizer();
            more.Tapped += (s, e) =>
            {
                this.SwapTabs(5);
            };
            btnMore.GestureRecognizers.Add(more);

            // Removing this instance's earlier subscription first keeps the handler from being
            // registered twice; any Page may send these messages.
            MessagingCenter.Unsubscribe<Page>(this, "notification_update");
            MessagingCenter.Subscribe<Page>(this, "notification_update", (sender) =>
            {
                this.UpdateNotificationBedge();
            });

            MessagingCenter.Unsubscribe<Page>(this, "cart_update");
            MessagingCenter.Subscribe<Page>(this, "cart_update", (sender) =>
            {
                this.UpdateCartItemCountBedge();
            });

            MessagingCenter.Unsubscribe<Page>(this, "customer_show_product_tab");
            MessagingCenter.Subscribe<Page>(this, "customer_show_product_tab", (sender) =>
            {
                this.SwapTabs(2);
            });

            // Badges start from the current counts, because the messages only report later
            // changes.
            this.UpdateNotificationBedge();
            this.UpdateCartItemCountBedge();
        }

        private void UpdateCartItemCountBedge()
        {
            // A count of 3 shows the text "3"; zero or a negative count hides the badge.
            if (App.LoggedUser.CartItemsCount > 0)
            {
                badgeCartItems.BadgeText = App.LoggedUser.CartItemsCount.ToString();
                badgeCartItems.IsVisible = true;
            }
            else
            {
                badgeCartItems.IsVisible = false;
            }
        }

        private void UpdateNotificationBedge()
        {
            // Only whether notifications exist matters here: the More badge shows the New icon,
            // not a number.
            if (App.LoggedUser.NotificationsCount > 0)
            {
                badgeMore.BadgeSettings.BadgeIcon = Syncfusion.XForms.BadgeView.BadgeIcon.New;
            }
            else
            {
                badgeMore.BadgeSettings.BadgeIcon = Syncfusion.XForms.BadgeView.BadgeIcon.None;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!this.isLoaded)
            {
                var dialog = await Loader.Show("Loading...");

                // The views load one after another, and the dialog is cancelled only once all
                // three have finished.
                await this.view_mystream.OnAppearing();

                await this.view_admin_manage.OnAppearing();

                await this.view_more.OnAppearing();

                this.isLoaded = true;

                await dialog.Cancel();
            }
        }

        /// <summary>
        /// Valid tabs are 1, 2, 3 and 5. Any other value, for example 4, hits the default case
        /// after HideAll, so every view stays hidden and no item is highlighted.
        /// </summary>
        public async void SwapTabs(int tab)
        {
            this.HideAll();
            switch (tab)
            {
                case 1:
                    this.view_mystream.IsVisible = true;
                    this.Title = "LanneVan";
                    this.imgHome.TintColor = Color.FromHex(this.color_selected);
                    this.lblHome.TextColor = Color.FromHex(this.color_selected);
                    break;
                case 2:
                    this.Title = "Products";
                    this.view_resller_products.IsVisible = true;
                    this.imgProducts.TintColor = Color.FromHex(this.color_selected);
                    this.lblProducts.TextColor = Color.FromHex(this.color_selected);
                    break;
                case 3:
                    this.Title = "Management";
                    this.view_admin_manage.IsVisible = true;
                    this.imgManage.TintColor = Color.FromHex(this.color_selected);
                    this.lblManage.TextColor = Color.FromHex(this.color_selected);
                    break;
                case 5:
                    this.Title = "More";
                    this.view_more.IsVisible = true;
                    this.imgMore.TintColor = Color.FromHex(this.color_selected);
                    this.lblMore.TextColor = Color.FromHex(this.color_selected);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Must run before a view is shown so that only the chosen view and bar item keep the
        /// selected state.
        /// </summary>
        private void HideAll()
        {
            this.view_mystream.IsVisible = false;
            this.imgHome.TintColor = Color.FromHex(this.color_notselected);
            this.lblHome.TextColor = Color.FromHex(this.color_notselected);
            this.view_admin_manage.IsVisible = false;
            this.imgManage.TintColor = Color.FromHex(this.color_notselected);
            this.lblManage.TextColor = Color.FromHex(this.color_notselected);
            this.view_resller_products.IsVisible = false;
            this.imgProducts.TintColor = Color.FromHex(this.color_notselected);
            this.lblProducts.TextColor = Color.FromHex(this.color_notselected);
            this.view_cart.IsVisible = false;
            this.imgCart.TintColor = Color.FromHex(this.color_notselected);
            this.lblCart.TextColor = Color.FromHex(this.color_notselected);
            this.view_more.IsVisible = false;
            this.imgMore.TintColor = Color.FromHex(this.color_notselected);
            this.lblMore.TextColor = Color.FromHex(this.color_notselected);
        }
    }
}
