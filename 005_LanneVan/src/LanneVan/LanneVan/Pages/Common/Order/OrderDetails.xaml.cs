/*
 * Shows the details of one order and lets the customer pay, cancel, confirm delivery or rate
 * products, depending on the order's status. Each time the page appears, LoadData refreshes the
 * order and the payment types, sets which buttons and panels are visible, and binds the order and
 * its item list to the page. The click handlers then use the state it left behind: orderView,
 * paymentTypesView, itemData and orderID. A status change is sent to the server, and on success
 * the page broadcasts "common_myorders_update" so order lists can refresh.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.ContentViews;
using LanneVan.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderDetails : ContentPage
    {
        /// <summary>
        /// Holds the loaded order and its items once RefreshData has run; LoadData and the rating
        /// handler both read it.
        /// </summary>
        OrderModelView orderView;
        PaymentTypesModelView paymentTypesView;
        /// <summary>
        /// Zero makes LoadData return before showing the loader or touching the UI.
        /// </summary>
        int orderID;

        /// <summary>
        /// The parameterless constructor uses the fixed order ID below instead of one supplied by
        /// the caller.
        /// </summary>
        public OrderDetails()
        {
            orderID = 1028;

            InitializeComponent();

            orderView = new OrderModelView(false);
            paymentTypesView = new PaymentTypesModelView(false);
        }

        public OrderDetails(int OrderID)
        {
            orderID = OrderID;

            InitializeComponent();

            orderView = new OrderModelView(false);
            paymentTypesView = new PaymentTypesModelView(false);
        }

        /// <summary>
        /// Set from orderView.Order by LoadData and passed to the payment pages; it stays null
        /// until a load reaches that step.
        /// </summary>
        private OrderModel itemData { get; set; }

        /// <summary>
        /// Runs each time the page is shown, so returning from a pushed payment page reloads the
        /// order and its status.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadData();
        }

        private async Task LoadData()
        {
            if (orderID == 0)
                return;

            if (orderView == null)
                return;

            // The loader covers both refreshes, which run one after the other, and is dismissed
            // before any UI changes.
            LoadingDialogPage activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            orderView.OrderID = orderID;
            await orderView.RefreshData();
            await paymentTypesView.RefreshData();

            await activity.Cancel();

            // These three are hidden first so each load starts from a known state and the switch
            // only turns on what the current status allows.
            btnPayNow.IsVisible = false;
            btnCancelOrder.IsVisible = false;
            pnlDelivery.IsVisible = false;

            // StatusID is cast to OrderStatus; payment states allow paying and cancelling,
            // processing states allow only cancelling, and shipped or delivered states show the
            // delivery panel.
            switch ((OrderStatus)orderView.Order.StatusID)
            {
                case OrderStatus.PaymentWaiting:
                case OrderStatus.PaymentFailure:
                    btnPayNow.IsVisible = true;
                    btnCancelOrder.IsVisible = true;
                    break;
                case OrderStatus.Processing:
                case OrderStatus.RequestedCredit:
                case OrderStatus.ProductsPreparing:
                    btnCancelOrder.IsVisible = true;
                    break;
                case OrderStatus.Shipped:
                case OrderStatus.Delivered:
                    pnlDelivery.IsVisible = true;
                    break;
                case OrderStatus.Complete:
                    pnlDelivery.IsVisible = true;
                    pnlDelivery.IsVisible = false;
                    pnlRating.IsVisible = true;
                    break;
                default:
                    btnPayNow.IsVisible = false;
                    btnCancelOrder.IsVisible = false;
                    pnlDelivery.IsVisible = false;
                    break;
            }

            // Kept for btnPayNowClicked, which passes it to whichever payment page is chosen.
            itemData = orderView.Order;

            // Points the XAML bindings at the order itself, while the item list gets its own
            // ItemsSource below.
            BindingContext = orderView.Order;
            Title = MultiLanguage.Translate("Order") + " : " + orderView.Order.TransactionCode;

            lstItems.ItemsSource = orderView.Items;
            if (orderView.Items != null)
            {
                int itemsCount = orderView.Items.Count;
                // Sizes the list to fit every item. For example, ItemSize 100, 3 items and spacing
                // of 5 at top and bottom gives 300 + 15 + 15 + 20 = 350.
                lstItems.HeightRequest = (lstItems.ItemSize * itemsCount) +
                    (lstItems.ItemSpacing.Bottom * itemsCount) +
                    (lstItems.ItemSpacing.Top * itemsCount) + 20;
                lstItems.RefreshView();
            }
        }

        /// <summary>
        /// Offers only the payment types whose IsEnabled is set, using items loaded by LoadData.
        /// </summary>
        private async void btnPayNowClicked(object sender, EventArgs e)
        {
            List<ActionItem> items = new List<ActionItem>();
            foreach (PaymentTypesModel type in paymentTypesView.Items)
            {
                if (type.IsEnabled)
                    items.Add(new ActionItem
                    {
                        ID = type.ID,
                        Text = MultiLanguage.Translate(type.Name)
                    });
            }
            ActionItem result = await Tellenex.Xam.Dialogs.Action.Show(items, 0, MultiLanguage.Translate("Payment Type"), "Cancel", false);
            // A null result skips navigation entirely.
            if (result != null)
            {
                // Each payment type ID from 1 to 6 opens its own payment page for the current
                // order; any other ID does nothing.
                switch (result.ID)
                {
                    case 1:
                        await Navigation.PushAsync(new PaymentAccountBalance(itemData));
                        break;
                    case 2:
                        await Navigation.PushAsync(new PaymentCreditCard(itemData));
                        break;
                    case 3:
                        await Navigation.PushAsync(new PaymentInlWireTransfer(itemData));
                        break;
                    case 4:
                        await Navigation.PushAsync(new PaymentLocalBankTransfer(itemData));
                        break;
                    case 5:
                        await Navigation.PushAsync(new PaymentCashOnDelivery(itemData));
                        break;
                    case 6:
                        await Navigation.PushAsync(new PaymentPayOnStore(itemData));
                        break;
                }
            }
        }

        /// <summary>
        /// Asks for confirmation first; on success the panels are swapped in place without calling
        /// LoadData again.
        /// </summary>
        private async void btnConfirmDelivery_Clicked(object sender, EventArgs e)
        {
            if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"), MultiLanguage.Translate("Dialog.ConfirmDelivery"), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.Cancel")))
            {
                SetOrderStatusRequestArgs args = new SetOrderStatusRequestArgs
                {
                    OrderID = orderID,
                    StatusID = 14
                };

                LoadingDialogPage activity = await Loader.Show(MultiLanguage.Translate("Loading"));
                RestResponseModel res = await App.RestBridge.SetCustomerOrderStatus(args);
                await activity.Cancel();

                if (res.Success)
                {
                    await Toast.Show(MultiLanguage.Translate("Dialog.DeliveryConfirmed"), false);
                    // App.Main is the sender, so pages subscribed to this message refresh their
                    // order lists.
                    MessagingCenter.Send<Page>(App.Main, "common_myorders_update");
                    pnlDelivery.IsVisible = false;
                    pnlRating.IsVisible = true;
                }
                else
                {
                    // On failure the panels are left unchanged, so the customer can try again.
                    await Toast.Show("Internal Error #OD169", false);
                }
            }
        }

        /// <summary>
        /// The cancel dialog returns the chosen cancel reason in ExpectedObject; a null there means
        /// nothing was applied, and no request is sent.
        /// </summary>
        private async void btnCancelOrderClicked(object sender, EventArgs e)
        {
            DialogResult result = await ContentViewDialog.Show(
                new Common_OrderCancelCV(),
                MultiLanguage.Translate("Dialog.Title.CancelOrder"),
                MultiLanguage.Translate("Button.Cancel"),
                MultiLanguage.Translate("Button.Apply"),
                "",
                false,
                false);

            if (result.ExpectedObject != null)
            {
                // The cancel reason's ID travels with the status change as CancelID.
                OrderCancelTypesModel item = (OrderCancelTypesModel)result.ExpectedObject;

                SetOrderStatusRequestArgs args = new SetOrderStatusRequestArgs
                {
                    OrderID = orderID,
                    StatusID = 8,
                    CancelID = item.ID
                };

                LoadingDialogPage activity = await Loader.Show(MultiLanguage.Translate("Loading"));
                RestResponseModel res = await App.RestBridge.SetCustomerOrderStatus(args);
                await activity.Cancel();

                if (res.Success)
                {
                    await Toast.Show(MultiLanguage.Translate("Dialog.OrderCancelled"), false);
                    MessagingCenter.Send<Page>(App.Main, "common_myorders_update");
                    // After a successful cancel the page closes instead of reloading.
                    await Navigation.PopAsync();
                }
                else
                {
                    await Toast.Show("Internal Error #OD197", false);
                }
            }
        }

        private async void btnProductRating_Clicked(object sender, EventArgs e)
        {
            // The rating dialog gets the same item list the page shows.
            DialogResult result = await ContentViewDialog.Show(
                new ProductRatingProductListCV(orderView.Items),
                MultiLanguage.Translate("Button.ProductRating"),
                MultiLanguage.Translate("Button.Cancel"),
                MultiLanguage.Translate("Button.Save"),
                "",
                false,
                false);

            // A successful save reloads the whole order so the page reflects the new ratings.
            if (result.Success)
            {
                await LoadData();
            }
        }
    }
}
