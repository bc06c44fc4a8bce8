/*
 * Shows the shared App.Cart as this page's binding context and keeps its visible state in step
 * with the server. Each time the page appears it reloads the cart, then shows either the item list
 * with its total or an empty-cart label. The plus, minus, typed-count and remove controls all go
 * through UpdateCart, which sends a request, reloads the cart and repeats the same visibility
 * switch. Removals also notify other pages through MessagingCenter.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Common.Order;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Cart
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartPage : ContentPage
    {
        public CartPage()
        {
            InitializeComponent();
            // Recomputes the total label each time the cart raises OnItemsLoaded, which includes
            // the reloads done by OnAppearing and UpdateCart.
            App.Cart.OnItemsLoaded += CartView_OnItemsLoaded;
            BindingContext = App.Cart;
        }

        void CartView_OnItemsLoaded()
        {
            lblTotal.Text = Statics.ConvertToUserCurrency(App.Cart.TotalAmount);
        }

        protected override async void OnAppearing()
		{
            base.OnAppearing();
            // The reload finishes before Items.Count is read, so the visibility switch below sees
            // the fresh item list.
            await App.Cart.Reload();

            if (App.Cart.Items.Count > 0)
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

        async void btnBuyNowClicked(object sender, EventArgs e)
        {
            if (await Utils.LoginIfGuest())
            {
                await Navigation.PushAsync(new OrderConfirmation());
            }
        }

        async void btnIncreaseCount_Clicked(object sender, EventArgs e)
        {
            // The button's BindingContext is the list row's cart item, so the row identifies which
            // order detail to change.
            var prod = ((ToolButton)sender).BindingContext as CartProductModel;
            // Caps the count at 9999: at 9998 a tap sends 9999, and at 9999 the tap does nothing.
            if (prod.CartCount == 9999)
            {
                return;
            } else
            {
                prod.CartCount = prod.CartCount + 1;

                await UpdateCart(prod.OrderDetailID, prod.CartCount);
            }
            
        }
        
        async void btnDecraseCount_Clicked(object sender, EventArgs e)
        {
            var prod = ((ToolButton)sender).BindingContext as CartProductModel;
            // Keeps the count at 1 or more with this button; dropping an item to zero is left to
            // the remove button.
            if (prod.CartCount == 1)
            {
                return;
            }
            else
            {
                prod.CartCount = prod.CartCount - 1;

                await UpdateCart(prod.OrderDetailID, prod.CartCount);
            }
            
        }

        async void txtCount_Completed(object sender, EventArgs e)
        {
            var entry = sender as Entry;
            var prod = entry.BindingContext as CartProductModel;

            // Sends only text that parses as an integer other than zero; for example "abc" or "0"
            // returns without a request.
            if (!int.TryParse(entry.Text, out int count) || count == 0)
            {
                return;
            } else
            {
                await UpdateCart(prod.OrderDetailID, count);
            }
            
        }

        async void btnRemoveFromCart_Clicked(object sender, EventArgs e)
        {
            var prod = (sender as ToolButton).BindingContext as CartProductModel;

            // A remove is sent as count 0 with isDelete set, and the product ID is passed along
            // only for the cart_delete message.
            await UpdateCart(prod.OrderDetailID, 0, true, prod.ID);
        }

        async Task UpdateCart(int ItemID, int NewCount, bool isDelete = false, int ProductID = 0)
        {
            UpdateCartRequestArgs args = new UpdateCartRequestArgs();
            args.CartID = App.Cart.Order.ID;
            args.ItemID = ItemID;
            args.Count = NewCount;
            args.IsDelete = isDelete;

            // The loading dialog stays open only for the request and is closed before the result
            // is checked.
            LoadingDialogPage activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            RestResponseModel res = await App.RestBridge.UpdateCart(args);
            await activity.Cancel();
            if (res.Success)
            {
                await App.Cart.Reload();

                if (isDelete)
                {
                    // Both messages use App.Main as sender, and cart_delete carries the removed
                    // product's ID.
                    MessagingCenter.Send<Page>(App.Main, "cart_update");
                    MessagingCenter.Send<Page, int>(App.Main, "cart_delete", ProductID);
                }

                // Repeats the OnAppearing visibility switch, so emptying the cart here hides the
                // list and total right away.
                if (App.Cart.Items.Count > 0)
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
            } else
            {
                await Toast.Show("Internal Error #CP140");
            }
        }
    }
}
