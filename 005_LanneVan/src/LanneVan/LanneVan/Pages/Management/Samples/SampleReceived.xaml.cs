/*
 * Shows one sample shipment's code, date and product list, and lets the user mark it as received.
 * The constructor keeps the passed shipment in ItemData, OnAppearing fills the labels and list
 * from it, and the confirm button sends its IDs and products to the REST bridge. Success shows a
 * message and opens the sample management page, while failure shows an error toast.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Internals;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using Syncfusion.ListView.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Samples {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SampleReceived : ContentPage {
        #region Public Properties
        //Page Variables

        public InvestingSampleShipmentsModel ItemData { get; set; }

        #endregion

        public SampleReceived(InvestingSampleShipmentsModel itemData) {
            ItemData = itemData;

            InitializeComponent();
        }

        protected override void OnAppearing() {
            base.OnAppearing();

            // With no shipment model, the labels and list keep their XAML defaults.
            if (ItemData != null) {
                lblShipmentCode.Text = ItemData.ShipmentCode;
                lblShipmentDate.Text = ItemData.ShipmentDate.ToLongDateString();
                lstShipmentProducts.ItemsSource = ItemData.ShipmentProducts;

                if (ItemData.ShipmentProducts != null) {
                    int count = ItemData.ShipmentProducts.Count;

                    // The height is count × (ItemSize + ItemSpacing.Top + ItemSpacing.Bottom). For
                    // example, 3 products with ItemSize 50 and spacing 5 top and 5 bottom give
                    // 3×50 + 3×5 + 3×5 = 180.
                    lstShipmentProducts.HeightRequest = lstShipmentProducts.ItemSize * count + lstShipmentProducts.ItemSpacing.Bottom * count + lstShipmentProducts.ItemSpacing.Top * count;
                    lstShipmentProducts.RefreshView();
                }
            }
        }

        #region Event Methods
        private void txtCount_Focused(object sender, FocusEventArgs e) {
            var entry = sender as ExtendedEntry;

            // Selects all existing text on focus, so typing replaces the old count instead of
            // adding to it.
            if (entry.Text.Length > 0) {
                entry.CursorPosition = 0;
                entry.SelectionLength = entry.Text.Length;
            }
        }

        private async void txtCountChanged(object sender, EventArgs e) {
        }

        public async void btnSetAsReceived_Clicked(object sender, EventArgs e) {
            // Only the Yes answer continues, and Cancel sends nothing.
            if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"), MultiLanguage.Translate("Dialog.ConfirmShipment"), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.Cancel"))) {
                LoadingDialogPage activity = await Loader.Show(MultiLanguage.Translate("Loading"));
                // The shipment's own product list and IDs from ItemData are sent as they are.
                SetShipmentReceivedRequestArgs req = new SetShipmentReceivedRequestArgs {
                                                        AdminReceivedSampleProducts = ItemData.ShipmentProducts,
                                                        SampleID = ItemData.SampleID,
                                                        ShipmentID = ItemData.ID,
                                                        WarehouseID = ItemData.WarehouseID,
                                                        SupplierID = ItemData.SupplierID
                                                    };

                RestResponseModel res = await App.RestBridge.SetSamplesShipmentReceived(req);
                // The loader is closed before the result is checked, so it goes away on both
                // success and failure.
                await activity.Cancel();   

                if (res.Success) {
                    await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.GenerateBarcodes"), MultiLanguage.Translate("Button.OK"));
                    // Pushes a new page onto the stack instead of popping this one.
                    await Navigation.PushAsync(new SampleManagement());
                }
                else
                    await Toast.Show("Internal Error #SR121", false);
            }
        }
        #endregion
    }
}
