/*
 * Shows one product's details: each time the page appears, it requests the product's detail for
 * the logged-in customer account while a loading dialog is shown, then binds the returned product
 * and hides sections that would be empty.
 */
using LanneVan.Models;
using LanneVan.Models.Request;

using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;

namespace LanneVan.Pages.Common.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductViewSimple : ContentPage
    {
        ProductModel ProductData { get; set; }

        public ProductViewSimple(ProductModel productData, bool includePrice = false)
        {
            InitializeComponent();

            ProductData = productData;
        }


        public ProductViewSimple()
        {
            InitializeComponent();
            ProductData = new ProductModel { ID = 71 };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            // App.LoggedUser must already be set, since the request pairs the product ID with that
            // account's ID.
            CustomerProductDetailRequestArgs requestData = new CustomerProductDetailRequestArgs { ProductID = ProductData.ID, CustomerID = App.LoggedUser.AccountID };
            RestResponseModel response = (await App.RestBridge.GetCustomerProductDetail(requestData));
            if (response.Success)
            {
                if (response.ExpectedObject != null)
                {

                    ProductModel product = (ProductModel)response.ExpectedObject;
                    // Replacing ProductData means any later appearance requests the ID of the
                    // product the server returned.
                    ProductData = product;
                    BindingContext = product;
                    Title = product.Name;

                    if (product.ProductTags.Count == 0)
                        pnlTags.IsVisible = false;

                    if (string.IsNullOrEmpty(product.Note))
                        pnlNote.IsVisible = false;

                    frmPacking.IsVisible = !product.IsDimensionMissing;
                }

            }

            // This is also reached on failure or a null result, so the dialog closes while the
            // page keeps its earlier binding.
            await activity.Cancel();
        }

    }
}
