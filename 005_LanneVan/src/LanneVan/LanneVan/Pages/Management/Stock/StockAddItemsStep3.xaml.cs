/*
 * Shows the products of one shipment of an investing order and lets the user pick one to continue
 * with. Each time the page appears, it fetches the order again and fills the product list.
 * Choosing an item enables the continue button, which opens StockAddItemFromProduct for the
 * selected product.
 */
using LanneVan.Models;
using System;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Tellenex.Xam.Dialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using Newtonsoft.Json;
using LanneVan.Models.Request;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockAddItemsStep3 : ContentPage
    {
        private InvestingOrdersModel orderData { get; set; }
        private InvestingOrderShipmentModel shipmentData { get; set; }
        public StockAddItemsStep3(InvestingOrdersModel Orderdata)
        {
            orderData = Orderdata;
            InitializeComponent();
            lstOrderProducts.SelectionChanged += LstOrderProducts_SelectionChanged;
        }

        public StockAddItemsStep3(InvestingOrdersModel Orderdata, InvestingOrderShipmentModel ShipmentData)
        {
            orderData = Orderdata;
            shipmentData = ShipmentData;
            InitializeComponent();
            lstOrderProducts.SelectionChanged += LstOrderProducts_SelectionChanged;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to this page reloads the order and list.
            await loadData();
        }


        private async Task loadData()
        {
            var l = await Loader.Show("Loading...");
            var res = await App.RestBridge.GetTenderOrderDetails(new GetTenderOrderDetailsRequestArgs()
            {
                TenderOrderID = orderData.ID,
                ForAdmin = true
            });

            // If the request fails or returns nothing, the order passed to the constructor is used
            // instead.
            if (res.Success && res.ExpectedObject != null)
            {
                orderData = (InvestingOrdersModel)res.ExpectedObject;
            }

            InvestingOrderShipmentModel shipmentItems;
            // With several shipments, the one shown is the one whose ID matches shipmentData,
            // which only the two-argument constructor sets. With a single shipment, that shipment
            // is used.
            if (orderData.Shipments.Count > 1)
                shipmentItems = orderData.Shipments.Where(x => x.ID == shipmentData.ID).FirstOrDefault();
            else
                shipmentItems = orderData.Shipments[0];

            // Each product is stamped with its shipment's ID, so the product passed on carries it.
            foreach (var Item in shipmentItems.ShipmentProducts)
            {
                Item.ShipmentID = shipmentItems.ID;
            }
            lstOrderProducts.ItemsSource = shipmentItems.ShipmentProducts;
            int itemcount = shipmentItems.ShipmentProducts.Count;
            // The height fits every row plus its top and bottom spacing. For example, 3 items of
            // size 60 with spacing 5 and 5 give 180 + 15 + 15 = 210.
            lstOrderProducts.HeightRequest = lstOrderProducts.ItemSize * itemcount 
               + lstOrderProducts.ItemSpacing.Bottom 
               * itemcount + lstOrderProducts.ItemSpacing.Top * itemcount;
            lstOrderProducts.RefreshView();
            l.Cancel();
        }

        void LstOrderProducts_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // The button is only ever enabled here, never disabled again.
            if (lstOrderProducts.SelectedItems.Count > 0)
                btnContinue.IsEnabled = true;
        }

        async void btnContinue_Clicked(object sender, EventArgs e)
        {
            var selectedProduct = (InvestingOrderProductsModel)lstOrderProducts.SelectedItem;
            await Navigation.PushAsync(new StockAddItemFromProduct(selectedProduct));
        }
    }
}
