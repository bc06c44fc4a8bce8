/*
 * Shows the reviews of one product. The constructor binds the page to the given display model.
 * Each time the page appears it loads that product's reviews through a ProductReviewsModelView,
 * binds the list to it, and shows either the list or an empty label. A flag limits a successful
 * load to once per page instance.
 */
using Tellenex.Xam.Dialogs;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductReviewsDetails : ContentPage
    {
        #region Fields

        ProductReviewsDisplayModel ItemData { get; set; }
        private bool ItemsLoaded { get; set; }
        ProductReviewsModelView modelView = new ProductReviewsModelView();

        #endregion


        #region Builders

        public ProductReviewsDetails(ProductReviewsDisplayModel ItemData)
        {
            InitializeComponent();

            this.ItemData = ItemData;
            this.BindingContext = this.ItemData;
        }

        #endregion



        #region overrided methods

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();
        }
        #endregion

        #region Methods
        /// <summary>
        /// this method loads data (Reviews) from api
        /// </summary>
        private async Task LoadData()
        {
            if (!this.ItemsLoaded)
            {

                await Loader.Show(MultiLanguage.Translate("Loading"));

                // The product ID is copied onto the model view before RefreshData runs.
                this.modelView.ProductID = this.ItemData.ProductID;
                await this.modelView.RefreshData(false);

                this.lstItems.BindingContext = this.modelView;

                // With zero items lblEmpty shows and the list hides; with one or more it is the
                // reverse, so exactly one of them is visible.
                if (this.modelView.ItemsMore.Count > 0)
                {
                    this.lblEmpty.IsVisible = false;
                    this.lstItems.IsVisible = true;
                }
                else
                {
                    this.lblEmpty.IsVisible = true;
                    this.lstItems.IsVisible = false;
                }


                await Loader.Cancel();
                // This is set last, so if an earlier step throws, the flag stays false and the
                // next appearance tries again.
                this.ItemsLoaded = true;
            }

        }
        #endregion
    }
}
