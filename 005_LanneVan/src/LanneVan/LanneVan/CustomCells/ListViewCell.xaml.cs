/*
 * Provides a list row whose two image buttons toggle a product's favorite state and open an
 * add-to-cart dialog. Both handlers read the product from the tapped button's BindingContext. The
 * model and icon change only when the awaited favorites call or dialog reports success.
 */
using System;
using LanneVan.CustomControls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using LanneVan.Models;
using LanneVan.Pages.ContentViews;
using Tellenex.Xam.Dialogs;

namespace LanneVan.CustomCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListViewCell : ViewCell
    {
        public ListViewCell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disables the button while the favorites call is awaited so extra taps don't start a
        /// second request, and re-enables it after a true or false result.
        /// </summary>
        private async void btnFav_Clicked(object sender, EventArgs e)
        {
            Xamarin.Forms.ImageButton btn = (Xamarin.Forms.ImageButton)sender;
            ProductModel ProductData = (ProductModel)btn.BindingContext;
            btn.IsEnabled = false;
            // The branch follows the model's IsInFavorites flag, not the icon shown.
            if (!ProductData.IsInFavorites)
            {
                var addresult = await App.Favorites.AddToFavorites(ProductData.ID);
                if (addresult)
                {
                    ProductData.IsInFavorites = true;
                    btn.Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.heart_128px");
                }
            }
            else
            {
                var removeresult = await App.Favorites.RemoveFromFavorites(ProductData.ID);
                if (removeresult)
                {
                    ProductData.IsInFavorites = false;
                    btn.Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.heart_outline_128px");
                }
            }
            btn.IsEnabled = true;
        }

        private async void btnAddToCart_Clicked(object sender, EventArgs e)
        {
            Xamarin.Forms.ImageButton btn = (Xamarin.Forms.ImageButton)sender;
            // Casts the product ID to int for the dialog view, and swaps to the in-cart icon only
            // when the dialog returns Success, so cancelling leaves the icon unchanged.
            if ((await ContentViewDialog.Show(
               new CommonView_AddToCartFromStream((int)((ProductModel)btn.BindingContext).ID, false),
               "", MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.AddtoCart"), "",
               false, false)).Success)
                btn.Source = ImageExtension.FromResource("LanneVan.Resources.Images.ios.in_cart_128px");
        }



    }
}
