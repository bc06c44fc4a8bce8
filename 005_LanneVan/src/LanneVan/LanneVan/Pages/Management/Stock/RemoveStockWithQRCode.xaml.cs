/*
 * Collects QR codes into a list and sends them to the server in one request to remove them from
 * stock. A code comes either from the text entry's Completed event or from the scan button, which
 * puts the scanned code into the entry and calls the same handler. CheckQrCode skips codes already
 * in the list, looks the code up on the server and adds it unless the item is already in a
 * transfer package. stockView.Items is the shared state: the list's item source, the count label,
 * the remove button's enabled state and the removal payload all come from it.
 */
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoveStockWithQRCode : ContentPage
    {
        /// <summary>
        /// Holds the batch of codes for as long as this page instance lives; every handler reads or
        /// changes stockView.Items.
        /// </summary>
        AdminStockAddView stockView = new AdminStockAddView();

        public RemoveStockWithQRCode()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing runs each time the page is shown and binds the same Items again, so a
            // batch is kept when the user navigates away and back.
            await LoadData();
        }


        async Task LoadData()
        {
            lstBarCodes.ItemsSource = stockView.Items;
        }

        async void txtQrCode_Completed(object sender, EventArgs e)
        {
            string qrCode = "";

            // Empty input does nothing; otherwise the entry is cleared after the check, whether or
            // not the code was accepted.
            if (!string.IsNullOrEmpty(txtQrCode.Text))
            {
                qrCode = txtQrCode.Text;

                await CheckQrCode(qrCode);

                txtQrCode.Text = "";
            }
        }

        async void btnQRCode_Clicked(object sender, EventArgs e)
        {

            var scannedQrCode = await QRScanner.Scan(Navigation, "Qr Scan");

            // The text is set before the call because txtQrCode_Completed reads the code from the
            // entry, not from its arguments.
            txtQrCode.Text = scannedQrCode;
            if (scannedQrCode != null)
            {
                txtQrCode_Completed(new object(), new EventArgs());
            }

        }

        async Task CheckQrCode(string QRCode)
        {

            // An exact string match against the batch stops a duplicate before any server call.
            if (stockView.Items.Where(x => x.QRCode == QRCode).Count() > 0)
            {
                await Toast.Show("This item has already been added!", true);
                return;
            }

            await Loader.Show("İşleniyor...");
            GetStockItemByQrRequestArgs arg = new GetStockItemByQrRequestArgs();
            arg.QRCode = QRCode;
            var res = await App.RestBridge.GetStockItemByQrCode(arg);
            await Loader.Cancel();

            if (res.Success)
            {
                // The null-conditional sends a missing payload to the "No product found" branch
                // instead of throwing.
                StockModel item = ((JToken)res.ExpectedObject)?.ToObject<StockModel>();

                if (item != null)
                {

                    if (item.OnTransport)
                    {

                        await Toast.Show("This product is already in a transfer package!", true);

                    }
                    else
                    {
                        // Only the scanned code and IsUsed are kept; the other fields returned by
                        // the server are dropped.
                        stockView.Items.Add(new StockModel()
                        {
                            QRCode = QRCode,
                            IsUsed = true
                        });
                    }

                    // Also runs in the in-transport case, where the list is unchanged.
                    refreshProductList();
                }
                else
                {
                    await Toast.Show("No product found with this QR Code!", true);
                }
            }
            else
            {
                await Toast.Show("Internal Error #RSWQRC106", false);
            }
        }

        void refreshProductList()
        {

            var itemCount = stockView.Items.Count;
            if (itemCount > 0)
            {
                // Each row counts its item size plus top and bottom spacing: 3 items of size 50
                // with spacing 5 above and below give 3 × 60 = 180.
                lstBarCodes.HeightRequest = lstBarCodes.ItemSize * itemCount + (lstBarCodes.ItemSpacing.Bottom * itemCount) + (lstBarCodes.ItemSpacing.Top * itemCount);
                lstBarCodes.RefreshView();

                lblBarcodeCount.Text = "(" + itemCount.ToString() + " " + MultiLanguage.Translate("Product") + ")";
                lstBarCodes.IsVisible = true;

                (lstBarCodes.LayoutManager as Syncfusion.ListView.XForms.LinearLayout).ScrollToRowIndex(stockView.Items.Count, false);
            }

            // When the list becomes empty, only the button changes; the height, label and
            // visibility keep their last values.
            if (stockView.Items.Count > 0)
            {
                btnRemoveStock.IsEnabled = true;
            }
            else
            {
                btnRemoveStock.IsEnabled = false;
            }
        }

        void btnItemDelete_Click(System.Object sender, System.EventArgs e)
        {
            Tellenex.Xam.Controls.ToolButton btnSender = (Tellenex.Xam.Controls.ToolButton)sender;
            var itemContext = btnSender.BindingContext;
            string sItem = btnSender.CommandParameter.ToString();

            // Single needs exactly one match, and the duplicate check in CheckQrCode keeps each
            // code in the list only once.
            StockModel selectedItem = stockView.Items.Single(x => x.QRCode == sItem);
            stockView.Items.Remove(selectedItem);

            refreshProductList();
        }

        async void btnRemoveStock_Clicked(object sender, EventArgs e)
        {
            await Loader.Show(MultiLanguage.Translate("Loader"));

            List<StockModel> removeStockItems = new List<StockModel>();

            if (stockView.Items.Count > 0)
            {
                for (int i = 0; i < stockView.Items.Count; i++)
                {
                    removeStockItems.Add((StockModel)stockView.Items[i]);
                }
            }

            RemoveProductToStockRequestArgs arg = new RemoveProductToStockRequestArgs()
            {
                StockItems = removeStockItems,
                CreatorID = App.LoggedUser.AccountID
            };

            var res = await App.RestBridge.RemoveProductToStock(arg);

            // The whole batch succeeds or fails as one request; on failure the list is kept so the
            // user can try again.
            if (res.Success)
            {
                var confirm = await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.KeepRemoving"), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.No"));

                // Yes clears the batch and keeps the page open for another batch; No returns to
                // the previous page.
                if (confirm)
                {
                    stockView.Items.Clear();
                }
                else
                {
                    await this.Navigation.PopAsync();
                }
            }
            else
            {
                await Toast.Show("Internal Error #RSWQRC181", false);
            }

            // The loader is closed on both paths, after the dialog or navigation has finished.
            await Loader.Cancel();
        }
    }
}
