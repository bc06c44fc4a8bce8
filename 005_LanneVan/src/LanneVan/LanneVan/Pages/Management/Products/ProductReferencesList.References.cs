/*
 * Shows product references in one list and drives a tabbed drill-down from them. Picking a
 * reference loads its products through ProductsOfModelView into a second list and moves
 * tvReferences to index 1. Picking a product copies its fields into text boxes and moves
 * tvReferences to index 2. A search bar filters the reference list by matching its text, ignoring
 * case, against four fields.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace LanneVan.Pages.Management.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductReferencesList : ContentPage
    {

        /// <summary>
        /// Set by OnFilterTextChanged and read by FilterItems; while it is null every reference
        /// passes the filter.
        /// </summary>
        private SearchBar searchBar;
        private SortItem sortData { get; set; }
        private List<SortItem> sortList = new List<SortItem>();

        public ProductReferencesList()
        {
            InitializeComponent();
            lstItems.SelectionChanged += LstItems_SelectionChanged;
            lstItemProducts.SelectionChanged += LstItemProducts_SelectionChanged;
        }

        private async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var activity = await Loader.Show("Loading...");
            {
                // Reads the first newly added item, finds its position in the data source and
                // reads it back from there as a ProductReferenceModel.
                var index = lstItems.DataSource.Items.IndexOf(e.AddedItems[0]);
                ProductReferenceModel obj = (ProductReferenceModel)lstItems.DataSource.Items[index];
                tvReferences.SelectedIndex = 1;

                // RefreshData is awaited before Items is bound, so the list receives the loaded
                // products for this reference ID.
                ProductsOfModelView viewModel = new ProductsOfModelView(obj.ID, false);
                await viewModel.RefreshData();
                lstItemProducts.ItemsSource = viewModel.Items;

                pnlNoArticleSelected.IsVisible = false;
                lstItemProducts.IsVisible = true;
            }
            await activity.Cancel();

        }

        private async void LstItemProducts_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var activity = await Loader.Show("Loading...");
            {
                // Same lookup as for references, but the item is cast to ProductModel.
                var index = lstItemProducts.DataSource.Items.IndexOf(e.AddedItems[0]);
                ProductModel obj = (ProductModel)lstItemProducts.DataSource.Items[index];
                tvReferences.SelectedIndex = 2;

                pnlNoProductSelected.IsVisible = false;
                pnlProductDetails.IsVisible = true;
                txtProductName.Text = obj.Name;
                txtOrderName.Text = obj.OrderName;
                txtShippingName.Text = obj.ShippingName;
                txtArticleCode.Text = obj.ArticleCode;
                txtBrand.Text = obj.Brand;
                txtModel.Text = obj.Model;
                txtSubModel.Text = obj.SubModel;
                txtQuality.Text = obj.Quality;
                txtPartType.Text = obj.PartType;
                txtColor.Text = obj.Color;
            }
            await activity.Cancel();
        }

        public async void btnAddClicked(Object sender, EventArgs e)
        {
            await Navigation.PushAsync(new NewProductPage());
        }



        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;

            if (lstItems.DataSource != null)
            {
                // The filter is assigned again on every text change and RefreshFilter reapplies
                // it; nothing happens until the list has a data source.
                this.lstItems.DataSource.Filter = FilterItems;
                this.lstItems.DataSource.RefreshFilter();
            }

        }

        private bool FilterItems(object obj)
        {

            // A null search text lets every item through.
            if (searchBar == null || searchBar.Text == null)
                return true;

            var data = obj as ProductReferenceModel;
            // Both sides are lower-cased, so "ab" matches an ArticleCode of "XAB-1"; NullToString
            // makes a null field compare as "".
            if (NullToString(data.ArticleCode).ToLower().Contains(searchBar.Text.ToLower()) ||
                NullToString(data.Name).ToLower().Contains(searchBar.Text.ToLower()) ||
                NullToString(data.OrderName).ToLower().Contains(searchBar.Text.ToLower()) ||
                NullToString(data.ShippingName).ToLower().Contains(searchBar.Text.ToLower())
                )
                return true;
            else
                return false;

        }

        private string NullToString(string Value)
        {
            // Null and empty input both come back as "".
            if (string.IsNullOrEmpty(Value))
                return "";
            return Value;
        }

        void btnSort_Clicked(object sender, EventArgs e)
        {
            // DoSort receives a new plain object as sender and empty EventArgs, not the button or
            // the original event.
            DoSort(new object(), new EventArgs());
        }

    }
}
