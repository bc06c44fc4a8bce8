/*
 * Dialog content view that lets the user pick a quantity and add one product to the account's cart
 * through the REST bridge. The plus and minus buttons edit the quantity text directly, keeping it
 * at 1 or more. Pressing accept runs OnAcceptButton, then DoSave, then AddToCart, which sends the
 * request. On success it updates the cart item count, reloads App.Cart and sends cart messages.
 * Unless DontAsk is set, it then offers to open the cart page.
 */
using System;
using System.Linq;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonView_AddToCartFromStream : ContentView, IContentView
    {
        #region C'stor

        public CommonView_AddToCartFromStream()
        {
            InitializeComponent();
            BindingContext = App.Cart;
        }

        /// <summary>
        /// Use this constructor when adding a product, since the parameterless one leaves productId
        /// at 0. DontAsk set to true skips the go-to-cart prompt after a successful add.
        /// </summary>
        public CommonView_AddToCartFromStream(int ProductID, bool DontAsk = false)
        {
            InitializeComponent();
            productId = ProductID;
            this.DontAsk = DontAsk;
            BindingContext = App.Cart;
        }
        #endregion

        #region Properties

        private int productId { get; set; }
        public event OnDialogCloseDelegate OnDialogCloseRequest;
        private bool DontAsk { get; set; }

        #endregion

        #region IContentView
        public object ExpectedData { get; set; }
        public async System.Threading.Tasks.Task<bool> DoSave()
        {
            return await AddToCart();
        }

        /// <summary>
        /// The result is AddToCart's result. It is false when the count is empty or zero or the
        /// request fails, and true otherwise.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> OnAcceptButton()
        {
            return await DoSave();
        }

        public async System.Threading.Tasks.Task OnAppearing()
        {
             
        }

        /// <summary>
        /// Cancel and the middle button do nothing and always report true.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> OnCancelButton()
        {
            return true;
        }

        public async System.Threading.Tasks.Task<bool> OnMiddleButton()
        {
            return true;
        }
        #endregion

        #region Events

        async void btnIncreaseCount_Clicked(System.Object sender, System.EventArgs e)
        {
            // Text that does not parse as a short is reset to "1" instead of being incremented.
            if (short.TryParse(this.txtCount.Text, out short currentCount))
            {
                this.txtCount.Text = (currentCount + 1).ToString();
            }
            else
            {
                this.txtCount.Text = "1";
            }
        }

        async void btnDecraseCount_Clicked(System.Object sender, System.EventArgs e)
        {
            if (short.TryParse(this.txtCount.Text, out short currentCount))
            {
                // The count never drops below 1. For example, "3" becomes "2", while "1", "0" or
                // "-4" all become "1".
                if (currentCount > 1)
                {
                    this.txtCount.Text = (currentCount - 1).ToString();
                }
                else
                {
                    this.txtCount.Text = "1";
                }
            }
            else
            {
                this.txtCount.Text = "1";
            }
        }

        async void txtCount_Completed(object sender, EventArgs e)
        {
        }
        #endregion

        #region Functions
        private async System.Threading.Tasks.Task UpdateCart(int ItemID, int NewCount, bool isDelete = false)
        {
        }

        /// <summary>
        /// Add product to the customer cart
        /// </summary>
        /// <returns></returns>
        private async System.Threading.Tasks.Task<bool> AddToCart()
        {
            bool blnRess = false;
            // An empty or zero count returns false before any loader or request, so nothing is
            // added.
            if (string.IsNullOrEmpty(this.txtCount.Text) || Convert.ToInt16(this.txtCount.Text.ToString()) == 0)
            {
                return false;
            }

            // The loader stays open only for the network call and is closed before the response is
            // inspected.
            LoadingDialogPage lPage = await Loader.Show(MultiLanguage.Translate("Loading"));

            AddItemToCartRequestArgs req = new AddItemToCartRequestArgs()
            {
                CustomerID = App.AccountID,
                CartItem = new OrderDetailModel()
                {
                    ProductID = productId,
                    OrderCount = Convert.ToInt16(this.txtCount.Text.ToString()),
                }
            };
            RestResponseModel res = await App.RestBridge.AddItemToCart(req);
            await lPage.Cancel();
            if (res.Success)
            {
                blnRess = true;
                // The response body is read as an OrderModel. Its number of detail rows becomes
                // the cart item count; for example, 3 rows set CartItemsCount to 3 and fill the
                // dialog text.
                OrderModel m = ((JObject)res.ExpectedObject).ToObject<OrderModel>();
                int iCount = m.OrderDetail.Count();
                App.LoggedUser.CartItemsCount = iCount;
                await App.Cart.Reload();
                // These messages are sent only after App.Cart.Reload has finished. "cart_add" also
                // carries the product id.
                MessagingCenter.Send<Page>(App.Main, "cart_update");
                MessagingCenter.Send<Page, int>(App.Main, "cart_add", productId);

                if (!DontAsk)
                {
                    // The alert returns true for the go-to-cart button. Both answers return true
                    // because the item is already in the cart.
                    if (await DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.ItemAddedtoCart"),
                    string.Format(MultiLanguage.Translate("Dialog.ShoppingCart"), iCount),
                    MultiLanguage.Translate("Button.GotoCart"),
                    MultiLanguage.Translate("Button.Continue")))
                    {
                        await App.Main.Navigation.PushAsync(new LanneVan.Pages.Common.Cart.CartPage());
                        return true;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                    return true;
            }
            // This line is reached only when the request did not succeed, so the value is still
            // false.
            return blnRess;
        }
        #endregion

    }

}
