/*
 * Asks the user to confirm paying for an order by credit card, then sends the payment request
 * through the app's REST bridge. The amount shown comes from the order passed in, or a fixed
 * default when there is none. On success it sends the "common_myorders_update" message, shows a
 * confirmation and pops itself.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentCreditCard : ContentPage
    {
        /// <summary>
        /// Default amount, kept only when no order or a null order is given.
        /// </summary>
        decimal orderAmount = 123.00m;
        OrderModel orderModel;
        public PaymentCreditCard(OrderModel OrderModel)
        {
            this.orderModel = OrderModel;
            InitializeComponent();
            // TotalAmount.Value throws if TotalAmount is null, so a non-null order must carry a
            // total.
            if (this.orderModel != null)
                this.orderAmount = this.orderModel.TotalAmount.Value;
        }

        /// <summary>
        /// orderModel stays null here, so the amount stays at the default.
        /// </summary>
        public PaymentCreditCard()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            NavStack.Clear(this, true);
        }

        async void btnPayNow_Clicked(object sender, EventArgs e)
        {
            // Returns false on Cancel, in which case nothing is sent.
            if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                MultiLanguage.Translate("Dialog.Title.Confirm"),
                string.Format(
                    MultiLanguage.Translate("Dialog.OrderPayAbout"),
                    Statics.ConvertToUserCurrency(this.orderAmount)),
                MultiLanguage.Translate("Button.Yes"),
                MultiLanguage.Translate("Button.Cancel")))
            {
                var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
                var PayWithCCArgs = new PayWithCreditCardRequestArgs();
                // A positive company ID wins; for example, CompanyID 0 and AccountID 57 sends 57.
                if (App.LoggedUser.CompanyID > 0)
                    PayWithCCArgs.CustomerID = App.LoggedUser.CompanyID;
                else PayWithCCArgs.CustomerID = App.LoggedUser.AccountID;

                PayWithCCArgs.OrderID = this.orderModel.ID;
                var res = await App.RestBridge.PayWithCC(PayWithCCArgs);

                // The loader closes before the result is checked, so it also closes on failure,
                // which shows no message.
                await activity.Cancel();
                if (res.Success)
                {
                    MessagingCenter.Send<Page>(this, "common_myorders_update");
                    await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                        MultiLanguage.Translate("Dialog.Title.Success"),
                        MultiLanguage.Translate("Dialog.OrderCreatedSuccessfully"),
                        MultiLanguage.Translate("Button.OK"));
                    NavStack.Clear(this, true);
                    await Navigation.PopAsync();
                }
            }
        }
    }
}
