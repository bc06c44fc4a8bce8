/*
 * A page where a supplier picks products from one tender order and creates a shipment for them.
 * The constructor keeps the order and hooks list selection changes. Each time the page appears, it
 * fills the labels and product list from that order. Selecting at least one product enables the
 * create button. Clicking it and confirming sends the selected product IDs and the typed details
 * as a new shipment, neither edit nor delete.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TenderOrderNewShipment : ContentPage
    {
        InvestingOrdersModel ItemData { get; set; }

        public TenderOrderNewShipment(InvestingOrdersModel itemData)
        {
            ItemData = itemData;
            InitializeComponent();
            lstOrderProducts.SelectionChanged += LstOrderProducts_SelectionChanged;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await loadData();

        }

        async Task loadData()
        {
            lblOrderCode.Text = ItemData.Code;
            lblAddress.Text = ItemData.WarehouseAddress;
            lstOrderProducts.ItemsSource = ItemData.Products;

            // When the order has no product list, the list keeps its default height.
            if (ItemData.Products != null)
            {
                var ProductCount = ItemData.Products.Count;
                // The list is sized to show every row without scrolling: each row adds its item
                // size plus top and bottom spacing. For example, 3 products with size 60 and
                // spacing 5 give 3·60 + 3·5 + 3·5 = 210.
                lstOrderProducts.HeightRequest = lstOrderProducts.ItemSize * ProductCount + lstOrderProducts.ItemSpacing.Bottom * ProductCount + lstOrderProducts.ItemSpacing.Top * ProductCount;
                lstOrderProducts.RefreshView();
            }
        }

        private void LstOrderProducts_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            if (lstOrderProducts.SelectedItems.Count > 0)
            {
                btnCreateShipment.IsEnabled = true;
            }
            else
            {
                btnCreateShipment.IsEnabled = false;
            }
        }

        async void btnCreateShipmentClicked(object Sender, EventArgs e)
        {
            if (await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", "You are about to create shipment with selected products above.\r\nAre you sure ? ", "Yes", "Cancel"))
            {
                LoadingDialogPage activity = await Loader.Show("Loading...");
                AddOrEditTenderOrderShipmentRequestArgs args = new AddOrEditTenderOrderShipmentRequestArgs()
                {
                    IsDelete = false,
                    IsEdit = false,
                    InvestingOrderID = ItemData.ID,
                    ShipmentDetails = txtShipmentDetails.Text
                };
                args.ShipmentProducts = new List<InvestingOrderShipmentProductModel>();
                // Both casts require the selection to be an ObservableCollection<object> of
                // InvestingProductModel items; anything else throws InvalidCastException.
                foreach (var item in (System.Collections.ObjectModel.ObservableCollection<object>)lstOrderProducts.SelectedItems)
                {
                    InvestingOrderShipmentProductModel Product = new InvestingOrderShipmentProductModel()
                    {
                        InvestingProductID = ((InvestingProductModel)item).InvestingProductID
                    };

                    args.ShipmentProducts.Add(Product);
                }
                var res = await App.RestBridge.AddOrEditTenderOrderShipment(args);
                // The loader closes before the result is checked, so it goes away on both success
                // and failure.
                await activity.Cancel();
                if (res.Success)
                {
                    await Tellenex.Xam.Dialogs.DisplayAlert.Show("Success", "Shipment Created!", "OK");
                    // On success a fresh orders page is pushed onto the navigation stack.
                    await Navigation.PushAsync(new TenderOrders());
                }
                else
                {
                    await Toast.Show("Internal Error #TONS102", false);
                }
            }
        }
    }
}
