/*
 * Lets the user choose a store and confirm paying for an order there. The constructor takes the
 * amount from the given order. The first time the page appears, the store list behind the page's
 * bindings is loaded. Selecting a store enables the pay button. Pressing it asks for confirmation
 * and sends the order, customer and store IDs to the backend. On success it broadcasts
 * "common_myorders_update" and leaves the page.
 */
using System;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPayOnStore : ContentPage
    {
        private OrderModel orderModel;
        private StoreListModelView modelView { set; get; }
        private bool isLoaded { set; get; }
        /// <summary>
        /// Replaced by the order's TotalAmount when an order is passed in; otherwise this value is
        /// what the confirmation dialog shows.
        /// </summary>
        private decimal orderAmount = 123.00m;
        public PaymentPayOnStore()
        {
            InitializeComponent();

            modelView = new StoreListModelView(false);
            BindingContext = modelView;
        }

        public PaymentPayOnStore(OrderModel OrderModel)
        {
            orderModel = OrderModel;
            InitializeComponent();
            if ( orderModel != null)
            {
                orderAmount = (decimal)orderModel.TotalAmount;
            }
            
            modelView = new StoreListModelView(false);
            BindingContext = modelView;
        }

        #region Overrides
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // isLoaded makes the store list load only on the first appearance, so coming back to
            // the page keeps the list already loaded.
            if (isLoaded == false)
            {
                await modelView.RefreshData();
                isLoaded = true;
            }

            NavStack.Clear(this, true);
        }
        #endregion

        private async void btnPayNow_Clicked(object sender, EventArgs e)
        {
            var Confirm = await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"),
                                                            string.Format(MultiLanguage.Translate("Dialog.OrderPayStore"),
                                                                                    Statics.ConvertToUserCurrency(orderAmount)),
                                                        MultiLanguage.Translate("Button.Yes"),
                                                        MultiLanguage.Translate("Button.Cancel"));
            // Cancelling or dismissing the dialog sends no request and leaves the page as it is.
            if (Confirm == true)
            {
                var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
                var PayArgs = new Models.Request.PayOnStoreRequestArgs();
                // A user tied to a company (CompanyID above zero) pays as that company; otherwise
                // the account's own ID becomes the customer.
                if (App.LoggedUser.CompanyID > 0 )
                {
                    PayArgs.CustomerID = App.LoggedUser.CompanyID;
                }
                else
                {
                    PayArgs.CustomerID = App.LoggedUser.AccountID;
                }
                PayArgs.OrderID = orderModel.ID;

                PayArgs.StoreID = ((StoreLocationModel)lstItems.SelectedItem).ID;
                var Res = await App.RestBridge.PayOnStore(PayArgs);

                // The loader closes before the result is checked, so it also closes when the
                // request fails; a failed result shows no message.
                await activity.Cancel();
                if (Res.Success == true)
                {
                    // Tells subscribers to that message that the orders have changed before this
                    // page is popped.
                    MessagingCenter.Send<Page>(this, "common_myorders_update");
                    await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"),
                                            MultiLanguage.Translate("Dialog.OrderCreatedSuccessfully"),
                                            MultiLanguage.Translate("Button.OK"));
                    NavStack.Clear(this, true);
                    await Navigation.PopAsync();
                }
            }
        }

        private void lstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            // Clearing the selection does not disable the button again.
            if ( lstItems.SelectedItem != null)
            {
                btnPayNow.IsEnabled = true;
            }
        }
    }
}
