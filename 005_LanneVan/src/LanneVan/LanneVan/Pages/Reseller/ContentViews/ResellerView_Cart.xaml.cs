/*
 * Shows the reseller's cart and lets the user change item counts or remove items. The constructor
 * creates a CartModelView, subscribes to its items-loaded event to refresh the total label, and
 * makes it the binding context. OnAppearing and every successful cart change reload the model,
 * then switch between the empty label and the item list with its total panel. The count buttons,
 * the count entry and the delete button all lead into UpdateCart, which sends one request through
 * App.RestBridge and reloads only when the result reports success.
 */
using System;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Pages.Common.Order;
using LanneVan.Views;

namespace LanneVan.Pages.Reseller.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResellerView_Cart : ContentView
    {
        CartModelView cartView { get; set; }
        public ResellerView_Cart()
        {
            InitializeComponent();
            cartView = new CartModelView(false);
            cartView.OnItemsLoaded += CartView_OnItemsLoaded;
            this.BindingContext = cartView;
        }

        public async Task OnAppearing()
        {
            // The reload is awaited before Items.Count is read, so the visibility choice reflects
            // the freshly loaded items.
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

        private void CartView_OnItemsLoaded()
        {
            // With the n format, a total of 1234.5 shows as "US $1,234.50" in a culture using
            // comma grouping and a period for decimals.
            lblTotal.Text = $"US ${cartView.TotalAmount:n}";
        }

        
        private async void btnBuyNowClicked(object sender, EventArgs e)
        {
            await this.Navigation.PushAsync(new OrderConfirmation());
        }


        private async void btnIncreaseCount(object sender, EventArgs e)
        {
            var cartProductModel = (sender as Forms9Patch.Button).BindingContext as CartProductModel;

            // The increase button stops at 9999: at that count the item is left unchanged and no
            // request is sent.
            if (cartProductModel.CartCount == 9999)
                return;

            cartProductModel.CartCount++;

            await UpdateCart(cartProductModel.OrderDetailID, cartProductModel.CartCount);
        }

        private async void btnDecraseCount(object sender, EventArgs e)
        {
            var cartProductModel = (sender as Forms9Patch.Button).BindingContext as CartProductModel;
            // Decreasing never goes below 1; removing an item goes through the delete button
            // instead.
            if (cartProductModel.CartCount == 1)
                return;

            cartProductModel.CartCount--;
            await UpdateCart(cartProductModel.OrderDetailID, cartProductModel.CartCount);
        }

        private async void txtCount_Completed(object sender, EventArgs e)
        {
            Entry et = sender as Entry;
            var cartProductModel = (et).BindingContext as CartProductModel;

            // Non-numeric text and zero are ignored, so the entry cannot delete an item; any other
            // parsed value is sent as typed.
            if (!int.TryParse(et.Text, out var cnt))
                return;

            if (cnt == 0)
                return;

            await UpdateCart(cartProductModel.OrderDetailID, cnt);
        }

        private async void btnDeleteItemFromCart(object sender, EventArgs e)
        {
            var cartProductModel = (sender as Forms9Patch.Button).BindingContext as CartProductModel;
            // Count 0 with isDelete set asks the server to drop the line.
            await UpdateCart(cartProductModel.OrderDetailID, 0, isDelete: true);
        }

        private async Task UpdateCart(int ItemID, int NewCount, bool isDelete = false)
        {
            
            // CartID comes from the currently loaded order, so the model must have loaded an order
            // before any edit.
            var req = new UpdateCartRequestArgs
            {
                CartID = cartView.Order.ID,
                ItemID = ItemID,
                Count = NewCount,
                IsDelete= isDelete
            };

            var result = await App.RestBridge.UpdateCart(req);
            if (result.Success)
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
            // Leaving the entry applies the typed count the same way as completing it.
            txtCount_Completed(sender, e);
        }
    }
}
