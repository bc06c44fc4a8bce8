/*
 * Shows one stock item's details and its history list. When the page appears and nothing is loaded
 * yet, it fills the history list, then fetches the item again by QR code and rebinds the page. An
 * "update_stock" message from any Page copies the new QR code and clears the loaded flag, so the
 * next appearance reloads. The edit button opens the edit page with the current item.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockDetails : ContentPage
    {
        StockModel ItemData { get; set; }
        /// <summary>
        /// Stays false until a load finishes, so appearing again does not reload.
        /// </summary>
        bool IsLoaded { get; set; }
        AdminStockHistoryModelView historyView = new AdminStockHistoryModelView();

        public StockDetails(StockModel ItemData)
        {
            InitializeComponent();
            this.ItemData = ItemData;

            // Unsubscribing first keeps this instance from holding two handlers for the message.
            MessagingCenter.Unsubscribe<Page, StockModel>(this, "update_stock");
            MessagingCenter.Subscribe<Page, StockModel>(this, "update_stock", (sender, values) =>
            {
                this.ItemData.QRCode = values.QRCode;
                // Only the QR code is copied here, because the next load fetches the whole item by
                // that code.
                IsLoaded = false;
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();
        }

        private async Task LoadData()
        {
            if (!IsLoaded)
            {
                await Loader.Show(MultiLanguage.Translate("Loading"));

                historyView.StockID = ItemData.ID;
                await historyView.RefreshData(false);
                lstItems.BindingContext = historyView;

                // With no history rows, the empty label replaces the list.
                if (historyView.Items.Count > 0)
                {
                    lblEmpty.IsVisible = false;
                    lstItems.IsVisible = true;
                }
                else
                {
                    lblEmpty.IsVisible = true;
                    lstItems.IsVisible = false;
                }

                GetStockItemByQrRequestArgs args = new GetStockItemByQrRequestArgs { QRCode = ItemData.QRCode };
                RestResponseModel response = await App.RestBridge.GetStockItemByQrCode(args);

                // The loader closes before either outcome is shown.
                await Loader.Cancel();

                if (response.Success && response.ExpectedObject != null)
                {
                    ItemData = ((Newtonsoft.Json.Linq.JToken)response.ExpectedObject).ToObject<StockModel>();
                    BindingContext = ItemData;
                }
                else
                {
                    await Toast.Show("Internal Error #SD80", false);
                }

                // This is set even when the fetch fails, so there is no retry until another
                // "update_stock" message arrives.
                IsLoaded = true;
            }
        }

        private async void btnEdit_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new EditStockDetails(ItemData));
        }
    }
}
