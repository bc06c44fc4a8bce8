/*
 * Shows a product's detail page with controls for favorites, buying, the cart and reviews. The
 * constructor stores the product it is given and, when the account's options enable view history,
 * records the view in the background. Each time the page appears, OnAppearing fetches the
 * customer-specific detail, replaces ProductData with it, binds it and sets which panels are
 * visible. The button handlers then read the current ProductData to toggle favorites, open the
 * add-to-cart dialog, or navigate to the cart, order confirmation or reviews.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Models.Response;
using LanneVan.Pages.Common.Cart;
using LanneVan.Pages.Common.Order;
using LanneVan.Pages.ContentViews;
using System;
using System.Threading.Tasks;
using Syncfusion.XForms.Buttons;
using Tellenex.Xam.Dialogs.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Products
{
    public partial class ProductView : ContentPage
    {
        /// <summary>
        /// Holds the model passed in until OnAppearing replaces it with the fetched detail, which
        /// the buy, cart and review handlers then read.
        /// </summary>
        ProductModel ProductData { get; set; }
        public ProductView(ProductModel productData)
        {
            InitializeComponent();
            ProductData = productData;
            // History is recorded only when AccountOptions exists and HistoryViews is set; a null
            // AccountOptions skips the save.
            if (App.LoggedUser.Account.AccountOptions!=null && App.LoggedUser.Account.AccountOptions.HistoryViews)
            {
                // Runs as a background task that the constructor does not await, using the ID
                // passed in before OnAppearing replaces ProductData; exceptions are caught inside
                // SaveProductHistory.
                _ = Task.Run(async () =>
                  {
                      await SaveProductHistory();
                  });
            }
        }

        public ProductView()
        {
            InitializeComponent();
            // Uses a fixed product ID, whose details OnAppearing fetches like any other.
            ProductData = new ProductModel
            {
                ID = 71
            };
        }

        private async Task SaveProductHistory()
        {
            try
            {
                var request = new EditProductViewHistoryRequestArgs
                {
                    AccountID = App.LoggedUser.AccountID,
                    ProductID = ProductData.ID
                };
                var res = await App.RestBridge.AddProductViewHistory(request);
                // A successful save sends "update_ProductViewHistory" from App.Main so subscribers
                // can refresh; an unsuccessful result is dropped silently.
                if (res.Success)
                {
                    MessagingCenter.Send(App.Main, "update_ProductViewHistory");
                }
            }
            catch (Exception ex)
            {
                // Errors are reported with the product as context and are not rethrown.
                await Utils.ReportApiError(ex, ProductData);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The loader stays up until the end of the method, whether or not the request
            // succeeds.
            var loadingUID = await Loader.Show(MultiLanguage.Translate("Loading"));
            var args = new CustomerProductDetailRequestArgs
            {
                ProductID = ProductData.ID,
                CustomerID = App.AccountID
            };
            var restResponse = await App.RestBridge.GetCustomerProductDetail(args);
            // On failure or a null payload, the page keeps its previous ProductData and binding,
            // and only the loader is closed.
            if (restResponse.Success && restResponse.ExpectedObject != null)
            {
                var data = (ProductModel)restResponse.ExpectedObject;
                ProductData = data;

                if (String.IsNullOrEmpty(data.Note))
                {
                    pnlNote.IsVisible = false;
                }

                // The icon reflects the fetched favorite state: filled heart when it is a
                // favorite, outline otherwise.
                if (data.IsInFavorites)
                {
                    btnAddToFavorites.Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.heart_128px");
                }
                else
                {
                    btnAddToFavorites.Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.heart_outline_128px");
                }

                BindingContext = data;
                Title = data.Name;

                if (data.ProductTags.Count == 0)
                {
                    pnlTags.IsVisible = false;
                }

                // The packing frame is shown only when dimensions are present.
                frmPacking.IsVisible = !data.IsDimensionMissing;

                // Only null counts as having no images, so a non-null empty collection still shows
                // the rotator instead of the placeholder.
                if (data.Images != null)
                {
                    rotator.IsVisible = true;
                    indicatorView.IsVisible = true;
                    noImage.IsVisible = false;
                }
                else
                {
                    rotator.IsVisible = false;
                    indicatorView.IsVisible = false;
                    noImage.IsVisible = true;
                }
            }
            await loadingUID.Cancel();

        }

        private async void btnAddToFavoritesClicked(object sender, EventArgs e)
        {
            var btn = (ToolButton)sender;
            // The model comes from the button's BindingContext, and this local shadows the
            // ProductData property.
            var ProductData = (ProductModel)btn.BindingContext;
            // Disabling the button keeps repeated taps from starting overlapping requests; if the
            // call returns false, the flag and icon stay unchanged.
            btn.IsEnabled = false;
            if (!ProductData.IsInFavorites)
            {
                if (await App.Favorites.AddToFavorites(ProductData.ID))
                {
                    ProductData.IsInFavorites = true;
                    btn.Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.heart_128px");
                }
            }
            else
            {
                if (await App.Favorites.RemoveFromFavorites(ProductData.ID))
                {
                    ProductData.IsInFavorites = false;
                    btn.Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.heart_outline_128px");
                }
            }
            btn.IsEnabled = true;
        }


        private async void btnBuyNowClicked(object sender, EventArgs e)
        {
            // The dialog gets the buy-now flag true; a guest must log in, and navigation happens
            // only if LoginIfGuest returns true.
            var confirm = await ContentViewDialog.Show(new CommonView_AddToCartFromStream(ProductData.ID, true), "", MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.BuyNow"));
            if (confirm.Success)
            {
                if(await Utils.LoginIfGuest())
                {
                    await Navigation.PushAsync(new OrderConfirmation());
                }
            }
        }

        private async void btnAddToCartClicked(object sender, EventArgs e)
        {
            // This is the same dialog as buy-now, but with the flag false and an Add to Cart
            // confirm label.
            var r = await ContentViewDialog.Show(new CommonView_AddToCartFromStream(ProductData.ID, false), "", MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.AddtoCart"));


        }
        private async void btnGotoCartClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CartPage());
        }

        private async void lblReviews_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ProductReviewsDetails(ProductData.ProductReviews));
        }
    }
}
