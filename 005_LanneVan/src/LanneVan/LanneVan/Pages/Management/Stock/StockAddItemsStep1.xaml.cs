/*
 * Lets the user pick either a sample or a product order as the first step of adding stock items,
 * then opens StockAddItemsStep2 for a sample or StockAddItemsStep3 for an order. Each of the four
 * button handlers switches between the sample and order panels, records the mode in IsSample,
 * disables Continue and loads a list through its model view with a pair of status filters.
 * Selecting a sample or order fetches its details through App.RestBridge. If the item has more
 * than one shipment, a shipment list appears and Continue waits for a shipment pick; otherwise
 * Continue is enabled at once.
 */
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockAddItemsStep1 : ContentPage
    {
        /// <summary>
        /// Holds the sample list data; SampleStatus and SampleStatus2 are set on it before each
        /// RefreshData.
        /// </summary>
        private AdminSamplesListModelView samplesModelView { get; set; }
        private AdminTenderOrdersModelView ordersModelView { get; set; }
        /// <summary>
        /// Chooses which list Continue reads: true after either sample button, false after either
        /// order button.
        /// </summary>
        private bool IsSample { get; set; }
        /// <summary>
        /// Written by whichever selection handler ran last; true means the chosen item has several
        /// shipments, so Continue also passes the selected shipment.
        /// </summary>
        private bool IsMultiple { get; set; }

        public StockAddItemsStep1()
        {
            InitializeComponent();

            // Setup samples list view
            samplesModelView = new AdminSamplesListModelView(false);
            lstSamples.BindingContext = samplesModelView;
            lstSamples.SelectionChanged += LstSamples_SelectionChanged;
            lstSampleShipments.SelectionChanged += LstSampleShipments_SelectionChanged;

            // Setup product orders list view
            ordersModelView = new AdminTenderOrdersModelView(false);
            lstOrders.BindingContext = samplesModelView;
            lstOrders.SelectionChanged += LstOrders_SelectionChanged;
        }

        /// <summary>
        /// Does nothing when the list for the current mode has no selection.
        /// </summary>
        private async void btnContinue_Clicked(object sender, EventArgs a)
        {
            if (IsSample)
            {
                if (lstSamples.SelectedItems.Count > 0)
                {
                    var item = (InvestingSamplesModel)lstSamples.SelectedItem;
                    // In the multiple case, the shipment picked in lstSampleShipments goes to the
                    // two-argument Step2 constructor; Continue is only enabled once that list's
                    // selection handler has run.
                    await Navigation.PushAsync(IsMultiple ? new StockAddItemsStep2(item, (InvestingSampleShipmentsModel)lstSampleShipments.SelectedItem) : new StockAddItemsStep2(item));
                }
            }
            else
            {
                if (lstOrders.SelectedItems.Count > 0)
                {
                    var item = (InvestingOrdersModel)lstOrders.SelectedItem;
                    // Same as the sample branch, but uses lstOrderShipments and the
                    // StockAddItemsStep3 constructors.
                    await Navigation.PushAsync(IsMultiple ? new StockAddItemsStep3(item, (InvestingOrderShipmentModel)lstOrderShipments.SelectedItem) : new StockAddItemsStep3(item));
                }
            }
        }

        // Sample order
        public async void btnSampleOrders_Clicked(object sender, EventArgs e)
        {
            // Current samples use the Received/All filter pair; Continue stays disabled until a
            // new selection enables it again.
            IsSample = true;
            btnSamplesOrder.IsSelected = true;
            if (btnProductsOrder.IsSelected) btnProductsOrder.IsSelected = false;
            pnlSampleOrders.IsVisible = true;
            pnlProductOrders.IsVisible = false;
            btnContinue.IsEnabled = false;
            await loadSamples(SampleStatus.Received, SampleStatus.All);
        }

        public async void btnLoadPreviousSamples_Clicked(object sender, EventArgs e)
        {
            IsSample = true;
            btnSamplesOrder.IsSelected = true;
            if (btnProductsOrder.IsSelected) btnProductsOrder.IsSelected = false;
            pnlSampleOrders.IsVisible = true;
            pnlProductOrders.IsVisible = false;
            btnContinue.IsEnabled = false;
            // Differs from btnSampleOrders_Clicked only in the All/EnteringStock filter pair.
            await loadSamples(SampleStatus.All, SampleStatus.EnteringStock);
        }

        // Order
        public async void btnProductsOrder_Clicked(object sender, EventArgs e)
        {
            IsSample = false;
            btnProductsOrder.IsSelected = true;
            if (btnSamplesOrder.IsSelected) btnSamplesOrder.IsSelected = false;
            pnlSampleOrders.IsVisible = false;
            // Hides the sample shipment panel, which belongs to sample mode.
            pnlSampleShipments.IsVisible = false;
            pnlProductOrders.IsVisible = true;
            btnContinue.IsEnabled = false;
            await loadProductOrders(TenderOrderStatus.ItemsReceived, TenderOrderStatus.All);
        }

        public async void btnLoadPreviousProductOrders_Clicked(object sender, EventArgs e)
        {
            IsSample = false;
            btnProductsOrder.IsSelected = true;
            if (btnSamplesOrder.IsSelected) btnSamplesOrder.IsSelected = false;
            pnlSampleOrders.IsVisible = false;
            pnlSampleShipments.IsVisible = false;
            pnlProductOrders.IsVisible = true;
            btnContinue.IsEnabled = false;
            // Differs from btnProductsOrder_Clicked only in the All/EnteringStock filter pair.
            await loadProductOrders(TenderOrderStatus.All, TenderOrderStatus.EnteringStock);
        }

        // Sample methods
        private async System.Threading.Tasks.Task loadSamples(SampleStatus Status = SampleStatus.Received, SampleStatus Status2 = SampleStatus.All)
        {
            // The loading indicator stays up through the filter change, the refresh and the list
            // resize, and is cancelled at the end.
            var activity = await Loader.Show("Loading...");
            samplesModelView.SampleStatus = Status;
            samplesModelView.SampleStatus2 = Status2;
            // Awaited so that Items holds the new results before its count is read.
            await samplesModelView.RefreshData();
            // An empty result shows lblNoSamples in place of the list.
            if (samplesModelView.Items.Count == 0)
            {
                lblNoSamples.IsVisible = true;
                lstSamples.IsVisible = false;
            }
            else
            {
                lblNoSamples.IsVisible = false;
                lstSamples.IsVisible = true;
            }
            refreshSamplesList();
            activity.Cancel();
        }

        private void refreshSamplesList()
        {
            var count = samplesModelView.Items.Count;
            // Sizes the list to fit every row, for example 4 items with ItemSize 50 and spacing
            // Top 2 and Bottom 3 give 200 + 12 + 8 = 220.
            lstSamples.HeightRequest = lstSamples.ItemSize * count +
                                       lstSamples.ItemSpacing.Bottom * count +
                                       lstSamples.ItemSpacing.Top * count;
            lstSamples.RefreshView();
        }

        private async void LstSamples_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var activity = await Loader.Show("Loading...");
            var addedItems = e.AddedItems;
            // The first added item is found by index in the list's DataSource and cast to
            // InvestingSamplesModel.
            var index = lstSamples.DataSource.Items.IndexOf(addedItems[0]);
            var singleItem = (InvestingSamplesModel)lstSamples.DataSource.Items[index];
            // If the call fails or returns no object, the list's own item is kept, so Shipments
            // comes from the summary data.
            var result = await App.RestBridge.GetSampleDetails(new GetSampleDetailRequestArgs { SampleID = singleItem.ID });
            if (result.Success && result.ExpectedObject != null)
            {
                singleItem = (InvestingSamplesModel)result.ExpectedObject;
            }
            // With zero or one shipment, no shipment choice is needed and Continue is enabled
            // straight away.
            if (singleItem.Shipments.Count > 1)
            {
                IsMultiple = true;
                btnContinue.IsEnabled = false;
                pnlSampleShipments.IsVisible = true;
                // The shipment list is resized with the same per-row formula used for the main
                // lists.
                lstSampleShipments.ItemsSource = singleItem.Shipments;
                var count = singleItem.Shipments.Count;
                lstSampleShipments.HeightRequest = lstSampleShipments.ItemSize * count +
                                                   lstSampleShipments.ItemSpacing.Bottom * count +
                                                   lstSampleShipments.ItemSpacing.Top * count;
                lstSampleShipments.RefreshView();
            }
            else
            {
                IsMultiple = false;
                btnContinue.IsEnabled = true;
            }
            activity.Cancel();
        }

        private void LstSampleShipments_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var addedItems = e.AddedItems;
            var index = lstSampleShipments.DataSource.Items.IndexOf(addedItems[0]);
            var singleItem = (InvestingSampleShipmentsModel)lstSampleShipments.DataSource.Items[index];
            // Any shipment selection enables Continue, which then reads
            // lstSampleShipments.SelectedItem.
            btnContinue.IsEnabled = true;
        }

        // Product Order methods
        private async System.Threading.Tasks.Task loadProductOrders(TenderOrderStatus Status = TenderOrderStatus.ItemsReceived, TenderOrderStatus Status2 = TenderOrderStatus.All)
        {
            var activity = await Loader.Show("Loading...");
            ordersModelView.OrderStatus = Status;
            ordersModelView.OrderStatus2 = Status2;
            await ordersModelView.RefreshData();
            // The order list gets its rows here from ordersModelView.Items after the refresh
            // completes.
            lstOrders.ItemsSource = ordersModelView.Items;
            // An empty result shows lblNoOrders in place of the list.
            if (ordersModelView.Items.Count == 0)
            {
                lblNoOrders.IsVisible = true;
                lstOrders.IsVisible = false;
            }
            else
            {
                lblNoOrders.IsVisible = false;
                lstOrders.IsVisible = true;
            }
            refreshOrderList();
            activity.Cancel();
        }

        private async void LstOrders_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var activity = await Loader.Show("Loading...");
            var addedItems = e.AddedItems;
            // The first added item is found by index in the DataSource and cast to
            // InvestingOrdersModel.
            var index = lstOrders.DataSource.Items.IndexOf(addedItems[0]);
            var singleItem = (InvestingOrdersModel)lstOrders.DataSource.Items[index];
            // Requests details with ForAdmin set to false; on failure or a null object the summary
            // item from the list is kept.
            var result = await App.RestBridge.GetTenderOrderDetails(new GetTenderOrderDetailsRequestArgs { TenderOrderID = singleItem.ID, ForAdmin = false });
            if (result.Success && result.ExpectedObject != null)
            {
                singleItem = (InvestingOrdersModel)result.ExpectedObject;
            }
            // More than one shipment shows lstOrderShipments and disables Continue until a
            // shipment is picked.
            if (singleItem.Shipments.Count > 1)
            {
                IsMultiple = true;
                btnContinue.IsEnabled = false;
                pnlOrderShipments.IsVisible = true;
                lstOrderShipments.ItemsSource = singleItem.Shipments;
                var count = singleItem.Shipments.Count;
                lstOrderShipments.HeightRequest = lstOrderShipments.ItemSize * count +
                                                   lstOrderShipments.ItemSpacing.Bottom * count +
                                                   lstOrderShipments.ItemSpacing.Top * count;
                lstOrderShipments.RefreshView();
            }
            else
            {
                IsMultiple = false;
                btnContinue.IsEnabled = true;
            }
            activity.Cancel();
        }

        private void refreshOrderList()
        {
            // Uses the same height formula as refreshSamplesList: ItemSize plus top and bottom
            // spacing, multiplied by the item count.
            var count = ordersModelView.Items.Count;
            lstOrders.HeightRequest = lstOrders.ItemSize * count +
                                        lstOrders.ItemSpacing.Bottom * count +
                                        lstOrders.ItemSpacing.Top * count;
            lstOrders.RefreshView();
        }
    }
}
