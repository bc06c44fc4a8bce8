/*
 * Shows one product's detail for the current account and lists its warehouse stock rows. The
 * constructor seeds the stock filter with the product ID. On first appearance the page loads the
 * customer-specific product detail into its binding context, refreshes the stock list, and shows
 * either the list or the empty label. Tapping a row opens a warehouse filter list for that product
 * and row.
 */
using System;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Extended;
using Xamarin.Forms.Xaml;
using LanneVan.Models;
using Rg.Plugins.Popup.Services;
using LanneVan.Models.Request;
using LanneVan.Views.Admin;
using Syncfusion.ListView.XForms;

namespace LanneVan.Pages.Management.Stock
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProductStocksDetail : ContentPage
	{
        private ProductModel ItemData { get; set; }
        /// <summary>
        /// Set only at the end of a full load, so later appearances, such as coming back from a
        /// pushed page, skip reloading.
        /// </summary>
        private Boolean IsLoaded { get; set; }
        AdminStockItemsWarehouseFilterModelView stockModelView = new AdminStockItemsWarehouseFilterModelView();
        public ProductStocksDetail (ProductModel ItemData)
        {
            InitializeComponent();
            this.ItemData = ItemData;
            stockModelView.ProductID = this.ItemData.ID;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadData();
        }

        async Task LoadData()
        {
            if (!IsLoaded)
            {
                await Loader.Show(MultiLanguage.Translate("Loading"));
                var args = new CustomerProductDetailRequestArgs() { ProductID = stockModelView.ProductID, CustomerID = App.AccountID };
                var response = await App.RestBridge.GetCustomerProductDetail(args);
                // On a failed or empty response the page keeps its previous binding context, but
                // the stock list still loads.
                if (response.Success && response.ExpectedObject != null)
                {
                    var data = (ProductModel)response.ExpectedObject;
                    BindingContext = data;
                }
                await stockModelView.RefreshData();
                lstItems.BindingContext = stockModelView;
                // Visibility depends only on the stock row count, not on whether the product
                // detail call succeeded.
                if (stockModelView.Items.Count > 0)
                {
                    lblEmpty.IsVisible = false;
                    lstItems.IsVisible = true;
                }
                else
                {
                    lblEmpty.IsVisible = true;
                    lstItems.IsVisible = false;
                }
                await Loader.Cancel();
                IsLoaded = true;
            }
        }


        private async void lstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var data = (StockManagementProductFilterModel)lstItems.SelectedItem;
            await Navigation.PushAsync(new StockWarehouseFilterList(ItemData.ID, data));
            lstItems.SelectedItem = -1;
        }
    }
}
