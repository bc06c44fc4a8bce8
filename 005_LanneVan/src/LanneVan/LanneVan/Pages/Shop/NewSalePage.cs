/*
 * Runs a shop screen that searches products and edits the store cart. Typing three or more
 * characters, tapping a chip or scanning a QR code all put text into the search bar, and its
 * TextChanged handler runs the product search. Cart buttons send count changes to the server
 * through UpdateCart. A deletion broadcasts "storecart_update", which this page subscribes to, so
 * LoadData reloads App.StoreCart and toggles the empty-cart and total panels. The total label is
 * refreshed separately, each time App.StoreCart raises OnItemsLoaded.
 */
using System;
using System.Threading.Tasks;
using Tellenex.Xam.Controls;	
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using LanneVan.Views;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;
using Tellenex.Xam.Dialogs.Pages;
using Tellenex.Xam.Dialogs.Extensions;
using Tellenex.Xam.Dialogs.Internals;

namespace LanneVan.Pages.Shop
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewSalePage : ContentPage
	{
		/// <summary>
		/// Set after the first OnAppearing load, so later appearances do not reload or refocus;
		/// after that, reloads come only from the "storecart_update" message.
		/// </summary>
		bool ItemsLoaded = false;
        CustomerSearchModelView searchModelView = new CustomerSearchModelView();
		Syncfusion.ListView.XForms.GridLayout gridLayout;
        public NewSalePage ()
		{
			InitializeComponent ();

            // Search results show in two columns and bind to their own view model, while the page
            // itself binds to App.StoreCart.
            gridLayout = new Syncfusion.ListView.XForms.GridLayout();
            gridLayout.SpanCount = 2;
            lstSearchResults.LayoutManager = gridLayout;
            lstSearchResults.BindingContext = searchModelView;

            App.StoreCart.OnItemsLoaded += CartView_OnItemsLoaded;

            BindingContext = App.StoreCart;

            // Unsubscribing first leaves this instance with at most one handler for the message;
            // the handler hops to the main thread because LoadData changes controls.
            MessagingCenter.Unsubscribe<Page>(this, "storecart_update");
            MessagingCenter.Subscribe<Page>(this, "storecart_update", (sender) => 
            {
                Device.BeginInvokeOnMainThread(async () => 
                {
                    await this.LoadData();
                });
            });
		}

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!ItemsLoaded)
            {
                await LoadData(true);
                ItemsLoaded = true;    
            }
        }

        /// <summary>
        /// Reloads App.StoreCart and then shows either the empty label or the total panel and item
        /// list, based on whether the cart has items. AutoFocus is true only on the first
        /// appearance.
        /// </summary>
        async Task LoadData(bool AutoFocus = false)
        {
            if(AutoFocus)
            filterText.Focus();
            await App.StoreCart.Reload();
            if (App.StoreCart.Items.Count > 0)
            {
                lblCartEmpty.IsVisible = false;
                pnlTotal.IsVisible = true;
                lstCartItems.IsVisible = true;
            }
            else
            {
                lblCartEmpty.IsVisible = true;
                pnlTotal.IsVisible = false;
                lstCartItems.IsVisible = false;
            }
        }

        /// <summary>
        /// Raised by App.StoreCart after its items load, so the total label follows every reload
        /// without LoadData setting it.
        /// </summary>
        void CartView_OnItemsLoaded()
        {
            lblTotal.Text = Statics.ConvertToUserCurrency(App.StoreCart.TotalAmount);
        }

        /// <summary>
        /// Empty or null text hides every search panel. Text of three or more characters runs the
        /// search and then shows either the results or the no-results label. Text of one or two
        /// characters leaves the panels as they were.
        /// </summary>
        async void filterText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(!(sender is SearchBar search) || string.IsNullOrEmpty(search.Text))
            {
                lstSearchResults.IsVisible = false;
                lblNoSearchResults.IsVisible = false;
                pnlSearch.IsVisible = false;
            }

            if (filterText.Text != null && filterText.Text.Length >= 3)
            {
                pnlSearch.IsVisible = true;

                lstSearchResults.IsVisible = true;
                // IsBusy is set here while RefreshData fetches results for the current text.
                lstSearchResults.IsBusy = true;
                searchModelView.SearchText = filterText.Text;
                await searchModelView.RefreshData();

                if (searchModelView.ItemsCount > 0)
                {
                    lstSearchResults.IsVisible = true;
                    lblNoSearchResults.IsVisible = false;
                }
                else
                {
                    lstSearchResults.IsVisible = false;
                    lblNoSearchResults.IsVisible = true;
                }
            }
        }

        async void btnSearch_Clicked(object sender, EventArgs e)
        {
            var res = App.LoggedUser.Account.AccountOptions;
        }

        async void lstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            ProductModel product = (ProductModel)lstSearchResults.SelectedItem;

            await Navigation.PushAsync(new Pages.Common.Products.ProductView(product));

            // Clears the selection after returning from the product page, so the same item can be
            // chosen again.
            lstSearchResults.SelectedItem = -1;
        }

        void chipDiscovery_ChipClicked(object sender, EventArgs e)
        {
            var s = sender as SfChip;
            // Setting the text fires filterText_TextChanged, so a chip with three or more
            // characters starts a search.
            filterText.Text = s.Text;
        }

        void chipHistory_ChipClicked(object sender, EventArgs e)
        {
            var s = (SfChip)sender;
            filterText.Text = s.Text;
        }

        void filterText_SearchButtonPressed(object sender, EventArgs e)
        {
            btnSearch_Clicked(sender, e);
        }

        async void btnAddToCart_Clicked(object sender, EventArgs e)
        {
            var btn = (sender as ImageButton);
            
            // The button's BindingContext is the ProductModel of its search-result cell.
            var product = btn.BindingContext as ProductModel;
            
           var t = await ContentViewDialog.Show(new Pages.ContentViews.Shop_AddToCartFromCV(product.ID, true),"", MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.AddtoCart"));
           // Only a successful dialog result swaps the icon to the in-cart image; cancelling
           // leaves it unchanged.
           if(t.Success)
           {
                btn.Source = "LanneVan.Resources.Images.ios.in_cart_128px".FromResource();
           }
        }

        async void btnQRCode_Clicked(object sender, EventArgs e)
        {
            var qr = await QRScanner.Scan(Navigation, "Qr Scan");
            await this.SearchQR(qr);
        }

        /// <summary>
        /// A null code returns before any request is sent. The loader is closed before the response
        /// is checked, so it closes on failure too.
        /// </summary>
        async Task SearchQR(string QR)
        {
            if (QR == null)
                return;

            await Tellenex.Xam.Dialogs.Loader.Show("İşleniyor...");
            var args = new SearchItemsRequestArgs()
            {
                QRCode = QR
            };

            var response = await App.RestBridge.SearchQRCode(args);

            await Tellenex.Xam.Dialogs.Loader.Cancel();

            if (response.Success)
            {
                var Model = ((JToken)response.ExpectedObject)?.ToObject<SearchQRCodeModel>();

                if (Model != null)
                {
                    // For a "Stock" result, the article code is placed in the search bar, which
                    // triggers the text search; other types do nothing.
                    if (Model.InvestingType == "Stock")
                    {
                        var Stock = ((JToken)Model.InvestingObject).ToObject<ProductModel>();

                        filterText.Text = Stock.ArticleCode;
                    }
                }
                else
                    await Tellenex.Xam.Dialogs.Toast.Show(MultiLanguage.Translate("Dialog.NoProductQR"), false);
            }
            else
                await Tellenex.Xam.Dialogs.Toast.Show("Internal Error #MMH356", false);
        }

        async void btnIncreaseCount_Clicked(object sender, EventArgs e)
        {
            var Tool = sender as ToolButton;
            var Model = Tool.BindingContext as CartProductModel;

            // Capped at 9999: at that count the tap returns without a server call. For example, at
            // 3 the count becomes 4 and UpdateCart sends 4.
            if (Model.CartCount == 9999)
                return;
            Model.CartCount++;

           await this.UpdateCart(Model.OrderDetailID, Model.CartCount);
        }

        async void btnDecraseCount_Clicked(object sender, EventArgs e)
        {
            var Tool = sender as ToolButton;
            var Model = Tool.BindingContext as CartProductModel;

            // The floor is 1: decreasing stops there, and removal goes through
            // btnRemoveFromCart_Clicked instead. For example, 2 becomes 1, and a further tap does
            // nothing.
            if (Model.CartCount == 1)
                return;
            Model.CartCount--;

            await this.UpdateCart(Model.OrderDetailID, Model.CartCount);
        }

        async void txtCount_Completed(object sender, EventArgs e)
        {
            var Tool = sender as Entry;
            var Model = Tool.BindingContext as CartProductModel;

            // Non-numeric text and zero are ignored, so a typed count never deletes an item.
            if (!int.TryParse(Tool.Text, out int newCount) || newCount == 0)
                return;

            await this.UpdateCart(Model.OrderDetailID, newCount);
        }

        async void btnRemoveFromCart_Clicked(object sender, EventArgs e)
        {
            var Tool = sender as ToolButton;

            var Model = Tool.BindingContext as CartProductModel;

            // Count 0 with isDelete true asks the server to remove the line. Model.ID is passed so
            // the "storecart_delete" message can name the removed product.
            await this.UpdateCart(Model.OrderDetailID, 0, true, Model.ID);
        }

        /// <summary>
        /// Sends the new count for one order line of App.Cart. On success it reloads App.Cart and
        /// updates the panels from its item count; on failure it shows an error toast.
        /// </summary>
        async Task UpdateCart(int ItemID, int NewCount, bool isDelete = false, int ProductID = 0)
        {
            var args = new UpdateCartRequestArgs()
            {
                CartID = App.Cart.Order.ID,
                ItemID = ItemID,
                Count = NewCount,
                IsDelete = isDelete
            };

            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            var res = await App.RestBridge.UpdateCart(args);
            await activity.Cancel();
            if (res.Success)
            {
                await App.Cart.Reload();

                // Only deletions broadcast. "storecart_update" reaches this page's own
                // subscription and reloads App.StoreCart, and "storecart_delete" carries the
                // product ID.
                if (isDelete)
                {
                    MessagingCenter.Send<Page>(App.Main, "storecart_update");
                    MessagingCenter.Send<Page, int>(App.Main, "storecart_delete", ProductID);
                }

                if(App.Cart.Items.Count > 0)
                {
                    lblCartEmpty.IsVisible = false;
                    pnlTotal.IsVisible = true;
                    lstCartItems.IsVisible = true;
                }
                else
                {
                    lblCartEmpty.IsVisible = true;
                    pnlTotal.IsVisible = false;
                    lstCartItems.IsVisible = false;
                }
            }
            else
                await Tellenex.Xam.Dialogs.Toast.Show("Internal Error #CP140", false);
        }

        /// <summary>
        /// Opens order confirmation on top of this page without changing the cart here.
        /// </summary>
        async void btnBuyNowClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Pages.Common.Order.OrderConfirmation());
        }
    }
}
