/*
 * Lets a user collect QR codes, typed or scanned, for one product of an investing order shipment,
 * then submit them as new stock items. Each code goes through CheckQrCode. It rejects codes
 * already in the local list, asks the REST bridge whether the code exists and is unused, and adds
 * accepted ones to the vBarcodes collection shared with the list view. refreshBarcodeList resizes
 * the list and updates the Save button whenever that collection changes. btnSave_Clicked turns
 * each collected code into a StockModel tied to the order data given to the constructor, sends
 * them in one request and offers where to go next.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockAddItemFromProduct : ContentPage
    {
        /// <summary>
        /// The order product passed in by the caller; its IDs and names feed the header labels and
        /// the save request.
        /// </summary>
        private InvestingOrderProductsModel OrderProductData { get; set; }

        /// <summary>
        /// Holds the accepted barcodes and is the binding context of lstBarCodes, so adding or
        /// removing items here changes what the list shows.
        /// </summary>
        private BarcodesModelView vBarcodes = new BarcodesModelView(false);
      
        public StockAddItemFromProduct(InvestingOrderProductsModel itemData)
        {
            OrderProductData = itemData;            
            InitializeComponent();
            lstBarCodes.BindingContext = vBarcodes;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance so the list height, count label and Save button match the
            // current collection, which starts empty.
            refreshBarcodeList();

            lblProductName.Text = OrderProductData.ProductName;
            lblProductCode.Text = OrderProductData.OrderName;
        }



        private async void btnScan_Clicked(object s, EventArgs e)
        {
            var format = BarcodeFormat.QR_CODE;
            // Only QR codes are accepted; TryHarder asks the decoder to spend more effort on each
            // frame.
            var options = new MobileBarcodeScanningOptions
            {
                PossibleFormats = new List<BarcodeFormat> { format },
                TryHarder = true
            };
            var scanPage = new ZXingScannerPage(options);

            await Navigation.PushAsync(scanPage);

            scanPage.OnScanResult += (result) =>
            {
                // Stops scanning at the first result so later frames do not raise the handler
                // again.
                scanPage.IsScanning = false;
                var barcode = result.BarcodeFormat.ToString();
               
                // The result is handled on the main thread, where navigation and control updates
                // take place.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.PopAsync();
                    txtQrCode.Text = result.Text;
                    // Calls the Completed handler directly so a scanned code takes the same checks
                    // as a typed one.
                    txtQrCode_Completed(new object(), new EventArgs());
                });
            };
        }

        private async void txtQrCode_Completed(object sender, EventArgs e)
        {
            var text = "";

            // Empty or null input is ignored and no request is made.
            if (!string.IsNullOrEmpty(txtQrCode.Text))
            {
                text = txtQrCode.Text;

                await CheckQrCode(text);
                
            }
        }


        private async System.Threading.Tasks.Task CheckQrCode(string QRCode)
        {

            // The local duplicate check comes first, so a code already in the list never reaches
            // the server.
            if (vBarcodes.Items.Where(x => x.Barcode == QRCode).Count() > 0)
            {
                await Toast.Show("This QR Code already added!", false);
            }
            else
            {
                //open a loading page on top
                var activity = await Loader.Show("Loading...");
                
                CheckBarcodeExistsRequestArgs check = new CheckBarcodeExistsRequestArgs();
                check.Barcode = QRCode;

                var response = await App.RestBridge.CheckIfBarcodeExists(check);

                if (response.Success == true)
                {
                    if (response.ExpectedObject != null)
                    {
                        BarcodesModel item = (BarcodesModel)response.ExpectedObject;
                        // Only codes the server reports as existing and unused are added; in this
                        // branch the text field keeps its value, while the invalid-code branches
                        // below clear it.
                        if (item.IsUsed == false)
                        {
                            vBarcodes.Items.Add(item);
                            refreshBarcodeList();
                        }
                        else
                        {
                            await Toast.Show("This QR Code already in stock!", false);
                        }

                    }
                    else
                    {
                        await Toast.Show("Invalid QR Code!", false);
                        txtQrCode.Text = "";
                    }
                }
                else
                {
                    await Toast.Show("Invalid QR Code!", false);
                    txtQrCode.Text = "";
                }

                //close the loading page on top
                await activity.Cancel();

            }
        }

        private void refreshBarcodeList()
        {
            if (vBarcodes.Items.Count > 0)
            {
                var itemsCount = vBarcodes.Items.Count;
                // Sized to fit every row, for example ItemSize 50 with top and bottom spacing of 5
                // each and 3 items gives 150 + 15 + 15 = 180.
                lstBarCodes.HeightRequest = lstBarCodes.ItemSize * itemsCount
                                            + lstBarCodes.ItemSpacing.Bottom * itemsCount + lstBarCodes.ItemSpacing.Top * itemsCount;

                lstBarCodes.RefreshView();
                lblBarcodeCount.Text = "(" + itemsCount.ToString() + " Items)";
                btnSave.IsEnabled = true;
            }
            else
            {
                // With no items there is nothing to submit, so Save is disabled.
                btnSave.IsEnabled = false;
            }
        }

        private async void btnItemDelete_Click(Object sender, EventArgs e)
        {
            var vBtn = (Forms9Patch.Button)sender;
            var item = vBtn.BindingContext;
            // CommandParameter carries the barcode ID and must parse as an int; Single throws
            // unless exactly one collected item has that ID.
            int barcodeID = int.Parse(vBtn.CommandParameter.ToString());

            var itemRemoved = vBarcodes.Items.Where(x => x.ID == barcodeID).Single();

            vBarcodes.Items.Remove(itemRemoved);

            refreshBarcodeList();
        }

        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            var activity = await Loader.Show("Loading...");

            // ShipmentID.Value needs the order product to have a shipment; without one this throws
            // before any request is sent.
            AddItemsToStockRequestArgs request = new AddItemsToStockRequestArgs()
            {                
                IsSample = false,
                InvestingOrderID = OrderProductData.InvestingOrderID,
                InvestingOrderShipmentID = OrderProductData.ShipmentID.Value,
                InvestingOrderShipmentInvestingProductID = OrderProductData.InvestingProductID,
                StockItems = new List<StockModel>()
            };

            foreach (var stockItem in vBarcodes.Items)
            {
                // Every stock item shares the same product, order and shipment and differs only in
                // its QR code; warehouse and sample fields stay null.
                StockModel item = new StockModel()
                {
                    ProductID = OrderProductData.ActualProductID,
                    WarehouseID = null,
                    QRCode = stockItem.Barcode,
                    SampleID = null,
                    SampleShipmentID = null,
                    CreatedBy = App.LoggedUser.Account.ID,
                    CreatedDate = DateTime.Now,
                    OrderID = OrderProductData.InvestingOrderID,
                    OrderShipmentID = OrderProductData.ShipmentID
                };

                request.StockItems.Add(item);
            }

            //call rest api
            var response = await App.RestBridge.AddItemsToStock(request);
            // The loader closes before the outcome is checked; when the response is not
            // successful, nothing more is shown.
            await activity.Cancel();

            if (response.Success == true)
            {
                string[] displayParams = {"Add another shipment"
                                         ,"Add another product from same shipment"
                                         ,"Back to Stock Management"};

                var message = await DisplayActionSheet("Items added to stock! What's next?", null, null, displayParams);

                // A dismissed sheet returns null, which matches none of the string patterns and
                // falls to default, opening Stock Management; the same-shipment choice leaves the
                // user on this page.
                switch (message)
                {
                    case string s when s.Equals("Add another product from same shipment"):
                        break;
                    case string s when s.Equals("Add another shipment"):
                        await Navigation.PushAsync(new StockAddItemsStep1());
                        break;
                    case string s when s.Equals("Back to Stock Management"):
                        await Navigation.PushAsync(new StockManagement());
                        break;
                    default:
                        await Navigation.PushAsync(new StockManagement());
                        break;
                }
            }
            
        }
    }
}
