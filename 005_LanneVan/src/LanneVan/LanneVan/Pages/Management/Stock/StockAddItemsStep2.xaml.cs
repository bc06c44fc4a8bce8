/*
 * Lists the products of one shipment of a sample so the user can pick one and go on to add a stock
 * item from it. Each time the page appears, loadData fetches fresh sample details through
 * App.RestBridge under a loading dialog. It then chooses the shipment, tags its products, binds
 * them to the list and sizes the list to fit. Selecting a product enables the continue button,
 * which pushes StockAddItemFromSample with that product.
 */
using System;
using System.Linq;
using Forms9Patch;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using Syncfusion.ListView.XForms;
using ZXing.Mobile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockAddItemsStep2 : ContentPage
    {
        private InvestingSamplesModel sampleData { get; set; }
        private InvestingSampleShipmentsModel shipmentData { get; set; }

        public StockAddItemsStep2(InvestingSamplesModel sample)
        {
            sampleData = sample;
            InitializeComponent();
            this.lstSampleProducts.SelectionChanged += LstSampleProducts_SelectionChanged;
        }

        public StockAddItemsStep2(InvestingSamplesModel sample, InvestingSampleShipmentsModel shipment)
        {
            sampleData = sample;
            shipmentData = shipment;
            InitializeComponent();
            this.lstSampleProducts.SelectionChanged += LstSampleProducts_SelectionChanged;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await loadData();
        }

        private async System.Threading.Tasks.Task loadData()
        {
            LoadingDialogPage thisPage = await Loader.Show("Loading...");

            var dataDetail = await App.RestBridge.GetSampleDetails(new GetSampleDetailRequestArgs() { SampleID = sampleData.ID });
            // If the fetch fails or returns no object, the sample passed to the constructor is
            // used as it is.
            if (dataDetail.Success && dataDetail.ExpectedObject != null)
            {
                sampleData = (InvestingSamplesModel)dataDetail.ExpectedObject;
            }

            InvestingSampleShipmentsModel shipment;
            // A shipment is matched by ID only when there is more than one and one was given to
            // the constructor; otherwise the first shipment is used.
            if (sampleData.Shipments.Count > 1 && this.shipmentData != null)
            {
                shipment = sampleData.Shipments.Where(x => x.ID == this.shipmentData.ID).FirstOrDefault();
            }
            else
            {
                shipment = sampleData.Shipments[0];
            }

            // Each product records the ID of the shipment it came from.
            foreach (var productItem in shipment.ShipmentProducts) {
                productItem.ShipmentID = shipment.ID; 
            }
            this.lstSampleProducts.ItemsSource = shipment.ShipmentProducts;
            var countData = shipment.ShipmentProducts.Count;
            // Height is count × (ItemSize + bottom spacing + top spacing), so every row fits: 3
            // rows of size 50 with 5 above and below give 180.
            this.lstSampleProducts.HeightRequest = (((this.lstSampleProducts.ItemSize * countData) + (this.lstSampleProducts.ItemSpacing.Bottom * countData)) + (this.lstSampleProducts.ItemSpacing.Top * countData));

            this.lstSampleProducts.RefreshView();
            thisPage.Cancel();
        }

        private void LstSampleProducts_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Continue is enabled once any item is selected.
            if (this.lstSampleProducts.SelectedItems.Count > 0)
            {
                this.btnContinue.IsEnabled = true;
            }
        }

        private async void btnContinue_Clicked(object sender, EventArgs e)
        {
            var dataSelectedProduct = (InvestingSampleProductsModel)this.lstSampleProducts.SelectedItem;
            await this.Navigation.PushAsync(new StockAddItemFromSample(dataSelectedProduct));
        }
    }
}
