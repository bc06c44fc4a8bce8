/*
 * Collects the first step of a stock transport: a target warehouse, an estimated arrival date, a
 * QR code and a note. The warehouse comes from a "selected_warehouse" message and is stored in
 * WarehouseData, which the label and the continue check both read. On continue, the QR code is
 * checked with the server, and only an unused code leads to a StockTransportPackModel being passed
 * to StockTransportStep2.
 */
using System;
using System.Threading.Tasks;

using Tellenex.Xam.Dialogs;

using LanneVan.Models;
using LanneVan.Models.Request;

using Newtonsoft.Json.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockTransportStep1 : ContentPage
    {

        /// <summary>
        /// Starts as an empty model, so an ID of 0 means no warehouse has been chosen yet.
        /// </summary>
        WarehouseModel WarehouseData = new WarehouseModel();

        public StockTransportStep1()
        {
            InitializeComponent();

            // Setting both to now blocks arrival dates in the past.
            dtPicker.Date = DateTime.Now;
            dtPicker.MinimumDate = DateTime.Now;

            // Unsubscribing first leaves this page with at most one handler for the message.
            MessagingCenter.Unsubscribe<Page, WarehouseModel>(this, "selected_warehouse");
            MessagingCenter.Subscribe<Page, WarehouseModel>(this, "selected_warehouse", (sender, values) =>
            {
                WarehouseData = values;
            });
        }

        /// <summary>
        /// Runs on every appearance, so a warehouse received while another page was on top shows up
        /// once this page returns.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();
        }

        async Task LoadData()
        {
            if (WarehouseData.ID > 0)
            {
                lblWarehouse.Value1 = MultiLanguage.Translate("Warehouse to Transfer");
                lblWarehouse.Value2 = ": ";
                lblWarehouse.Value3 = WarehouseData.Name;
            }
            else
            {
                lblWarehouse.Value1 = MultiLanguage.Translate("Label.SelectWarehouseToTransport");
                lblWarehouse.Value2 = "";
                lblWarehouse.Value3 = "";
            }
        }

        private async void btnChangeWarehouse_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new StockTransportWarehouses());
        }

        private async void btnContinue_Clicked(object sender, EventArgs e)
        {
            // Both the form fields and a chosen warehouse are needed.
            if (PageValidator.IsValid == false || WarehouseData.ID == 0)
            {
                await Toast.Show(MultiLanguage.Translate("Form.FillRequiredField"), false);
                return;
            }

            await Loader.Show("İşleniyor...");
            var args = new GetPackageWithQRCodeRequestArgs()
            {
                QRCode = txtQrCode.Text
            };

            var res = await App.RestBridge.CheckPackageQRCode(args);
            await Loader.Cancel();
            if (res.Success == true)
            {
                // A successful reply that turns into a non-null package means the QR code is
                // already taken, while a null result means it is free.
                if (((JToken)res.ExpectedObject)?.ToObject<StockTransportPackModel>() != null)
                {
                    await Toast.Show("A package with this QR code has already been added!", true);
                    return;
                }

                // Sender and creator come from the logged-in user, and the target comes from the
                // chosen warehouse.
                var item = new StockTransportPackModel()
                {
                    ToWarehouseID = WarehouseData.ID,
                    CreatorID = App.LoggedUser.AccountID,
                    FromAccountID = App.LoggedUser.CompanyID,
                    ToAccountID = WarehouseData.AccountID,
                    EstimatedArrival = dtPicker.Date,
                    QRCode = txtQrCode.Text,
                    Note = txtNote.Text
                };


                await Navigation.PushAsync(new StockTransportStep2(item));
            }
            else
            {
                await Toast.Show("Internal Error #S1ST99", false);
            }


        }

        private async void btnQRCode_Clicked(object sender, EventArgs e)
        {
            string barcodeResult = await QRScanner.Scan(Navigation, "Qr Scan");
            txtQrCode.Text = barcodeResult;
        }
    }
}
