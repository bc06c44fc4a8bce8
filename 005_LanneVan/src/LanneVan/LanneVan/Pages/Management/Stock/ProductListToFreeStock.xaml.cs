/*
 * Lets the user search products by typed text and pick one to open the QR-code stock-adding page
 * for a warehouse filter. Both constructors set a two-column grid on the list and subscribe to the
 * "added_ProductStock" message, which pops this page when it arrives. Each appearance binds the
 * page to one search view model, and text of three or more characters refreshes it and switches
 * between the list, an empty label and a description label.
 */
using System;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using LanneVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductListToFreeStock : ContentPage
    {
        private GridLayout gridLayout;
        StockManagementProductFilterModel WarehouseData { get; set; }
        readonly Views.CustomerSearchModelView searchModelView = new Views.CustomerSearchModelView();
        public ProductListToFreeStock(StockManagementProductFilterModel WarehouseData)
        {
            InitializeComponent();
            gridLayout = new GridLayout();
            gridLayout.SpanCount = 2;
            lstItems.LayoutManager = gridLayout;

            this.WarehouseData = WarehouseData;

            // Unsubscribing first leaves this page with at most one handler for the message.
            MessagingCenter.Unsubscribe<Page>(this, "added_ProductStock");
            MessagingCenter.Subscribe<Page>(this, "added_ProductStock", (sender) =>
            {
                Navigation.PopAsync();
            });
        }
        public ProductListToFreeStock()
        {
            InitializeComponent();

            gridLayout = new GridLayout();
            gridLayout.SpanCount = 2;
            lstItems.LayoutManager = gridLayout;

            WarehouseData = new StockManagementProductFilterModel();
            // This path uses a fixed warehouse ID rather than one passed in by the caller.
            WarehouseData.WarehouseID = -20;

            MessagingCenter.Unsubscribe<Page>(this, "added_ProductStock");
            MessagingCenter.Subscribe<Page>(this, "added_ProductStock", (sender) =>
            {
                Navigation.PopAsync();
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();
        }

        private async Task LoadData()
        {
            BindingContext = searchModelView;
        }

        private async void lstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var item = (ProductModel)lstItems.SelectedItem;

            // The chosen product's ID and this page's warehouse filter go to the QR-code page; the
            // message handler above then pops this page.
            await App.Main.Navigation.PushAsync(new AddStockWithQRCode(item.ID, WarehouseData));

            lstItems.SelectedItem = -1;
        }

        private async void filterText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty box or a sender that is not a SearchBar hides the list and shows the
            // description.
            if (!(sender is SearchBar keyword) || string.IsNullOrEmpty(keyword.Text))
            {
                lstItems.IsVisible = false;
                lblEmpty.IsVisible = false;
                lblDescription.IsVisible = true;
            }

            // For example, "ab" stops here, while "abc" sets the search text, refreshes, and shows
            // the results or the empty label depending on ItemsCount.
            if (filterText.Text != null && filterText.Text.Length >= 3)
            {
                lstItems.IsVisible = true;
                // The list shows as busy only while the refresh is awaited.
                lstItems.IsBusy = true;

                searchModelView.SearchText = filterText.Text;
                await searchModelView.RefreshData();
                lstItems.IsBusy = false;

                if (searchModelView.ItemsCount > 0)
                {
                    lstItems.IsVisible = true;
                    lblEmpty.IsVisible = false;
                    lblDescription.IsVisible = false;
                }
                else
                {
                    lstItems.IsVisible = false;
                    lblEmpty.IsVisible = true;
                    lblDescription.IsVisible = false;
                }
            }
        }

        private void btnSearch_Clicked(object sender, EventArgs e)
        {

        }
    }
}
