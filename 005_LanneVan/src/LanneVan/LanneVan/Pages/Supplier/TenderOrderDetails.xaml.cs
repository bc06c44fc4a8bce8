/*
 * Shows one tender order on a Xamarin.Forms page. Each time the page appears, it reloads the order
 * from the server, fills labels and product and shipment lists, and then fetches the linked tender
 * and offer. Those two requests run only after the order request succeeds, and they use IDs taken
 * from the refreshed order. ItemData holds the current order; the shipment and cancel buttons hand
 * it to the pages they open.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TenderOrderDetails : ContentPage
    {
        /// <summary>
        /// Starts as the model passed to the constructor and is replaced by the server copy after
        /// each successful load, so the button handlers always get the latest one.
        /// </summary>
        InvestingOrdersModel ItemData { get; set; }
        public TenderOrderDetails(InvestingOrdersModel itemData)
        {
            ItemData = itemData;
            InitializeComponent();
            // Falls back to an empty title when the order has no code.
            Title = ItemData.Code ?? "";
        }

        /// <summary>
        /// OnAppearing also fires when returning from a page pushed by the buttons below, so the
        /// order is reloaded after a shipment or cancel request is made.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await loadData();
        }

        async System.Threading.Tasks.Task loadData()
        {
            // The loader stays up through all three requests and is dismissed near the end of the
            // method, whether or not they succeed.
            var activity = await Loader.Show("Loading...");
            var _Response = await App.RestBridge.GetTenderOrderDetails(new GetTenderOrderDetailsRequestArgs()
            {
                TenderOrderID = ItemData.ID,
                ForAdmin = true
            });
            if (_Response.Success)
            {
                var result = (InvestingOrdersModel)_Response.ExpectedObject;
                // BindingContext feeds any XAML bindings, while the labels below are set directly
                // by name.
                BindingContext = result;
                ItemData = result;

                lblOrderCode.Text = ItemData.Code;
                lblOrderDate.Text = ItemData.CreateDate.ToShortDateString();
                lblOrderStatus.Text = ItemData.Status;
                lblOrderItems.Text = string.Format("{0:0} Pieces", ItemData.OrderTotalQty);
                lblOrderPrice.Text = string.Format("{0}", Statics.ConvertToUserCurrency(ItemData.OrderTotalAmount));
                lblOrderNote.Text = ItemData.Note;
                lblDeliveryAddress.Text = ItemData.WarehouseAddress;

                // The note panel is only ever switched on here; a later reload with an empty note
                // leaves it as it was.
                if (!string.IsNullOrEmpty(ItemData.Note))
                {
                    pnlOrderNote.IsVisible = true;
                }

                lstTenderOrderProducts.ItemsSource = ItemData.Products;

                if (ItemData.Products != null)
                {
                    int _NumberOfProductLine = ItemData.Products.Count;
                    // The height is the item count times the item size plus its top and bottom
                    // spacing. For example, 3 items of size 80 with 5 top and 5 bottom spacing
                    // give 240 + 15 + 15 = 270.
                    lstTenderOrderProducts.HeightRequest = (lstTenderOrderProducts.ItemSize * _NumberOfProductLine) +
                        (lstTenderOrderProducts.ItemSpacing.Bottom * _NumberOfProductLine) +
                        (lstTenderOrderProducts.ItemSpacing.Top * _NumberOfProductLine);

                    lstTenderOrderProducts.RefreshView();
                }

                // Once any shipment exists, cancelling the order is disabled.
                if (ItemData.Shipments.Count > 0)
                {
                    lstOrderShipments.ItemsSource = ItemData.Shipments;

                    lblNoShpimentCreated.IsVisible = false;
                    lstOrderShipments.IsVisible = true;

                    int _NumberOfLine = ItemData.Shipments.Count;

                    lstOrderShipments.HeightRequest = (lstOrderShipments.ItemSize * _NumberOfLine) +
                        (lstOrderShipments.ItemSpacing.Bottom * _NumberOfLine) +
                        (lstOrderShipments.ItemSpacing.Top * _NumberOfLine);

                    lstOrderShipments.RefreshView();

                    btnCancelOrder.IsEnabled = false;
                }
                else
                {
                    lblNoShpimentCreated.IsVisible = true;
                    lstOrderShipments.IsVisible = false;
                }

                //tender

                var _TenderResponse = await App.RestBridge.GetTenderDetails(new GetTenderDetailsRequestArgs()
                {
                    TenderID = ItemData.InvestingID,
                    ForAdmin = false
                });

                // A failed tender request only shows a toast; the offer request still runs.
                if (_TenderResponse.Success)
                {
                    var result1 = (InvestingModel)_TenderResponse.ExpectedObject;
                    lblTenderName.Text = result1.Name;
                    lblTenderCode.Text = result1.InvestingCode;
                    lblTenderDate.Text = result1.CreatedDate.Value.ToShortDateString();
                    lblTenderStatus.Text = result1.Status;

                    if (!string.IsNullOrEmpty(result1.Note))
                    {
                        lblTenderNote.Text = result1.Note;
                        pnlTenderNote.IsVisible = true;
                    }
                }
                else
                {
                    await Toast.Show("Internal Error #TOD99", false);
                }

                var _OfferResponse = await App.RestBridge.GetOfferDetails(new GetOfferDetailsRequestArgs()
                {
                    OfferID = ItemData.InvestingOfferID,
                    ForAdmin = false
                });

                // The offer date shown is the offer's modified date, not its creation date.
                if (_OfferResponse.Success)
                {
                    var result2 = (InvestingOffersModel)_OfferResponse.ExpectedObject;
                    lblOfferCode.Text = result2.OfferCode;
                    lblOfferDate.Text = result2.ModifiedDate.ToShortDateString();
                    lstOfferProducts.ItemsSource = result2.OfferProducts;
                    lstOfferProducts.RefreshView();

                    if(result2.OfferProducts != null)
                    {
                        int _NumberOfProductLine = result2.OfferProducts.Count;
                        lstOfferProducts.HeightRequest = (lstOfferProducts.ItemSize * _NumberOfProductLine) +
                            (lstOfferProducts.ItemSpacing.Bottom * _NumberOfProductLine) +
                            (lstOfferProducts.ItemSpacing.Top * _NumberOfProductLine);

                        lstOfferProducts.RefreshView();
                    }
                }
                else
                {
                    await Toast.Show("Internal Error #TOD126", false);
                }
            }
            else
            {
                await Toast.Show("Internal Error #TOD135", false);
            }
            // This line is reached on every path, so the loader never stays open after an error
            // toast.
            await activity.Cancel();

            // This check runs even when the order request failed, and it then uses the model from
            // before the load. A status ID of 7 or more disables both actions.
            if(ItemData.StatusID >= 7)
            {
                btnCancelOrder.IsEnabled = false;
                btnCreateShipment.IsEnabled = false;
            }
        }

        async void btnCreateShipment_Clicked(object sender, EventArgs e)
        {
            bool _Confirm = false;
            // Asks for confirmation only when the order already has shipments; otherwise it goes
            // straight to the new-shipment page.
            if (ItemData.Shipments.Count > 0)
            {
                _Confirm = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", "You already created a shipment for this order.\r\nAre you sure want to create new one? ", "Yes", "Cancel");
            }
            else
            {
                _Confirm = true;
            }

            if (_Confirm)
            {
                await Navigation.PushAsync(new TenderOrderNewShipment(ItemData));
            }
        }

        async void btnCancelOrder_Clicked(object sender, EventArgs e)
        {
            // Passes the current order to the cancel-request page, with no confirmation here.
            await Navigation.PushAsync(new LanneVan.Pages.Supplier.TenderOrder.TenderOrderCancelRequestForms(ItemData));
        }
    }
}
