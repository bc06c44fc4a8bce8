/*
 * Lists the user's favorite products and lets them open, unfavorite or add each one to the cart.
 * Every time the page appears it shows a loader, reloads App.Favorites, binds the page to it and
 * shows either the list or the empty label. Tapping a row pushes a ProductView for that product.
 * The heart and cart buttons take their product from the button's BindingContext, and change their
 * icon only after the favorites call or the cart dialog reports success.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Models;
using LanneVan.Pages.Common.Products;
using LanneVan.Pages.ContentViews;
using Tellenex.Xam.Dialogs;


namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyFavorites : ContentPage
    {
        public MyFavorites()
        {
            InitializeComponent();
            lstItems.SelectionChanged += LstItemsGrid_SelectionChanged;
        }
        private async void LstItemsGrid_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var Added = e.AddedItems;
            int itemIndex = lstItems.DataSource.Items.IndexOf(Added[0]);
            // A negative index means the added item is not in the list's data source, so nothing
            // is opened.
            if (itemIndex >= 0)
            {
                ProductModel product = ((ProductModel)lstItems.DataSource.Items[itemIndex]);
                await this.Navigation.PushAsync(new ProductView(product), false);
            }
            // Runs whether or not navigation happened, so the row does not stay selected.
            lstItems.SelectedItem = -1;
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            await App.Favorites.Reload();
            BindingContext = App.Favorites;



            // Exactly one of lblEmpty and lstItems is visible, based on the freshly reloaded
            // count.
            if (App.Favorites.Items.Count > 0)
            {
                lblEmpty.IsVisible = false;
                lstItems.IsVisible = true;
            }
            else
            {
                lblEmpty.IsVisible = true;
                lstItems.IsVisible = false;
            }
            await activity.Cancel();
        }
        /*ADD-REMOVE FROM FAVORITES*/
        private async void btnFav_Clicked(object sender, EventArgs e)
        {
            Xamarin.Forms.ImageButton btn = (Xamarin.Forms.ImageButton)sender;
            ProductModel ProductData = (ProductModel)btn.BindingContext;

            // The button stays disabled until the await finishes, so a second tap cannot start a
            // second request.
            btn.IsEnabled = false;
            // Adds or removes depending on whether the ID is already in App.Favorites.Items, not
            // on the product's IsInFavorites flag.
            if (App.Favorites.Items.Where(x => x.ID == ProductData.ID).Count() == 0)
            {
                // When the call returns false, the flag and icon are left unchanged.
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
        private async void btnAddToCart_Clicked(object sender, EventArgs e)
        {
            var btn = (Xamarin.Forms.ImageButton)sender;

            var response = await ContentViewDialog.Show( new CommonView_AddToCartFromStream(((ProductModel)btn.BindingContext).ID, false),"",MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.AddtoCart"),"",false,false);

            // Only success changes the icon to in-cart, and the icon is never switched back here.
            if (response.Success) { btn.Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.in_cart_128px"); }
        }


    }
}
