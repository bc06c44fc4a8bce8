/*
 * Drives the customer home screen: it binds five Syncfusion lists (featured products, categories,
 * part types, brands and product view history) to their own view models, refreshes them in order
 * when the page appears, and turns taps into navigation. A brand, part type or category tap
 * empties the shared static product filters and seeds them with that one item. It then sends the
 * matching filter list and a show-tab request through MessagingCenter from App.Main, so the
 * product tab opens already filtered. A featured or history tap pushes a ProductView for the
 * tapped product. Two MessagingCenter subscriptions let other pages refresh the history list or
 * show and hide its panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Common.Products;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Customer.ContentViews
{
    public partial class CustomerView_Home : ContentView
    {
        private CustomerHomeFeaturedProductsView featuredView;
        private CustomerHomeShopByCategoryView categoriesView;
        private CustomerHomePartTypes partTypesViews;
        private CustomerHomeBrands brandsView;
        private CustomerHomeProductHistoryModelView ProductHistoryView;
        
        /// <summary>
        /// Set to true on every OnAppearing call; OnAppearing copies the previous value into a
        /// local first.
        /// </summary>
        bool itemsLoaded
        {
            get;
            set;
        }

        public CustomerView_Home()
        {
            InitializeComponent();

            //featured
            featuredView = new CustomerHomeFeaturedProductsView();
            // No user may be logged in yet when the view is built; CustomerID then keeps its
            // default.
            if (App.LoggedUser != null)
            {
                featuredView.CustomerID = App.LoggedUser.AccountID;
            }
            lstFeaturedProducts.BindingContext = featuredView;
            lstFeaturedProducts.SelectionChanged += LstFeaturedProducts_SelectionChanged;


            //categories
            categoriesView = new CustomerHomeShopByCategoryView();
            lstCategories.BindingContext = categoriesView;
            lstCategories.SelectionChanged += LstCategories_SelectionChanged;

            //part types
            partTypesViews = new CustomerHomePartTypes();
            lstPartTypes.BindingContext = partTypesViews;
            lstPartTypes.SelectionChanged += LstPartTypes_SelectionChanged;


            //brands
            brandsView = new CustomerHomeBrands();
            lstBrands.BindingContext = brandsView;
            lstBrands.SelectionChanged += LstBrands_SelectionChanged;




            // product view history
            ProductHistoryView = new CustomerHomeProductHistoryModelView(false);
            lstProductHistory.BindingContext = ProductHistoryView;
            lstProductHistory.SelectionChanged += LstProductHistory_SelectionChanged;



            // Unsubscribing first leaves this instance with at most one handler for the message.
            MessagingCenter.Unsubscribe<Page>(this, "update_ProductViewHistory");
            MessagingCenter.Subscribe<Page>(this, "update_ProductViewHistory", (sender) =>
            {
                // The subscription callback is not async, so the refresh runs on a pool task and
                // the sender is not held up while it loads.
                Task.Run(async () =>
                {
                    await ProductHistoryView.RefreshData();
                });
            });

            MessagingCenter.Unsubscribe<Page>(this, "settings_ProductViewHistory");
            MessagingCenter.Subscribe<Page>(this, "settings_ProductViewHistory", (sender) =>
            {
                // Only the account's HistoryViews option is consulted here, not the item count.
                // With null options the panel keeps its current visibility.
                if (App.LoggedUser.Account.AccountOptions != null)
                {
                    if (App.LoggedUser.Account.AccountOptions.HistoryViews)
                    {
                        pnlProductViewHistory.IsVisible = true;
                    }
                    else
                    {
                        pnlProductViewHistory.IsVisible = false;
                    }
                }
            });
        }

        

         

        #region selections

        private void LstBrands_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var addedItems = e.AddedItems;
            // Finds the first newly selected item in the data source and reads it back at that
            // index as a BrandModel.
            var sourcePosition = lstBrands.DataSource.Items.IndexOf(addedItems[0]);
            var item = (BrandModel)lstBrands.DataSource.Items[sourcePosition];


            var filters = new List<CustomerProductsFilter>();
            // The product tab receives the brand as one filter whose value is its ID in string
            // form, e.g. ID 7 becomes "7".
            filters.Add(new CustomerProductsFilter { FieldName = "BrandID", Value = item.ID.ToString() });


            // All six static filter collections are cleared so that only this brand remains
            // selected, replacing any earlier filters.
            Statics.ProductFilters.Var_Brands.Clear();
            Statics.ProductFilters.Var_Models.Clear();
            Statics.ProductFilters.Var_Submodels.Clear();
            Statics.ProductFilters.Var_Parttypes.Clear();
            Statics.ProductFilters.Var_Categories.Clear();
            Statics.ProductFilters.Var_Qualities.Clear();

            Statics.ProductFilters.Var_Brands.Add(item);


            // The filter message goes out before the tab switch, so the filter arrives before the
            // tab is shown.
            MessagingCenter.Send<Page, List<CustomerProductsFilter>>(App.Main, "customer_home_filter", filters);
            MessagingCenter.Send<Page>(App.Main, "customer_show_product_tab");
            this.lstBrands.SelectedItem = -1;
        }

        /// <summary>
        /// Same flow as the brand handler, keyed by "PartTypeID", with the part type seeded into
        /// Var_Parttypes.
        /// </summary>
        private void LstPartTypes_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var addedItems = e.AddedItems;
            var sourcePosition = lstPartTypes.DataSource.Items.IndexOf(addedItems[0]);
            var item = (PartTypeModel)lstPartTypes.DataSource.Items[sourcePosition];


            var filters = new List<CustomerProductsFilter>();
            filters.Add(new CustomerProductsFilter { FieldName = "PartTypeID", Value = item.ID.ToString() });


            Statics.ProductFilters.Var_Brands.Clear();
            Statics.ProductFilters.Var_Models.Clear();
            Statics.ProductFilters.Var_Submodels.Clear();
            Statics.ProductFilters.Var_Parttypes.Clear();
            Statics.ProductFilters.Var_Categories.Clear();
            Statics.ProductFilters.Var_Qualities.Clear();

            Statics.ProductFilters.Var_Parttypes.Add(item);
            MessagingCenter.Send<Page, List<CustomerProductsFilter>>(App.Main, "customer_home_filter", filters);
            MessagingCenter.Send<Page>(App.Main, "customer_show_product_tab");
            this.lstPartTypes.SelectedItem = -1;
        }

        /// <summary>
        /// Same flow as the brand handler, keyed by "CategoryID", with the category seeded into
        /// Var_Categories.
        /// </summary>
        private void LstCategories_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var addedItems = e.AddedItems;
            var sourcePosition = lstCategories.DataSource.Items.IndexOf(addedItems[0]);
            var item = (CategoriesModel)lstCategories.DataSource.Items[sourcePosition];


            var filters = new List<CustomerProductsFilter>();
            filters.Add(new CustomerProductsFilter { FieldName = "CategoryID", Value = item.ID.ToString() });


            Statics.ProductFilters.Var_Brands.Clear();
            Statics.ProductFilters.Var_Models.Clear();
            Statics.ProductFilters.Var_Submodels.Clear();
            Statics.ProductFilters.Var_Parttypes.Clear();
            Statics.ProductFilters.Var_Categories.Clear();
            Statics.ProductFilters.Var_Qualities.Clear();

            Statics.ProductFilters.Var_Categories.Add(item);

            MessagingCenter.Send<Page, List<CustomerProductsFilter>>(App.Main, "customer_home_filter", filters);
            MessagingCenter.Send<Page>(App.Main, "customer_show_product_tab");
            this.lstCategories.SelectedItem = -1;
        }

        /// <summary>
        /// Featured products bypass the filters and open a product page directly.
        /// </summary>
        private async void LstFeaturedProducts_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var addedItems = e.AddedItems;
            var sourcePosition = lstFeaturedProducts.DataSource.Items.IndexOf(addedItems[0]);
            var item = (ProductModel)lstFeaturedProducts.DataSource.Items[sourcePosition];
            // The selection is reset only after the push has been awaited.
            await Navigation.PushAsync(new ProductView(item));
            this.lstFeaturedProducts.SelectedItem = -1;
        }

        /// <summary>
        /// Same as the featured handler, but reading from the history list.
        /// </summary>
        private async void LstProductHistory_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var addedItems = e.AddedItems;
            var sourcePosition = lstProductHistory.DataSource.Items.IndexOf(addedItems[0]);
            var item = (ProductModel)lstProductHistory.DataSource.Items[sourcePosition];
            await Navigation.PushAsync(new ProductView(item));
            this.lstProductHistory.SelectedItem = -1;
        }

        #endregion
         

        /// <summary>
        /// Sections load one after another, each awaited: featured, categories, part types, brands,
        /// then history. A slow section delays all later ones. Each refresh is followed by
        /// ResizeList with the count it just loaded.
        /// </summary>
        public async Task OnAppearing()
        {
            var carre = itemsLoaded;
             
            itemsLoaded = true;

            // update featured products
            await featuredView.RefreshData();
            // Featured products expose their items as Products, while the other view models use
            // Items.
            await ResizeList(lstFeaturedProducts, featuredView.Products.Count);


            // update categories
            await categoriesView.RefreshData();
            await ResizeList(lstCategories, categoriesView.Items.Count);

            // update part types
            await partTypesViews.RefreshData();
            await ResizeList(lstPartTypes, partTypesViews.Items.Count);

            // update brands
            await brandsView.RefreshData();
            await ResizeList(lstBrands, brandsView.Items.Count);


            //update product view history
            if (App.LoggedUser.Account.AccountOptions != null)
            {
                if (App.LoggedUser.Account.AccountOptions.HistoryViews) 
                {
                    await ProductHistoryView.RefreshData();
                    if (ProductHistoryView.Items.Count > 0)
                    {
                        pnlProductViewHistory.IsVisible = true;
                    }
                    else
                    {
                        pnlProductViewHistory.IsVisible = false;
                    }
                    
                };
            }
        }

        /// <summary>
        /// Receives a list control and the number of items its view model just loaded.
        /// </summary>
        async Task ResizeList(SfListView ListName, int itemCount)
        {
            var columns = 5;
        }

    }
}
