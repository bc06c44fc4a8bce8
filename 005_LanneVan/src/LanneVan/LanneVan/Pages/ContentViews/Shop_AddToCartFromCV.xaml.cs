/*
 * Adds one product to the store cart from a dialog content view with a quantity box. The accept
 * button runs OnAcceptButton, then DoSave, then AddToCart, which sends the product and quantity to
 * the server. On success it updates the logged user's cart count and broadcasts cart messages so
 * other pages can refresh. Unless DontAsk is set, it then offers to open the cart page.
 */
using Tellenex.Xam.Dialogs.Pages;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Pages.Common.Cart;

namespace LanneVan.Pages.ContentViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class Shop_AddToCartFromCV : ContentView, IContentView
{

    public event OnDialogCloseDelegate OnDialogCloseRequest;

    /// <summary>
    /// Set only by the second constructor; the parameterless one leaves it 0, and AddToCart still
    /// sends that value.
    /// </summary>
    private int productId { get; set; }
    private bool DontAsk { get; set; } = false;

    public Shop_AddToCartFromCV()
    {
        this.InitializeComponent();
        // Both constructors bind to the shared App.StoreCart rather than to a copy owned by this
        // view.
        base.BindingContext = App.StoreCart;
        
    }
    public Shop_AddToCartFromCV(int ProductID, bool DontAsk = false)
    {
        this.InitializeComponent();
        this.productId = ProductID;
        this.DontAsk = DontAsk;
        base.BindingContext = App.StoreCart;
        
    }
    public object ExpectedData { get; set; }

    public async Task<bool> DoSave()
    {
        return await AddToCart();
    }

    public async Task<bool> OnAcceptButton()
    {
        return await DoSave();
    }

    public async Task OnAppearing()
    {
    }

    public async Task<bool> OnCancelButton()
    {
        return true;
    }

    public async Task<bool> OnMiddleButton()
    {
        return true;
    }

    /// <summary>
    /// The sum is an int, so 32767 becomes "32768", which then fails short parsing; the next press
    /// resets it to "1", and AddToCart returns false.
    /// </summary>
    private async void btnIncreaseCount_Clicked(object sender, EventArgs e)
    {
        if (short.TryParse(txtCount.Text, out short currentCount))
        {
            txtCount.Text = (currentCount + 1).ToString();
        }
        else
        {
            txtCount.Text = "1";
        }
    }

    /// <summary>
    /// Keeps the quantity at 1 or more: "1", "0", "-4" or non-numeric text all become "1".
    /// </summary>
    private async void btnDecraseCount_Clicked(object sender, EventArgs e)
    {
        if (short.TryParse(txtCount.Text, out short currentCount))
        {
            if (currentCount > 1)
            {
                txtCount.Text = (currentCount - 1).ToString();
            }
            else
            {
                txtCount.Text = "1";
            }
        }
        else
        {
            txtCount.Text = "1";
        }
    }

    private async void txtCount_Completed(object sender, EventArgs e)
    {
    }

    private async Task UpdateCart(int ItemID, int NewCount, bool isDelete = false)
    {

    }

    private async Task<bool> AddToCart()
    {
        bool blnRess = false;
        // Empty, non-numeric, zero or negative text returns false before the loader or any
        // request, so nothing is sent.
        if (!short.TryParse(txtCount.Text, out short count) || count <= 0)
        {
            return false;
        }
        var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
        AddItemToStoreCartRequestArgs args = new AddItemToStoreCartRequestArgs();
        args.StoreID = App.LoggedUser.CompanyID;
        args.AccountID = App.AccountID;
        args.CartItem = new OrderDetailModel();
        args.CartItem.ProductID = productId;
        args.CartItem.OrderCount = (short?)Convert.ToInt16(txtCount.Text.ToString());
        var res = await App.RestBridge.AddItemToStoreCart(args);
        // The loader closes before Success is checked, so it is dismissed whether or not the call
        // succeeded.
        await activity.Cancel();
        if (res.Success)
        {
            blnRess = true;
            // Counts order-detail lines, not units: two products with three of each gives 2.
            int dblOrderCount = ((JToken)res.ExpectedObject).ToObject<OrderModel>().OrderDetail.Count();
            App.LoggedUser.CartItemsCount = dblOrderCount;
            MessagingCenter.Send<Page>(App.Main, "storecart_update");
            MessagingCenter.Send<Page, int>(App.Main, "storecart_add", productId);
            // Every successful path returns true, whether or not the prompt is shown or navigates.
            if (!DontAsk)
            {
                if (await DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.ItemAddedtoCart"), string.Format(MultiLanguage.Translate("Dialog.ShoppingCart"), dblOrderCount), MultiLanguage.Translate("Button.GotoCart"), MultiLanguage.Translate("Button.Continue")))
                {
                    await App.Main.Navigation.PushAsync(new CartPage());
                    return true;
                }
                return true;
            }
            return true;
        }
        return blnRess;
    }
}
