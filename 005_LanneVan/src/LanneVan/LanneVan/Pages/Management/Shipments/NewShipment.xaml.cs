/*
 * Collects stock items for an order by QR code and submits them as one shipment. OnAppearing loads
 * the shipping companies once and preselects one. Scanned or typed codes go through
 * txtQrCode_Completed into CheckQrCode, which rejects codes already in the list, asks the server
 * for the stock item and adds it to vStocks unless it is on transport. refreshProductList then
 * resizes the list and turns the create button on or off. BtnCreateShipment_Clicked builds the
 * request from the form fields, OrderData and vStocks.Items, posts it and closes the page if it
 * succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanneVan.Models.Request;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Models;
using Tellenex.Xam.Dialogs.Pages;
using Tellenex.Xam.Dialogs;
using LanneVan.Views;
using Newtonsoft.Json.Linq;

namespace LanneVan.Pages.Management.Shipments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewShipment : ContentPage
    {
        /// <summary>
        /// Set only by the constructor that takes an order; the create handler reads its ID.
        /// </summary>
        OrderModel OrderData { get; set; }
       
        /// <summary>
        /// Its Items collection backs the bound list, the duplicate check, the count label and the
        /// request's ShipmentProducts.
        /// </summary>
        AdminProductShipmentModelView vStocks = new AdminProductShipmentModelView(false);

        /// <summary>
        /// Becomes true only after a successful fetch, so a failed load is tried again the next
        /// time the page appears.
        /// </summary>
        bool shippingCompaniesLoaded;

        public NewShipment()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Two binding contexts: the page binds to the order, while the barcode list binds to the
        /// collected stock items.
        /// </summary>
        public NewShipment(OrderModel OrderData)
        {
            InitializeComponent();
            this.OrderData = OrderData;
            BindingContext = this.OrderData;
            lstBarCodes.BindingContext = vStocks;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Set on every appearance, before the guard, so it applies even when companies are
            // already loaded.
            txtNote.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
            if (shippingCompaniesLoaded)
            {
                return;
            }
            LoadingDialogPage activity = await Loader.Show("Loading...");
            RestResponseModel resShip = await App.RestBridge.GetShippingCompanies();
            // The loader closes before the result is checked, so it closes on success and on
            // failure.
            await activity.Cancel();
            if (resShip.Success)
            {
                shippingCompaniesLoaded = true;
                List<ShipmentCompanyModel> res = (List<ShipmentCompanyModel>)resShip.ExpectedObject;
                cmbShippingCompany.DataSource = res;
                cmbShippingCompany.DisplayMemberPath = "Name";
                // With companies returned, the first one marked IsDefault is selected, otherwise
                // the first in the list; an empty list selects nothing.
                if (res.Count > 0)
                {
                    var Default = res.Where(x => x.IsDefault).FirstOrDefault();
                    if (Default != null)
                    {
                        cmbShippingCompany.SelectedItem = Default;
                    }
                    else
                    {
                        cmbShippingCompany.SelectedItem = res[0];
                    }
                }
            }
            else
            {
                await Toast.Show("Internal Error #NS71", false);
            }
        }
        private async void btnScan_Clicked(object s, EventArgs e)
        {
            var result = await QRScanner.Scan(Navigation, "Qr Scan");
            txtQrCode.Text = result;
            if (result != null)
            {
                // Sends scanned codes through the same handler as typed ones, so both get the same
                // lookup and clearing.
                txtQrCode_Completed(new object(), new EventArgs());
            }
        }

        private async void txtQrCode_Completed(object sender, EventArgs e)
        {
            string code = "";
            if (!string.IsNullOrEmpty(txtQrCode.Text))
            {
                code = txtQrCode.Text;
                await CheckQrCode(code);
                // Cleared only after the lookup finishes, leaving the box ready for the next code.
                txtQrCode.Text = "";
            }
        }


        private async void btnItemDelete_Click(object sender, EventArgs e)
        {
            Forms9Patch.Button button = (Forms9Patch.Button)sender;
            var _ = button.BindingContext;
            // The row's stock ID comes from CommandParameter and is matched against vStocks.Items
            // by ID.
            int id = int.Parse(button.CommandParameter.ToString());
            var StockItem = vStocks.Items.Single(x => x.ID == id);
            vStocks.Items.Remove(StockItem);
            refreshProductList();
        }

        async Task CheckQrCode(string QRCode)
        {
            // Codes already in the list are rejected here, before any server call.
            if (vStocks.Items.Where(x => x.QRCode == QRCode).Count() > 0)
            {
                await Toast.Show("This product already added!", false);
                return;
            }
            LoadingDialogPage activity = await Loader.Show("Loading...");
            GetStockItemByQrRequestArgs par = new GetStockItemByQrRequestArgs()
            {
                QRCode = QRCode
            };
            RestResponseModel res = await App.RestBridge.GetStockItemByQrCode(par);
            await activity.Cancel();
            if (res.Success && res.ExpectedObject!=null)
            {
                // Here ExpectedObject is a JToken converted to StockModel, unlike the typed list
                // used for companies.
                StockModel info = ((JToken)res.ExpectedObject).ToObject<StockModel>();
                if (info!=null)
                {
                    // Items flagged OnTransport are refused so one stock item is not put into two
                    // shipments.
                    if (!info.OnTransport)
                    {
                        vStocks.Items.Add(info);
                        refreshProductList();
                    }
                    else
                    {
                        await Toast.Show("This product already used in another order!", false);
                    }
                }
                else
                {
                    await Toast.Show("Product not found. Please select products in stock!", false);
                    txtQrCode.Text = "";
                }
             }
            else
            {
                await Toast.Show("Invalid QR Code!", false);
                txtQrCode.Text = "";
            }           
        }

        private void refreshProductList()
        {
            int Count = vStocks.Items.Count;
            if (Count > 0)
            {
                // Height grows with the item count, for example ItemSize 60 with top and bottom
                // spacing of 5 and 3 items gives 60*3 + 5*3 + 5*3 = 210.
                lstBarCodes.HeightRequest = (lstBarCodes.ItemSize * Count)
                    + (lstBarCodes.ItemSpacing.Bottom * Count)
                    + (lstBarCodes.ItemSpacing.Top * Count);
                lstBarCodes.RefreshView();
                lblBarcodeCount.Text = "(" + Count.ToString() + " " + MultiLanguage.Translate("Product") + ")";
                lstBarCodes.IsVisible = true;
                (lstBarCodes.LayoutManager as Syncfusion.ListView.XForms.LinearLayout).ScrollToRowIndex(vStocks.Items.Count);
            }
            else
            {
                lblBarcodeCount.Text = "";
            }
            // Creating a shipment is allowed only while at least one item is collected.
            if (vStocks.Items.Count > 0)
            {
                btnCreateShipment.IsEnabled = true;
            }
            else
            {
                btnCreateShipment.IsEnabled = false;
            }
        }

        private async void BtnCreateShipment_Clicked(object sender, EventArgs e)
        {
            // Nothing is sent unless the user picks Yes.
            bool ConfirmCreateShipmment = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", "You are about to create a shipment to customer.\r\nAre you sure ? ", "Yes", "Cancel");
            if (ConfirmCreateShipmment)
            {
                LoadingDialogPage activity = await Loader.Show("Loading...");
                // ShipmentDate comes from the device clock at submit time, and ShipmentProducts is
                // a ToList copy of the collected items.
                CreateOrderShipmentRequestArgs par = new CreateOrderShipmentRequestArgs()
                {
                    IsTrackable = IsTrackable.IsChecked.Value,
                    Note = txtNote.Text,
                    ShipmentCompanyID = ((ShipmentCompanyModel)cmbShippingCompany.SelectedItem).ID,
                    ShipmentDate = DateTime.Now, 
                    TrackingCode = txtTracing.Text,
                    OrderID = OrderData.ID,
                    ShipmentProducts = vStocks.Items.ToList(),
                    CreatedBy = App.LoggedUser.AccountID,
                };
                RestResponseModel res = await App.RestBridge.CreateOrderShipment(par);
                await activity.Cancel();
                if (res.Success)
                {
                    await Toast.Show("Shipment Created Succesfull!", false);
                    // The page closes only on success; on failure it stays open with its items, so
                    // the user can try again.
                    await Navigation.PopAsync();
                }
                else
                {
                    await Toast.Show("Internal Error #NS233", false);
                }
            }

        }

        private void IsTrackable_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            // The tracking panel follows the checkbox; IsChecked is nullable and read with Value.
            pnlShipmentTrack.IsVisible = IsTrackable.IsChecked.Value;
        }

        private void btnQRCode_Clicked(object sender, EventArgs e)
        {

        }
    }
}
