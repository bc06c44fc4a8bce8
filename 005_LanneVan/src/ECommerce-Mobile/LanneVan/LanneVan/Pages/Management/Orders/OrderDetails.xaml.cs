/*
 * Shows one order's details for management. On each appearance it loads the order through
 * OrderModelView, binds it to the page and fills the item list. It then enables the action buttons
 * according to the order's status and the stock of its items. The shipment and tender buttons open
 * further pages with the loaded order. Cancelling and the status pop-up both send a status request
 * over App.RestBridge and, on success, rerun LoadDetails so the buttons and data follow the new
 * status. The handlers read orderView.Order, which is the value read after RefreshData in
 * LoadDetails.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Pages.PopUp;
using LanneVan.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Orders
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderDetails : ContentPage
    {
        /// <summary>
        /// Order whose details are shown; LoadDetails copies it into orderView before every
        /// refresh, and both status requests send it as the target order.
        /// </summary>
        int orderID;
        private OrderModelView orderView { get; set; }

        /// <summary>
        /// Parameterless constructor; it presets a fixed order ID instead of zero, so LoadDetails
        /// does not skip loading.
        /// </summary>
        public OrderDetails()
        {
            orderID = 21;
            InitializeComponent();
            orderView = new OrderModelView(false);
        }

        /// <summary>
        /// Passing 0 here makes LoadDetails return without loading anything.
        /// </summary>
        public OrderDetails(int OrderID)
        {
            orderID = OrderID;
            InitializeComponent();
            orderView = new OrderModelView(false);
        }

        /// <summary>
        /// Runs LoadDetails every time the page comes into view, so coming back from the shipment
        /// or tender pages reloads the order.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await LoadDetails();
        }

        private async Task LoadDetails()
        {
            // Zero means no order: no loader is shown, nothing is bound, and the buttons keep the
            // state the XAML gives them.
            if (orderID == 0)
                return;
            var load = await Loader.Show(MultiLanguage.Translate("Loading"));
            orderView.OrderID = orderID;
            await orderView.RefreshData();
            await load.Cancel();

            //check if buttons for editing order should be visible
            switch ((OrderStatus)orderView.Order.StatusID)
            {
                case OrderStatus.PaymentWaiting:
                case OrderStatus.PaymentFailure:
                    //can UpdateStatus
                    //can Cancel Order
                    //can't Create Shipment, can't Tender
                    SetOptionButtons(true, false, false, true);
                    break;
                case OrderStatus.Cancelled:
                case OrderStatus.Returned:
                case OrderStatus.Delivered:
                    //can UpdateStatus
                    //can't Cancel Order, can't Create Shipment, can't Tender
                    SetOptionButtons(true, false, false, false);
                    break;
                case OrderStatus.Shipped:
                    //can UpdateStatus
                    //can't Cancel Order, can't Create Shipment, can't Tender
                    SetOptionButtons(true, false, false, false);
                    break;
                // ALL others status
                default:
                    // Any status not listed above, such as Processing, enables every action; the
                    // stock check below can still turn the shipment button off.
                    SetOptionButtons(true, true, true, true);
                    break;
            }

            //Set Details
            this.BindingContext = orderView.Order;
            Title = "Order: " + orderView.Order.TransactionCode;

            //Set Items
            lstItems.ItemsSource = orderView.Items;

            //Check if can Create New Shippment -> if all products are In Stock
            if (orderView.Items != null)
            foreach (CartProductModel item in orderView.Items)
            {
                // This check must follow SetOptionButtons: one item out of stock disables shipment
                // even when the status allowed it, and running it before the switch would let the
                // switch re-enable the button.
                if (!item.IsInStock)
                {
                    btnCreateShipment.IsEnabled = false;
                    break;
                }
            }

            if (orderView.Items != null)
            {
                int count = orderView.Items.Count;
                // Height grows linearly with the item count: each item adds ItemSize plus its top
                // and bottom spacing, e.g. 3 items of size 80 with spacing 5 and 5 give 240 + 15 +
                // 15 = 270.
                lstItems.HeightRequest = (lstItems.ItemSize * count) + (lstItems.ItemSpacing.Bottom * count) + (lstItems.ItemSpacing.Top * count);
                lstItems.RefreshView();
            }

        }

        /// <summary>
        /// Argument order is status, shipment, tender, cancel, which is the order every call in the
        /// switch follows.
        /// </summary>
        private void SetOptionButtons(bool Status, bool Shipment, bool Tender, bool Cancel)
        {
            btnSetOrderStatus.IsEnabled = Status;
            btnCreateShipment.IsEnabled = Shipment;
            btnCreateTender.IsEnabled = Tender;
            btnCancel.IsEnabled = Cancel;
        }

        private async void btnCreateShipment_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new LanneVan.Pages.Management.Shipments.NewShipment(orderView.Order));
        }

        private async void btnCreateTender_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Tender.AddTenderStep1(orderView.Order));
        }

        private async void btnCancelOrder_Clicked(object sender, EventArgs e)
        {
            // Nothing happens unless the user confirms; the request then sets a fixed status ID on
            // this order.
            if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                MultiLanguage.Translate("Dialog.Title.Confirm"),
                MultiLanguage.Translate("Dialog.AboutCancelOrder"),
                MultiLanguage.Translate("Button.Yes"),
                MultiLanguage.Translate("Button.Cancel")))
            {
                //show loading dialog
                var dialog = await Loader.Show(MultiLanguage.Translate("Loading"));
                //send Change Order Status request
                LanneVan.Models.Request.SetOrderStatusRequestArgs args = new LanneVan.Models.Request.SetOrderStatusRequestArgs()
                {
                    OrderID = orderID,
                    StatusID = 8,
                };
                RestResponseModel response = await App.RestBridge.SetCustomerOrderStatus(args);
                // The loader is closed before the result is checked, so it is gone in both the
                // success and the failure case.
                await dialog.Cancel();

                //if Success -> reload
                if (response.Success)
                {
                    // After the toast, the reload reruns the status switch, so the cancel and
                    // other buttons follow the new status.
                    await Toast.Show(MultiLanguage.Translate("Dialog.OrderCancelled"));
                    //reload
                    await LoadDetails();
                }
                else
                {
                    // On failure the page is not reloaded and keeps its current data and buttons.
                    await Toast.Show("Internal Error #OD122");
                }
            }
        }

        private async void btnSetOrderStatus_Clicked(object sender, EventArgs e)
        {
            // The pop-up gets the list of selectable statuses together with the order's current
            // StatusID and a translated title.
            FilterPopUpPage popUp = new FilterPopUpPage(new List<FilterModel>()
            {
                new FilterModel(){ID=(int)OrderStatus.PaymentWaiting, Text=MultiLanguage.Translate("Payment Waiting")},
                new FilterModel(){ID=(int)OrderStatus.Processing, Text=MultiLanguage.Translate("Processing")},
                new FilterModel(){ID=(int)OrderStatus.PaymentFailure, Text=MultiLanguage.Translate("Payment Failure")},
                new FilterModel(){ID=(int)OrderStatus.Cancelled, Text=MultiLanguage.Translate("Cancelled")},
                new FilterModel(){ID=(int)OrderStatus.Fraud, Text=MultiLanguage.Translate("Fraud")},
                new FilterModel(){ID=(int)OrderStatus.ProductsPreparing, Text=MultiLanguage.Translate("Products Preparing")},
                new FilterModel(){ID=(int)OrderStatus.Returned, Text=MultiLanguage.Translate("Returned")},
                new FilterModel(){ID=(int)OrderStatus.Delivered, Text=MultiLanguage.Translate("Delivered")},
                new FilterModel(){ID=(int)OrderStatus.Complete, Text=MultiLanguage.Translate("Complete")},
            }, orderView.Order.StatusID, MultiLanguage.Translate("Button.SetOrderStatus"));
            // A new pop-up is built on each click and this handler is attached to it, so a
            // selection calls Filters_OnFilterChanged with the chosen FilterModel.
            popUp.OnFilterChanged += Filters_OnFilterChanged;
            //Push To Navigation
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popUp);
        }

        /// <summary>
        /// Receives the filter picked in the pop-up; its Text fills the confirmation message and
        /// its ID is sent directly as the new status ID.
        /// </summary>
        private async void Filters_OnFilterChanged(FilterModel SelectedFilter)
        {
            //if yes -> set OrderState
            if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                MultiLanguage.Translate("Dialog.Title.Confirm"),
                string.Format(MultiLanguage.Translate("Dialog.SetOrderStatus"), SelectedFilter.Text),
                MultiLanguage.Translate("Button.Yes"),
                MultiLanguage.Translate("Button.Cancel")))
            {
                //show loading dialog
                var dialog = await Loader.Show(MultiLanguage.Translate("Loading"));
                //send Change Order Status request
                LanneVan.Models.Request.SetOrderStatusRequestArgs args = new LanneVan.Models.Request.SetOrderStatusRequestArgs()
                {
                    OrderID = orderID,
                    StatusID = SelectedFilter.ID,
                };
                RestResponseModel response = await App.RestBridge.SetCustomerOrderStatus(args);
                await dialog.Cancel();

                //if Success -> reload
                if (response.Success)
                {
                    // Reloading after success recomputes which buttons are enabled for the status
                    // just set.
                    await Toast.Show(MultiLanguage.Translate("Dialog.OrderStatusChanged"));
                    //reload
                    await LoadDetails();
                }
                else
                {
                    // Failure shows a fixed error text and leaves the page as it was, without
                    // reloading.
                    await Toast.Show("Internal Error #OD176");
                }
            }
        }
    }
}
