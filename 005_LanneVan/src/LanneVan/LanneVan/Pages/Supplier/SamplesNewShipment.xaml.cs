/*
 * A supplier page that shows a sample's products and creates a shipment of the chosen ones to the
 * requesting account's sample warehouse. The constructor keeps the sample and ties list selection
 * to the create button. OnAppearing fills and sizes the list, then looks up the warehouse; the
 * click handler needs that warehouse, asks for confirmation, sends the selected product IDs and,
 * on success, opens the samples page.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Forms9Patch;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Pages.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SamplesNewShipment : ContentPage
    {

        InvestingSamplesModel ItemData { get; set; }
        /// <summary>
        /// Stays null until OnAppearing finds a warehouse flagged as a sample location; the click
        /// handler stops with a toast while it is null.
        /// </summary>
        WarehouseModel WarehouseData { get; set; }
        public SamplesNewShipment(InvestingSamplesModel itemData)
        {
            ItemData = itemData;

            InitializeComponent();

            // Subscribed after InitializeComponent, because lstSampleProducts only exists once the
            // XAML has loaded.
            lstSampleProducts.SelectionChanged += LstSampleProducts_SelectionChanged;
        }

        void LstSampleProducts_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            // Keeps the create button enabled only while at least one product row is selected.
            if (lstSampleProducts.SelectedItems.Count > 0)
            {
                btnCreateShipment.IsEnabled = true;
            }
            else {
                btnCreateShipment.IsEnabled = false;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            Tellenex.Xam.Dialogs.Pages.LoadingDialogPage activity = await Tellenex.Xam.Dialogs.Loader.Show(MultiLanguage.Translate("Loading"));

            lstSampleProducts.ItemsSource = ItemData.SampleProducts;

            if (ItemData.SampleProducts != null)
            {
                int c = ItemData.SampleProducts.Count;

                // Height is the count times the item size plus top and bottom spacing, e.g. 3
                // items of size 50 with spacing 5 and 5 give 150 + 15 + 15 = 180.
                lstSampleProducts.HeightRequest = (lstSampleProducts.ItemSize * c) + (lstSampleProducts.ItemSpacing.Bottom * c) + (lstSampleProducts.ItemSpacing.Top * c);

                lstSampleProducts.RefreshView();
            }

            lblSampleCode.Text = ItemData.SampleCode;

            RestResponseModel res = await App.RestBridge.GetWarehouse(new GetWarehouseRequestArgs
            {
                AccountID = ItemData.RequestBy.Value
            });

            // The loader closes before the result is checked, so it closes on failure too; a
            // failed call leaves the address label and WarehouseData unchanged.
            await activity.Cancel();

            if (res.Success)
            {
                // Only warehouses flagged as sample locations are kept, and the first one in the
                // returned order is used.
                List<WarehouseModel> datos = ((Newtonsoft.Json.Linq.JToken)res.ExpectedObject).ToObject<List<WarehouseModel>>().Where(x => x.IsSampleLocation == true).ToList();

                if (datos.Count > 0)
                {
                    WarehouseData = datos[0];

                    lblAddress.Text = WarehouseData.Address;
                }
                else {
                    // With no sample warehouse, WarehouseData stays null, so pressing the button
                    // later shows this same message.
                    lblAddress.Text = MultiLanguage.Translate("Label.ContactAdmin");
                }
            }
        }

        async void btnCreateShipmentClicked(object Sender, EventArgs e)
        {
            if (WarehouseData == null)
            {
                await Tellenex.Xam.Dialogs.Toast.Show(MultiLanguage.Translate("Label.ContactAdmin"), false);
                return;
            }

            bool resp1 = await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"), MultiLanguage.Translate("Dialog.CreateShipment"), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.Cancel"));

            if (resp1)
            {

                Tellenex.Xam.Dialogs.Pages.LoadingDialogPage activity = await Tellenex.Xam.Dialogs.Loader.Show(MultiLanguage.Translate("Loading"));

                // Both flags are false and no shipment ID is set, so the request describes a new
                // shipment for this sample and warehouse.
                AddOrEditSampleShipmentRequestArgs newSampleShipment = new AddOrEditSampleShipmentRequestArgs
                {
                    IsDelete = false,
                    IsEdit = false,
                    SampleID = ItemData.ID,
                    WarehouseID = WarehouseData.ID,
                    ShipmentDetails = txtShipmentDetails.Text,
                };

                newSampleShipment.ShipmentProducts = new List<InvestingSampleShipmentProductsModel>();

                // Each selected row becomes one shipment product that carries only its
                // InvestingProductID.
                foreach (InvestingSampleProductsModel model in lstSampleProducts.SelectedItems)
                {
                    InvestingSampleShipmentProductsModel item = new InvestingSampleShipmentProductsModel
                    {
                        InvestingProductID = model.InvestingProductID
                    };

                    newSampleShipment.ShipmentProducts.Add(item);
                }


                RestResponseModel res = await App.RestBridge.AddOrEditSamplesShipment(newSampleShipment);

                await activity.Cancel();

                if (res.Success)
                {
                    await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.CreatedSamplePost"), MultiLanguage.Translate("Button.OK"));

                    // A new Samples page is pushed onto the stack; this page is not popped.
                    await Navigation.PushAsync(new Samples());
                }
                else {
                    await Tellenex.Xam.Dialogs.Toast.Show("Internal Error #SNS116", false);
                }
            }
        }
    }

}
