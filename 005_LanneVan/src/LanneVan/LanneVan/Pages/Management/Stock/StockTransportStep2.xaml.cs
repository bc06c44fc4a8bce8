/*
 * Second step of building a stock transport pack: the user scans or types QR codes, each code is
 * checked against the server, and the accepted codes are collected and then sent together with the
 * pack details from the first step. The shared state is stockView.Items. CheckQrCode adds to it
 * and the delete button removes from it. After each change, refreshProductList resizes the list,
 * updates the count label and enables or disables saving. btnSave_Clicked sends the whole list in
 * one request and, if the user chooses, clears it for another round.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockTransportStep2 : ContentPage
    {
        /// <summary>
        /// Pack details handed over by the previous step; they are sent unchanged as PackDetails,
        /// and their ToWarehouseID is used to reject items already at the destination.
        /// </summary>
        LanneVan.Models.StockTransportPackModel ItemData { get; set; }
        public StockTransportStep2(LanneVan.Models.StockTransportPackModel ItemData)
        {
			InitializeComponent ();
            this.ItemData = ItemData;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadData();
        }

        async Task LoadData()
        {
            // Binds the list to the same collection instance that the handlers change, so items
            // added or removed through stockView.Items show up without rebinding.
            lstBarCodes.ItemsSource = stockView.Items;
        }

        /// <summary>
        /// Created once per page instance, so the collected items survive leaving and returning to
        /// the page, since OnAppearing rebinds the same collection.
        /// </summary>
        private LanneVan.Views.AdminStockAddView stockView = new LanneVan.Views.AdminStockAddView();

        private async void txtQrCode_Completed(object sender, EventArgs e)
        {
            string BarcodeText = "";
            // Empty input is ignored; otherwise the text box is cleared only after the check has
            // finished, whether the code was accepted or rejected.
            if (!string.IsNullOrEmpty(txtQrCode.Text))
            {
                BarcodeText = txtQrCode.Text;
                await CheckQrCode(BarcodeText);
                txtQrCode.Text = "";
            }
        }

        private async void btnQRCode_Clicked(object sender, EventArgs e)
        {
            // The scanned code is written into the text box first because the Completed handler
            // reads the code from there; only a non-null result starts the check.
            string Code = await QRScanner.Scan(this.Navigation, "Qr Scan");
            txtQrCode.Text = Code;
            if (Code != null)
            {
                txtQrCode_Completed(new object(), new EventArgs());
            }
        }

        private async Task CheckQrCode(string QRCode)
        {
            // Duplicates are caught locally, before any loader or server call.
            if (stockView.Items.Where(x => x.QRCode == QRCode).Count() > 0)
            {
                await Toast.Show("This item has already been added!", true);
                return;
            }
            await Loader.Show("İşleniyor...");
            var qrArgs = new GetStockItemByQrRequestArgs()
            {
                QRCode = QRCode
            };
            var res = await App.RestBridge.GetStockItemByQrCode(qrArgs);
            await Loader.Cancel();
            if (res.Success)
            {
                // The result is accepted only if ExpectedObject is a JToken that converts to a
                // StockModel; anything else is reported as no product found.
                var container = (res.ExpectedObject as Newtonsoft.Json.Linq.JToken)?.ToObject<StockModel>();
                if(container != null)
                {
                    // Checks run in this order: already in a transport, then already in the
                    // destination warehouse. Only a new StockModel holding the QR code is stored,
                    // not the fetched record.
                    if (container.OnTransport)
                    {
                        await Toast.Show("This product is already in a transfer package!", true);
                        return;
                    }
                    if (container.WarehouseID == ItemData.ToWarehouseID)
                    {
                        await Toast.Show("This product is already in a this warehouse!", true);
                        return;
                    }
                    stockView.Items.Add(new StockModel() { QRCode = QRCode });
                    refreshProductList();
                }
                else
                {
                    await Toast.Show("No product found with this QR Code!", true);
                }
            }
            else
            {
                await Toast.Show("Internal Error #ASWQRC157", false);
                return;
            }
        }

        void refreshProductList()
        {
            int g = stockView.Items.Count;
            if (g > 0)
            {
                // The height grows linearly with the count, e.g. 3 items with ItemSize 50 and top
                // and bottom spacing 5 give 150 + 15 + 15 = 180.
                lstBarCodes.HeightRequest = (lstBarCodes.ItemSize * g) + (lstBarCodes.ItemSpacing.Bottom * g) + (lstBarCodes.ItemSpacing.Top * g);
                lstBarCodes.RefreshView();
                lblBarcodeCount.Text = "(" + g.ToString() + " " + MultiLanguage.Translate("Product") + ")";
                lstBarCodes.IsVisible = true;
                (lstBarCodes.LayoutManager as Syncfusion.ListView.XForms.LinearLayout).ScrollToRowIndex(stockView.Items.Count, false);
            }
            else
            {
                lblBarcodeCount.Text = "";
            }
            // Saving is possible only while at least one item is collected.
            if (stockView.Items.Count > 0)
            {
                btnSave.IsEnabled = true;
            }
            else
            {
                btnSave.IsEnabled = false;
            }
        }

        private void btnItemDelete_Clicked(object sender, EventArgs e)
        {
            var btn = (ToolButton)sender;
            var row = btn.BindingContext;
            var text = (btn.CommandParameter).ToString();
            // The button's CommandParameter is matched against QRCode; Single throws if no item or
            // more than one item matches, and CheckQrCode keeps codes unique.
            var toRemove = stockView.Items.Single(x => x.QRCode == text);
            stockView.Items.Remove(toRemove);
            refreshProductList();
        }

        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            List<StockModel> stockItems = new List<StockModel>();
            if (stockView.Items.Count > 0)
            {
                await Loader.Show(MultiLanguage.Translate("Loader"));
                // The items are copied into a new List, which becomes the request's StockItems.
                for (int i = 0; i < stockView.Items.Count; i++)
                {
                    stockItems.Add(stockView.Items[i]);
                }
                var qrArgs = new TransportOfStockRequestArgs()
                {
                    StockItems = stockItems,
                    PackDetails = ItemData
                };
                var response = await App.RestBridge.TransportOfStock(qrArgs);
                await Loader.Cancel();
                if (response.Success)
                {
                    // Yes keeps the page open and empties the collected items for another pack; No
                    // calls NavStack.ClearPrevious and then pops this page.
                    if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.KeepAddItems"), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.No")))
                    {
                        stockView.Items.Clear();
                        lblBarcodeCount.Text = "";
                    }
                    else
                    {
                        NavStack.ClearPrevious(this, Navigation);
                        await Navigation.PopAsync();
                    }
                }
                else
                {
                    await Toast.Show("Internal Error #ATWQRC204", false);
                    return;
                }
            }
            else
            {
                // With nothing collected, no request is sent and only a message is shown.
                await Toast.Show(MultiLanguage.Translate("Dialog.AddProductToPack"), true);
            }
        }
    }
}
