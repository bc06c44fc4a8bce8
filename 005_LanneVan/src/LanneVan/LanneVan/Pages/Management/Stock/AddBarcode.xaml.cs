/*
 * Collects scanned QR codes into a list on a Xamarin.Forms page. Each completed entry is checked
 * through the REST bridge, and only codes that exist and are not marked used are appended, after
 * which the list height is recalculated to fit them.
 */
using System;
using LanneVan.Helpers;
using LanneVan.Models.Request;
using LanneVan.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;


namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddBarcode : ContentPage
    {
        #region ModelView Variables
        /// <summary>
        /// One instance lives as long as the page, so added items remain when the page appears
        /// again.
        /// </summary>
        BarcodesModelView vBarcodes = new BarcodesModelView(false);
        #endregion
        public AddBarcode()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            this.BindingContext = vBarcodes;
            refreshBarcodeList();
        }

        private async void txtQrCode_Completed(object sender, EventArgs e)
        {
            string QRCode = "";
            // Null or empty text sends no request.
            if (!string.IsNullOrEmpty(txtQrCode.Text))
            {
                QRCode = txtQrCode.Text;

                await CheckQrCode(QRCode);

                
            }
        }

        private async System.Threading.Tasks.Task CheckQrCode(string QRCode)
        {
            var arg = new CheckBarcodeExistsRequestArgs()
            {
                Barcode = QRCode
            };

            var activity = await Loader.Show("Loading...");
            var res = await App.RestBridge.CheckIfBarcodeExists(arg);
            // The loader is dismissed before the result is inspected, so every branch below runs
            // without it.
            await activity.Cancel();

            if (res.Success)
            {
                // A successful call with no object means the code is unknown, and the entry is
                // cleared for a new scan.
                if (res.ExpectedObject != null)
                {
                    var item = (LanneVan.Models.BarcodesModel)res.ExpectedObject;
                    // Used codes are rejected and the entry text is left as it was.
                    if (!item.IsUsed)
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
                await Toast.Show("Internal Error #AB86", false);
                txtQrCode.Text = "";
            }

        }

        private void refreshBarcodeList()
        {
            int CountofItems = vBarcodes.Items.Count;
            // The height grows with the item count; for example, 3 items of size 40 with spacing 5
            // top and 5 bottom give 3×40 + 3×5 + 3×5 = 150.
            this.lstBarCodes.HeightRequest = this.lstBarCodes.ItemSize * CountofItems + this.lstBarCodes.ItemSpacing.Bottom * CountofItems + this.lstBarCodes.ItemSpacing.Top * CountofItems;
            this.lstBarCodes.RefreshView();
        }
    }
}
