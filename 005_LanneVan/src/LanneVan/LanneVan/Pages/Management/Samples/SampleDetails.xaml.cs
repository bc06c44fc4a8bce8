/*
 * Shows the full details of one sample. Each time the page appears, it loads fresh data from the
 * server, then fills the labels and sizes the product and shipment lists. Selecting a shipment
 * fills the shipment panel and switches to its tab. The received button then opens SampleReceived
 * for that shipment. ItemData starts as the model passed in and is replaced by the server copy
 * after a successful load.
 */
using System;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Samples
{
    public partial class SampleDetails : ContentPage
    {
        private InvestingSamplesModel ItemData { get; set; }

        public SampleDetails(InvestingSamplesModel itemData)
        {
            ItemData = itemData;
            InitializeComponent();

            lstShipments.SelectionChanged += LstShipments_SelectionChanged;
            // This uses the status of the model passed to the constructor, so later reloads in
            // LoadData do not change the button's enabled state.
            btnSetAsReceived.IsEnabled = ItemData.SampleStatusID == 2 ? true : false;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs every time the page becomes visible again, including when returning
            // from SampleReceived, so the details are reloaded each time.
            await LoadData();
        }

        private async Task LoadData()
        {
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            var sampleDetailsResult = await App.RestBridge.GetSampleDetails(new GetSampleDetailRequestArgs
            {
                SampleID = ItemData.ID
            });
            // If the call fails or returns no object, every label and list keeps its earlier
            // content, and only the loader is dismissed.
            if (sampleDetailsResult.Success && sampleDetailsResult.ExpectedObject != null)
            {
                ItemData = (InvestingSamplesModel)sampleDetailsResult.ExpectedObject;

                // Sample Products
                lstSampleProducts.ItemsSource = ItemData.SampleProducts;
                if (ItemData.SampleProducts != null)
                {
                    int c = ItemData.SampleProducts.Count;
                    // The list is sized to show every row without inner scrolling. For example,
                    // with ItemSize 50, top and bottom spacing of 2, and 3 items, the height is
                    // 50*3 + 2*3 + 2*3 = 162.
                    lstSampleProducts.HeightRequest =
                        lstSampleProducts.ItemSize * c
                        + lstSampleProducts.ItemSpacing.Bottom * c
                        + lstSampleProducts.ItemSpacing.Top * c;
                    lstSampleProducts.RefreshView();
                }

                lblRequestCode.Text = ItemData.SampleCode;
                lblOfferCode.Text = ItemData.OfferCode;
                lblRequestdate.Text = ItemData.RequestDate.ToString();
                lblRequestStatus.Text = ItemData.Status;
                lblSupplierName.Text = MultiLanguage.Translate("By") + ItemData.SupplierName;

                // Shipments
                if (ItemData.Shipments != null)
                {
                    // A null shipment list shows the "no shipments" label. An empty list still
                    // shows the panel, with a height of 0.
                    lstShipments.ItemsSource = ItemData.Shipments;
                    int counter = ItemData.Shipments.Count;
                    lstShipments.HeightRequest =
                        lstShipments.ItemSize * counter
                        + lstShipments.ItemSpacing.Bottom * counter
                        + lstShipments.ItemSpacing.Top * counter;
                    lstShipments.RefreshView();

                    pnlShipmentList.IsVisible = true;
                    lblNoShipments.IsVisible = false;
                }
                else
                {
                    pnlShipmentList.IsVisible = false;
                    lblNoShipments.IsVisible = true;
                }
            }
            await activity.Cancel();
        }

        private void LstShipments_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            lblNoShipmentSelected.IsVisible = false;
            pnlShipmentDetails.IsVisible = true;

            // The details come from the list's current SelectedItem, cast to the shipment model.
            var SelectedData = (InvestingSampleShipmentsModel)lstShipments.SelectedItem;
            lblShipmentCode.Text = SelectedData.ShipmentCode;
            lblShipmentDate.Text = SelectedData.ShipmentDate.ToLongDateString();
            lblShipmentStatus.Text = SelectedData.IsReceived ? MultiLanguage.Translate("Samples Received") : "";

            // The button stays hidden for shipments that are already received.
            btnSetAsReceived.IsVisible = SelectedData.IsReceived ? false : true;

            lblShipmentNote.Text = SelectedData.ShipmentDetails;
            if (string.IsNullOrEmpty(SelectedData.ShipmentDetails))
            {
                pnlShipmenNote.IsVisible = false;
            }
            else
            {
                pnlShipmenNote.IsVisible = true;
            }

            lstShipmentProducts.ItemsSource = SelectedData.ShipmentProducts;
            if (SelectedData.ShipmentProducts != null)
            {
                int c = SelectedData.ShipmentProducts.Count;
                lstShipmentProducts.HeightRequest =
                    lstShipmentProducts.ItemSize * c
                    + lstShipmentProducts.ItemSpacing.Bottom * c
                    + lstShipmentProducts.ItemSpacing.Top * c;
                lstShipmentProducts.RefreshView();
            }

            // Switches to the tab at index 2, the third tab, so the shipment details are in view.
            tvSampleDetals.SelectedIndex = 2;
        }

        private async void btnShipmentReceived(object sender, EventArgs e)
        {
            // The shipment passed on is whatever is selected in lstShipments when the button is
            // tapped.
            var SelectedData = (InvestingSampleShipmentsModel)lstShipments.SelectedItem;
            await Navigation.PushAsync(new SampleReceived(SelectedData));
        }
    }
}
