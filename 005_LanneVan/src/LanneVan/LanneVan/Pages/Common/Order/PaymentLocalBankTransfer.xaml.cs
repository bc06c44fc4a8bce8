/*
 * Lets the user pay an existing order by local bank transfer. The amount comes from the OrderModel
 * given to the constructor and is shown in a confirmation dialog when the pay button is tapped. If
 * the user confirms, the page sends a PayWithLocalWire request while a loader is shown. On success
 * it broadcasts an orders-update message, shows a success alert and pops itself.
 */
using System;
using LanneVan.Models;
using LanneVan.Models.Request;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentLocalBankTransfer : ContentPage
    {
        private OrderModel orderModel;
        /// <summary>
        /// The confirmation shows this default amount when no order model was given; otherwise it
        /// is replaced by the order's total.
        /// </summary>
        private decimal orderAmount = 123.00M;

        public PaymentLocalBankTransfer()
        {
            InitializeComponent();
        }

        public PaymentLocalBankTransfer(OrderModel OrderModel)
        {
            orderModel = OrderModel;
            InitializeComponent();

            if(orderModel != null)
            {
                orderAmount = orderModel.TotalAmount.Value;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            NavStack.Clear(this, true);
        }

        async void btnPayNow_Clicked(object sender, EventArgs e)
        {
            if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                MultiLanguage.Translate("Dialog.Title.Confirm"),
                string.Format(MultiLanguage.Translate("Dialog.OrderPayAbout"), Statics.ConvertToUserCurrency(orderAmount))
                , MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.Cancel")))
            {
                var activity = await Tellenex.Xam.Dialogs.Loader.Show(MultiLanguage.Translate("Loading"));

                PayWithLocalWireRequestArgs Req = new PayWithLocalWireRequestArgs();

                // A positive CompanyID pays on behalf of the company; otherwise, for example with
                // CompanyID 0 and AccountID 57, the ID 57 is sent.
                if (App.LoggedUser.CompanyID > 0)
                {
                    Req.CustomerID = App.LoggedUser.CompanyID;
                }
                else
                {
                    Req.CustomerID = App.LoggedUser.AccountID;
                }
                Req.OrderID = orderModel.ID;

                RestResponseModel res = await App.RestBridge.PayWithLocalWire(Req);

                // The loader is dismissed before the result is checked, so it closes on both
                // outcomes; a failed response leaves the user on this page with no message.
                await activity.Cancel();

                 if (res.Success == true)
                {
                    // The sender is typed as Page, so subscribers registered for Page senders
                    // receive this message.
                    MessagingCenter.Send(this as Page, "common_myorders_update");
                    await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                       MultiLanguage.Translate("Dialog.Title.Success"),
                       MultiLanguage.Translate("Dialog.OrderCreatedSuccessfully"),
                       MultiLanguage.Translate("Button.OK"));
                    NavStack.Clear(this, true);
                    await this.Navigation.PopAsync();
                }
            }
        }
    }
}
