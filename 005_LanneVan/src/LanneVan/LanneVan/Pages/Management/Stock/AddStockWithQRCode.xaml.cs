/*
 * Lets the user build a batch of stock items for one product from QR codes, typed or scanned,
 * check each code against the server, and submit the batch to a warehouse. The stockView.Items
 * collection is shared state: it is the list view's source, it is checked for duplicates, and it
 * becomes the save payload. WarehouseData starts from the constructor and is replaced by
 * "selected_warehouse" messages. A code goes through CheckQrCode, which adds an item and calls
 * refreshProductList; btnSaveStock_Clicked then posts the whole list and either clears it for
 * another batch or leaves the page.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddStockWithQRCode : ContentPage
    {
        /// <summary>
        /// Read on every load for the warehouse label, copied by name into each new item, and sent
        /// by ID when saving.
        /// </summary>
        StockManagementProductFilterModel WarehouseData { get; set; }
        private int ProductID { get; set; }
        
        private bool IsLoaded { get; set; }

        /// <summary>
        /// The pending items live only here until they are saved; nothing is stored on the server
        /// before btnSaveStock_Clicked runs.
        /// </summary>
        readonly AdminStockAddView stockView = new AdminStockAddView();

        public AddStockWithQRCode(int ProductID, StockManagementProductFilterModel WarehouseData)
        {
            InitializeComponent();
            this.ProductID = ProductID;
            this.WarehouseData = WarehouseData;
            MessagingCenter.Send(App.Main, "added_ProductStock");

            // Removing any earlier subscription for this instance first keeps a single handler
            // registered.
            MessagingCenter.Unsubscribe<Page, StockManagementProductFilterModel>(this, "selected_warehouse");
            MessagingCenter.Subscribe<Page, StockManagementProductFilterModel>(this, "selected_warehouse", (sender, values) =>
           {
               // The label picks up the new warehouse the next time LoadData runs from
               // OnAppearing.
               this.WarehouseData = values;
           });
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await LoadData();
        }

        private async Task LoadData()
        {
            // IsLoaded is only ever set to false, so this body runs on every appearance: it
            // refetches the product and redraws the warehouse label from the current
            // WarehouseData.
            if (!IsLoaded)
            {
                await Loader.Show(MultiLanguage.Translate("Loading"));

                CustomerProductDetailRequestArgs args = new CustomerProductDetailRequestArgs
                {
                    ProductID = ProductID,
                    CustomerID = App.AccountID
                };
                var response = await App.RestBridge.GetCustomerProductDetail(args);
                
                // If the call fails or returns nothing, the previous BindingContext stays and
                // loading continues.
                if(response.Success && response.ExpectedObject!=null)
                {
                    var prod = (ProductModel)response.ExpectedObject;
                    this.BindingContext = prod;
                }

                await Loader.Cancel();

                lstBarCodes.ItemsSource = stockView.Items;
                // A WarehouseID of zero or less counts as no warehouse. The save handler applies
                // the same test.
                if (WarehouseData.WarehouseID > 0)
                {
                    lblWarehouse.Value1 = MultiLanguage.Translate("Warehouse to Add");
                    lblWarehouse.Value2 = ": ";
                    lblWarehouse.Value3 = WarehouseData.Name;
                }
                else
                {
                    lblWarehouse.Value1 = MultiLanguage.Translate("Label.SelectWarehouse");
                    lblWarehouse.Value2 = "";
                    lblWarehouse.Value3 = "";
                }

                IsLoaded = false;
            }
        }

        private async void TxtQrCode_Completed(object sender, EventArgs e)
        {
            string qrCode = "";
            // Empty input is ignored. The field is cleared only after the check finishes, so it is
            // ready for the next code.
            if (!string.IsNullOrEmpty(txtQrCode.Text))
            {
                qrCode = txtQrCode.Text;
                await CheckQrCode(qrCode);
                txtQrCode.Text = "";
            }
        }

        private async void btnQRCode_Clicked(object sender, EventArgs e)
        {
            var qrcodeScannerView = await QRScanner.Scan(Navigation, "Qr Scan");
            //...gelen Qr Scanner verisini işleyen fonksiyona gönderelim.
            txtQrCode.Text = qrcodeScannerView;
            // When the scan returns null, the field is set to null and no check runs.
            if (qrcodeScannerView!=null)
            {
                // Sends scanned codes through the same path as typed ones.
                TxtQrCode_Completed(new object(), new EventArgs());
            }
        }

        private async Task CheckQrCode(string QRCode)
        {
            // The local list is checked first with an exact string match, so a repeated code never
            // reaches the server.
            if(stockView.Items.Where(x => x.QRCode == QRCode).Count() > 0)
            {
                await Toast.Show("This item has already been added!", true);
                return;
            }

            await Loader.Show("İşleniyor...");

            // 1) adım :  GET_STOCK_ITEM_BY_QR
            var checkItemRequestArgs = new GetStockItemByQrRequestArgs
            {
                QRCode = QRCode
            };
            // Step one: the code must exist as a barcode record with a positive ID.
            var barcodeRes = await App.RestBridge.CheckSystemBarcode(checkItemRequestArgs);

            await Loader.Cancel();

            // If this call fails or returns no object, the method ends without a message.
            if (barcodeRes.Success & barcodeRes.ExpectedObject != null)
            {
                var barcode = ((JToken)barcodeRes.ExpectedObject).ToObject<BarcodesModel>();
                if(barcode.ID > 0)
                {
                    // 2) adım :  SEARCH_ITEMS
                    var searchItemsArgs = new SearchItemsRequestArgs
                    {
                        QRCode = QRCode
                    };
                    var searchQRCode = await App.RestBridge.SearchQRCode(searchItemsArgs);
                    if (searchQRCode.Success)
                    {
                        // Step two: a non-null result means the code is already tied to stock, so
                        // it is rejected. A null result means the code is free.
                        var searchBarcode = ((JToken)searchQRCode.ExpectedObject)?.ToObject<SearchQRCodeModel>();
                        if (searchBarcode != null)
                        {
                            await Toast.Show("A product with this QR code has already been added to stock!", true);
                            return;
                        }
                        else
                        {
                            // The new item takes this page's ProductID and the current warehouse
                            // name. The remaining field values are fixed for every item.
                            stockView.Items.Add(new StockModel
                            {  
                                QRCode = QRCode,
                                ProductID = ProductID,
                                IsUsed = false,
                                StockTypeID = 2,
                                CreatedBy = App.LoggedUser.AccountID,
                                ItemStatusID = 1,
                                PackingStatusID = 1,
                                Warehouse= WarehouseData.Name,
                                ItemStatus="Brand New",
                                StockType = "Product"
                        });
                            refreshProductList();
                            return;
                        }
                    }
                    // Reached only when the search call itself reports failure.
                    await Toast.Show("Internal Error #ASWQRC172", false);
                    return;
                }
                // Reached when the barcode record has an ID of zero or less.
                await Toast.Show("There is no such QR Code in the system!", true);
            }
            return;
        }

        private async void btnSaveStock_Clicked(object sender, EventArgs e)
        {
            // Saving is refused until a warehouse with a positive ID is chosen.
            if (WarehouseData.WarehouseID <= 0)
            {
                await Toast.Show(MultiLanguage.Translate("Label.SelectWarehouse"), false);
                return;
            }
            await Loader.Show(MultiLanguage.Translate("Loader"));
            // The separate list keeps the submitted items for the broadcast after stockView.Items
            // may have been cleared.
            var stockItems = new List<StockModel>();
            if (stockView.Items.Count > 0)
            {
                for (int i = 0; i < stockView.Items.Count; i++)
                {
                    stockItems.Add(stockView.Items[i]);
                }
            }

            // 1) adım:  ADD_PRODUCT_TO_STOCK
            var args = new AddProductToStockRequestArgs()
            {
                StockItems = stockItems,
                ToWarehouseID = WarehouseData.WarehouseID
            };
            var formRes = await App.RestBridge.AddProductToStock(args);
            if (formRes.Success)
            {
                // Yes keeps the page open and empties the batch for more scanning. No pops the
                // page.
                var seriNo = await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"),
                    MultiLanguage.Translate("Dialog.KeepAdding"),
                    MultiLanguage.Translate("Button.Yes"),
                    MultiLanguage.Translate("Button.No"));

                if (seriNo)
                {
                    stockView.Items.Clear();
                    lblBarcodeCount.Text = "";
                }
                else
                    await Navigation.PopAsync();

                // Broadcast with the submitted items whichever answer was given.
                MessagingCenter.Send(App.Main, "added_ProductStockDetail", stockItems);
                await Loader.Cancel();
                return;
            }
            // On failure the pending items stay in the list, so the user can try saving again.
            await Toast.Show("Internal Error #ASWGRC227", false);
            await Loader.Cancel();
        }

        void refreshProductList()
        {
            var count = stockView.Items.Count;
            if(count>0)
            {
                // Sizes the list to fit every row. For example, 3 items with ItemSize 60 and top
                // and bottom spacing of 5 give 3×60 + 3×5 + 3×5 = 210.
                lstBarCodes.HeightRequest = (lstBarCodes.ItemSize * count) + (lstBarCodes.ItemSpacing.Bottom * count) + (lstBarCodes.ItemSpacing.Top * count);
                lstBarCodes.RefreshView();
                lblBarcodeCount.Text = "(" + count.ToString() + " " + MultiLanguage.Translate("Product") + ")";
                lstBarCodes.IsVisible = true;
                (lstBarCodes.LayoutManager as LinearLayout).ScrollToRowIndex(stockView.Items.Count, false);

            }
            else
            {
                lblBarcodeCount.Text = "";
            }

            // The save button is enabled only while at least one item is pending.
            if (stockView.Items.Count > 0)
            {
                btnSaveStock.IsEnabled = true;
            }
            else
            {
                btnSaveStock.IsEnabled = false;
            }
        }

        private void btnItemDelete_Click(object sender, EventArgs e)
        {
            var btn = (Tellenex.Xam.Controls.ToolButton)sender;
            var item = btn.BindingContext;
            // The row's CommandParameter holds its QR code. Single throws on zero or several
            // matches, and CheckQrCode's duplicate test keeps codes unique.
            var param = ((ImageButton)btn).CommandParameter.ToString();
            if (param != null)
            {
                var itemDelete = stockView.Items.Single(x => x.QRCode == param);
                stockView.Items.Remove(itemDelete);
                refreshProductList();
            }
        }

        private async void btnChangeWarehouse_Clicked(object sender, EventArgs e)
        {
            // The shown code receives a warehouse chosen on another page only through the
            // "selected_warehouse" subscription set up in the constructor.
            await Navigation.PushAsync(new AddWareHouseToFreeStock(ProductID, WarehouseData.WarehouseID));
        }
    }
}
