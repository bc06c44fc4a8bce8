/*
 * Collects QR codes for one sample product and saves them as new stock items. Codes come from the
 * camera scanner page or the text box, and both paths end in CheckQrCode. CheckQrCode skips codes
 * already in the local list, asks the REST service about the code, and adds unused ones to the
 * shared barcode view model. refreshBarcodeList resizes the list to fit its items and enables Save
 * when at least one code is held. Saving turns each code into a stock record tied to the sample
 * and its shipment, sends them in one request, then asks where to go next.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class StockAddItemFromSample : ContentPage
    {
        #region Properties

        /// <summary>
        /// The sample passed to the constructor; its name, order name, IDs and shipment are read
        /// when showing the page and when saving.
        /// </summary>
        private InvestingSampleProductsModel SampleProductData { get; set; }

        /// <summary>
        /// Holds the codes collected on this page; every add, remove and save goes through its
        /// Items.
        /// </summary>
        private Views.BarcodesModelView vBarcodes = new Views.BarcodesModelView(isNew: false);

        #endregion

        public StockAddItemFromSample(InvestingSampleProductsModel itemData)
        {
            SampleProductData = itemData;
            InitializeComponent();

            // The list view shows vBarcodes.Items; changes appear once refreshBarcodeList calls
            // RefreshView.
            lstBarCodes.BindingContext = vBarcodes;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including the return from the scanner page, so Save and
            // the list height match the current items.
            refreshBarcodeList();
            lblProductName.Text = SampleProductData.ProductName;
            lblProductCode.Text = SampleProductData.OrderName;
        }

        private async void btnScan_Clicked(object s, EventArgs e)
        {
            // The scanner accepts only QR codes; TryHarder makes ZXing spend more effort on each
            // frame.
            BarcodeFormat format = BarcodeFormat.QR_CODE;
            var options = new MobileBarcodeScanningOptions()
            {
                PossibleFormats = new List<BarcodeFormat> { format },
                TryHarder = true
            };

            var scanPage = new ZXingScannerPage(options);
            await Navigation.PushAsync(scanPage);

            scanPage.OnScanResult += (result) =>
            {
                // Turns scanning off so later frames raise no further results.
                scanPage.IsScanning = false;
                string barcodeType = result.BarcodeFormat.ToString();

                // Popping the scanner and setting the text box run on the main thread; the code
                // then goes through the same path as typed entry.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.PopAsync();
                    txtQrCode.Text = result.Text;
                    txtQrCode_Completed(new object(), new EventArgs());
                });
            };
        }

        private async void txtQrCode_Completed(object sender, EventArgs e)
        {
            string QRCode = "";
            if (!string.IsNullOrEmpty(txtQrCode.Text))
            {
                QRCode = txtQrCode.Text;
                await CheckQrCode(QRCode);
            }
        }

        private async Task CheckQrCode(string QRCode)
        {
            // The duplicate check is local and an exact string match, done before any network
            // call.
            if (vBarcodes.Items.Where(x => x.Barcode == QRCode).Count() > 0)
            {
                await Toast.Show("This QR Code already added!");
                return;
            }

            var activity = await Loader.Show("Loading...");

            var args = new CheckBarcodeExistsRequestArgs { Barcode = QRCode };

            // A failed response or a null object means the code is invalid and the text box is
            // cleared. A barcode with IsUsed set is reported as already in stock. Any other
            // barcode is appended.
            RestResponseModel eResponse = await App.RestBridge.CheckIfBarcodeExists(args);
            if (eResponse.Success)
            {
                if (eResponse.ExpectedObject != null)
                {
                    BarcodesModel eModel = (BarcodesModel)eResponse.ExpectedObject;

                    if (!eModel.IsUsed)
                    {
                        vBarcodes.Items.Add(eModel);

                        refreshBarcodeList();
                    }
                    else
                    {
                        await Toast.Show("This QR Code already in stock!");
                    }
                }
                else
                {
                    await Toast.Show("Invalid QR Code!");
                    txtQrCode.Text = "";
                }
            }
            else
            {
                await Toast.Show("Invalid QR Code!");
                txtQrCode.Text = "";
            }

            await activity.Cancel();
        }

        private void refreshBarcodeList()
        {
            if (vBarcodes.Items.Count > 0)
            {
                int totalItem = vBarcodes.Items.Count;
                // Height is item size plus top and bottom spacing, per item; for example, ItemSize
                // 60, spacing 5 and 5, and 3 items give 60*3 + 5*3 + 5*3 = 210.
                lstBarCodes.HeightRequest = lstBarCodes.ItemSize * totalItem + (lstBarCodes.ItemSpacing.Bottom * totalItem) + (lstBarCodes.ItemSpacing.Top * totalItem);
                lstBarCodes.RefreshView();

                lblBarcodeCount.Text = "(" + totalItem + " Items)";

                btnSave.IsEnabled = true;
            }
            else
            {
                // With zero items only Save changes; the height and count label keep their
                // previous values.
                btnSave.IsEnabled = false;
            }
        }

        private async void btnItemDelete_Click(object sender, System.EventArgs e)
        {
            var btn = (Forms9Patch.Button)sender;
            var bindingObj = btn.BindingContext;
            // CommandParameter holds the barcode ID as text; Single throws if no item, or more
            // than one item, has that ID.
            var ii = int.Parse(btn.CommandParameter.ToString());

            var removeItem = vBarcodes.Items.Single(x => x.ID == ii);
            vBarcodes.Items.Remove(removeItem);

            refreshBarcodeList();
        }

        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            var activity = await Loader.Show("Loading...");

            // ShipmentID is nullable, and .Value throws if the sample has none.
            AddItemsToStockRequestArgs args = new AddItemsToStockRequestArgs
            {
                IsSample = true,
                InvestingSampleID = SampleProductData.SampleID,
                InvestingSampleShipmentID = SampleProductData.ShipmentID.Value,
                InvestingSampleShipmentInvestingProductID = SampleProductData.InvestingProductID,
                StockItems = new List<StockModel>()
            };

            // One record per collected code, all for ActualProductID, with no warehouse or order,
            // stamped with the logged-in user and the local time.
            foreach (BarcodesModel eBarcode in vBarcodes.Items)
            {
                StockModel eModel = new StockModel
                {
                    ProductID = SampleProductData.ActualProductID,
                    WarehouseID = null,
                    QRCode = eBarcode.Barcode,
                    SampleID = SampleProductData.SampleID,
                    SampleShipmentID = SampleProductData.ShipmentID,
                    CreatedBy = App.LoggedUser.Account.ID,
                    CreatedDate = DateTime.Now,
                    OrderID = null,
                    OrderShipmentID = null
                };

                args.StockItems.Add(eModel);
            }

            var response = await App.RestBridge.AddItemsToStock(args);
            if (response.Success)
            {
                // The sheet has no cancel button. "Add another product from same shipment" stays
                // on this page; any other result, including dismissal, pushes a new page.
                switch (await DisplayActionSheet("Items added to stock! What's next?", null, null, "Add another shipment", "Add another product from same shipment", "Back to Stock Management"))
                {
                    case "Add another product from same shipment":
                        break;

                    case "Add another shipment":
                        await Navigation.PushAsync(new StockAddItemsStep1());
                        break;

                    case "Back to Stock Management":
                        await Navigation.PushAsync(new StockManagement());
                        break;

                    default:
                        await Navigation.PushAsync(new StockManagement());
                        break;
                }
            }

            // The loader closes whether or not the save succeeded; a failed save shows no message.
            activity.Cancel();
        }
    }
}
