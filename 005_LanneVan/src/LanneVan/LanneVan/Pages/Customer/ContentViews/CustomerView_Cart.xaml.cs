/*
 * Shows the customer's shopping cart through a CartModelView that serves as the binding context.
 * After each reload it shows either an empty-cart label or the item list with its total. The plus,
 * minus, typed-quantity and delete controls each send one order detail's new count to the REST
 * bridge through UpdateCart. UpdateCart reloads the cart and refreshes visibility only when the
 * reply reports success. The total label is set from the model view's items-loaded event, not
 * directly after each reload.
 */
using System;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Common.Order;
using LanneVan.Views;
using Forms9Patch;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Customer.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerView_Cart : ContentView
    {
        #region builder
        public CustomerView_Cart()
        {
            InitializeComponent();
            cartView = new CartModelView(false);
            // Subscribing before any Reload means the total label is refreshed on every load,
            // including reloads started by UpdateCart.
            cartView.OnItemsLoaded += CartView_OnItemsLoaded;
            BindingContext = cartView;
        }
        #endregion

        private CartModelView cartView { get; set; }
        /// <summary>
        /// A loading dialog covers the reload and is closed before visibility is switched; with
        /// zero items only the empty label is shown.
        /// </summary>
        public async Task OnAppearing()
        {
            LoadingDialogPage l = await Loader.Show(MultiLanguage.Translate("Loading"));

            await cartView.Reload();
            await l.Cancel();

            if (cartView.Items.Count > 0)
            {
                lblEmpty.IsVisible = false;
                pnlTotal.IsVisible = true;
                lstItems.IsVisible = true;
            }
            else
            {
                lblEmpty.IsVisible = true;
                pnlTotal.IsVisible = false;
                lstItems.IsVisible = false;
            }
        }
        private void CartView_OnItemsLoaded()
        {
            lblTotal.Text = Statics.ConvertToUserCurrency(cartView.TotalAmount);
        }
        #region buy now
        async void btnBuyNowClicked(object sender, EventArgs e)
        {
            await this.Navigation.PushAsync(new OrderConfirmation());
        }
        #endregion
        #region count
        async void btnIncreaseCount(object sender, EventArgs e)
        {
            CartProductModel pm= (sender as Forms9Patch.Button).BindingContext as CartProductModel;
            // The quantity is capped at 9999; a click at the cap sends no request.
            if (pm.CartCount == 9999) return;
            // The bound model changes before the server call, so the shown count moves at once; a
            // successful reload then replaces it with the server's data.
            pm.CartCount++;

            await UpdateCart(pm.OrderDetailID, pm.CartCount);
        }
        async void btnDecraseCount(object sender, EventArgs e)
        {
            CartProductModel pm = (sender as Forms9Patch.Button).BindingContext as CartProductModel;
            // The minus button stops at 1; removing an item goes through the delete button
            // instead.
            if (pm.CartCount == 1) return;
            pm.CartCount--;

            await UpdateCart(pm.OrderDetailID, pm.CartCount);

        }
        async void txtCount_Completed(object sender, EventArgs e)
        {
            Entry e1 = sender as Entry;
            CartProductModel pm = e1.BindingContext as CartProductModel;

            // Text that is not a number, or "0", sends nothing, so the entry can't be used to
            // delete an item.
            if (!int.TryParse(e1.Text, out int count) || count == 0) return;

            await UpdateCart(pm.OrderDetailID, count);

        }

        async void btnDeleteItemFromCart(object sender, EventArgs e)
        {
            CartProductModel pm = (sender as Forms9Patch.Button).BindingContext as CartProductModel;
            // Deletion sends a count of 0 together with the delete flag.
            await UpdateCart(pm.OrderDetailID, 0, isDelete: true);
        }

        async Task UpdateCart(int ItemID, int NewCount, bool isDelete = false)
        {
            // The cart ID comes from the loaded order, so the cart must have been loaded before
            // any update.
            UpdateCartRequestArgs a = new UpdateCartRequestArgs
            {
                CartID = cartView.Order.ID,
                ItemID= ItemID,
                Count= NewCount,
                IsDelete= isDelete
            };
            bool result = (await App.RestBridge.UpdateCart(a)).Success;

            // On failure nothing is reloaded, so a count already changed by the plus or minus
            // button stays shown.
            if (result)
            {
                await cartView.Reload();
                if (cartView.Items.Count > 0)
                {
                    lblEmpty.IsVisible = false;
                    pnlTotal.IsVisible = true;
                    lstItems.IsVisible = true;
                }
                else
                {
                    lblEmpty.IsVisible = true;
                    pnlTotal.IsVisible = false;
                    lstItems.IsVisible = false;
                }
            }
        }

        private void TxtShopItems_Unfocused(object sender, FocusEventArgs e)
        {
            // Losing focus commits the typed count just like pressing Completed, so typing and
            // then tapping elsewhere still sends it.
            this.txtCount_Completed(sender, e);
        }
        #endregion
    }
}
