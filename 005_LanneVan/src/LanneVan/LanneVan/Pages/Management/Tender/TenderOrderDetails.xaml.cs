/*
 * Shows one tender order to an admin. The page starts from the order it is given, reloads the full
 * details from the REST bridge each time it appears, fills the product and shipment lists, and
 * shows the cancel or approve-cancel button according to the order's status. Choosing a shipment
 * fills a detail panel, from which that shipment can be marked as received before the page
 * reloads. Both status buttons send a new status ID and then push the order list page. ItemData is
 * shared state: loadData replaces it with the server copy, and the status handlers read its ID.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Controls;

using LanneVan.Models.Request;
using LanneVan.Models;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TenderOrderDetails : ContentPage
    {
        /// <summary>
        /// Holds the order being shown. It starts as the constructor argument and is replaced by
        /// the server copy after each successful load.
        /// </summary>
        InvestingOrdersModel ItemData { get; set; }
        public TenderOrderDetails(InvestingOrdersModel itemData)
        {
            ItemData = itemData;
            // BindingContext is set to the passed object only, so XAML bindings stay on the
            // original order after loadData replaces ItemData.
            BindingContext = ItemData;
            InitializeComponent();
            // Subscribed after InitializeComponent because lstShipments exists only once the XAML
            // has been built.
            lstShipments.SelectionChanged += LstShipments_SelectionChanged;
        }

        /// <summary>
        /// Runs on every appearance, so details are fetched again when the user returns from
        /// another page. Exceptions from loadData are not caught here.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await loadData();
        }

        async Task loadData()
        {
            var activity = await Loader.Show("Loading...");
            var res = await App.RestBridge.GetTenderOrderDetails(new GetTenderOrderDetailsRequestArgs()
            {
                TenderOrderID = ItemData.ID,

                ForAdmin = true
            });
            // The loader is closed before the result is checked, so it is dismissed on both
            // success and failure.
            await activity.Cancel();

            if (res.Success)
            {
                var m = (InvestingOrdersModel)res.ExpectedObject;
                ItemData = m;

                lstOrderProducts.ItemsSource = m.Products;
                lstOrderProducts.RefreshView();
                if (m.Products != null)
                {
                    var itemsCnt = m.Products.Count;
                    // Sizes the list to fit every row, with no inner scrolling. For example, 3
                    // products with ItemSize 80 and 5 top and 5 bottom spacing give 3*80 + 3*5 +
                    // 3*5 = 270.
                    lstOrderProducts.HeightRequest = (lstOrderProducts.ItemSize * itemsCnt) + (lstOrderProducts.ItemSpacing.Bottom * itemsCnt) + (lstOrderProducts.ItemSpacing.Top * itemsCnt);
                    lstOrderProducts.RefreshView();

                }



                lstShipments.ItemsSource = m.Shipments;
                lstShipments.RefreshView();
                if (m.Shipments != null)
                {
                    var itemsCnt = m.Shipments.Count;
                    lstShipments.HeightRequest = (lstShipments.ItemSize * itemsCnt) + (lstShipments.ItemSpacing.Bottom * itemsCnt) + (lstShipments.ItemSpacing.Top * itemsCnt);
                    lstShipments.RefreshView();

                    // An empty list and a null list both end with the no-shipment label visible
                    // and the shipment panel hidden.
                    if (m.Shipments.Count > 0)
                    {
                        lblNoShipment.IsVisible = false;
                        pnlShipments.IsVisible = true;
                    }
                    else
                    {
                        lblNoShipment.IsVisible = true;
                        pnlShipments.IsVisible = false;
                    }
                }
                else
                {
                    lblNoShipment.IsVisible = true;
                    pnlShipments.IsVisible = false;
                }

            }
            else
            { 
                // On failure ItemData keeps its earlier value, so the status switch below still
                // uses the previous order data.
                await Toast.Show("Internal Error #TOD97");
            }


            // Status 1 shows the cancel button and status 7 the approve-cancel button. Any other
            // value hides both. In cases 1 and 7 the other button keeps the visibility it already
            // had.
            switch (ItemData.StatusID)
            {
                case 1:
                    btnCanelOrder.IsVisible = true;
                    break;

                case 7:
                    btnAcceptCancel.IsVisible = true;
                    break;

                default:
                    btnCanelOrder.IsVisible = false;
                    btnAcceptCancel.IsVisible = false;
                    break;
            }
        }


        void LstShipments_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            // A deselection or any other item type leaves the tab and panel unchanged.
            if (!(lstShipments.SelectedItem is InvestingOrderShipmentModel))
                return;

            // Switches the tab view to index 2 before the shipment panel is filled and shown.
            tvTabs.SelectedIndex = 2;

            lblNoShipmentSelected.IsVisible = false;
            pnlShipment.IsVisible = true;

            InvestingOrderShipmentModel model = (InvestingOrderShipmentModel)lstShipments.SelectedItem;
            lblShipmentCode.Text = model.ShipmentCode;
            lblShipmentDate.Text = model.ShipmentDate.ToString();
            lblShipmentStatus.Text = model.Status;

            if (!string.IsNullOrEmpty(model.ShipmentDetails))
            {
                pnlShipmentDetails.IsVisible = true;
                lblShipmentDetails.Text = model.ShipmentDetails;
            }
            else
            {
                pnlShipmentDetails.IsVisible = false;
            }

            // Receiving is enabled only when the shipment's status ID is 1 or lower. For example,
            // status 2 disables the button.
            if (model.StatusID > 1)
            {
                btnSetOrderReceived.IsEnabled = false;
            }
            else
            {
                btnSetOrderReceived.IsEnabled = true;
            }
        }

        async void btnSetOrderReceived_Clicked(object sender, EventArgs e)
        {
            var resp = await Tellenex.Xam.Dialogs.DisplayAlert.Show(null, "You are going to set this shipment as received.\r\nAre you sure?", "Yes", "Cancel");
            if (resp)
            {
                var activity = await Loader.Show("Loading...");
                // Uses the current selection, which the selection handler has already shown and
                // checked for status.
                InvestingOrderShipmentModel model = (InvestingOrderShipmentModel)lstShipments.SelectedItem;
                var res = await App.RestBridge.SetTenderOrderShipmentReceived(new SetTenderOrderShipmentReceivedRequestArgs()
                {
                    OrderShipmentID = model.ID
                });
                await activity.Cancel();

                if (res.Success)
                {
                    await Toast.Show("Operation Succeed");
                    // Returns to tab 0 and reloads, so the lists and buttons reflect the updated
                    // shipment.
                    tvTabs.SelectedIndex = 0;
                    await loadData();
                }
                else
                {
                    await Toast.Show("Internal Error #TOD157");
                }
            }
        }

        async void BtnAcceptCancel_Clicked(object sender, EventArgs e)
        {
            var resp = await Tellenex.Xam.Dialogs.DisplayAlert.Show(null, "You are going to APPROVE of cancellation request of this order.\r\nAre you sure?", "Yes", "Cancel");
            if (resp)
            {
                var activity = await Loader.Show("Loading...");
                // Sends status 8 to approve the cancellation request. This button is shown only
                // for orders in status 7.
                var res = await App.RestBridge.SetInvestingOrderStatus(new SetTenderOrderStatusRequestArgs()
                {
                    TenderOrderID = ItemData.ID,

                    StatusID = 8
                });
                await activity.Cancel();

                if (res.Success)
                {
                    await Toast.Show("Operation Succeed");
                    // Pushes a new order list page on top rather than popping, so this page stays
                    // on the navigation stack.
                    await Navigation.PushAsync(new TenderOrders());
                }
                else
                {
                    await Toast.Show("Internal Error #TOD215");
                }
            }
        }

        async void BtnCanelOrder_Clicked(object sender, EventArgs e)
        {
            var resp = await Tellenex.Xam.Dialogs.DisplayAlert.Show(null, "You are going to CANCEL this order.\r\nAre you sure?", "Yes", "Cancel");
            if (resp)
            {
                var activity = await Loader.Show("Loading...");
                // Sends status 9 to cancel the order. This button is shown only for orders in
                // status 1.
                var res = await App.RestBridge.SetInvestingOrderStatus(new SetTenderOrderStatusRequestArgs()
                {
                    TenderOrderID = ItemData.ID,

                    StatusID = 9
                });
                await activity.Cancel();

                if (res.Success)
                {
                    await Toast.Show("Operation Succeed");
                    await Navigation.PushAsync(new TenderOrders());
                }
                else
                {
                    // Reports the same error code as the approve-cancel handler, so the message
                    // alone does not tell the two failures apart.
                    await Toast.Show("Internal Error #TOD215");
                }
            }
        }
    }
}
