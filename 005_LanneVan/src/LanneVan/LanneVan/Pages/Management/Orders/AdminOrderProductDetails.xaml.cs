/*
 * Shows the shipment products of one order and lets the user search and open them. Each time the
 * page appears, LoadData copies the order id into the model view, refreshes it, binds it to the
 * page and shows either the list or an empty-state label. Typing in the search bar filters the
 * list by a case-insensitive QR-code match. Tapping an item opens its stock details page.
 */
using Tellenex.Xam.Controls;
using System;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Controls;
using LanneVan.Views.Admin;
using LanneVan.Pages.Management.Stock;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Models;

namespace LanneVan.Pages.Management.Orders
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminOrderProductDetails : ContentPage
    {
        /// <summary>
        /// Set once by the constructor, then copied into the model view on every LoadData.
        /// </summary>
        int OrderID { get; set; }

        private AdminOrderShipmentProductsModelView modelView = new AdminOrderShipmentProductsModelView();

        private SearchBar searchBar;

        public AdminOrderProductDetails(int OrderID)
        {
            InitializeComponent();
            this.OrderID = OrderID;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadData();
        }

        private async Task LoadData()
        {
            modelView.OrderID = OrderID;

            await modelView.RefreshData(false);

            this.BindingContext = modelView;

            // An empty result shows lblEmpty and hides the list; any items do the reverse.
            if (modelView.Items.Count > 0)
            {
                lblEmpty.IsVisible = false;
                lstItems.IsVisible = true;
            }
            else
            {
                lblEmpty.IsVisible = true;
                lstItems.IsVisible = false;
            }
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // The sender is stored so FilterContacts can read its current text; the filter is
            // attached and re-run only once the list has a DataSource.
            searchBar = sender as SearchBar;
            if (lstItems.DataSource != null)
            {
                lstItems.DataSource.Filter = FilterContacts;
                lstItems.DataSource.RefreshFilter();
            }
        }

        private bool FilterContacts(object obj)
        {
            // A missing search bar or null text lets every item through.
            if (searchBar == null || searchBar.Text == null)
            {
                return true;
            }

            // A StockModel is kept when its lowercased QRCode contains the lowercased search text,
            // so "ab" matches "XAB12".
            if ((obj as StockModel).QRCode.ToLower().Contains(searchBar.Text.ToLower()))
            {
                return true;
            }

            return false;
        }

        private void btnFilter_Clicked(object sender, EventArgs e)
        {
            
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {

        }

        private async void lstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // The cast expects every list item to be a StockModel.
            var item = (StockModel)lstItems.SelectedItem;

            await this.Navigation.PushAsync(new StockDetails(item));

            lstItems.SelectedItem = -1;
        }
    }
}
