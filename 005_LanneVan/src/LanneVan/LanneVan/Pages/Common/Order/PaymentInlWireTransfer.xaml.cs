/*
 * Xamarin.Forms page that asks the user to confirm paying an order by international wire transfer
 * and submits that payment. The constructor keeps the order and its total amount, which is shown
 * only in the confirmation text. On a confirmed tap, it builds a request from the logged-in user
 * and the order ID, then sends it through App.RestBridge. On success it broadcasts an order-list
 * update, shows a success dialog and pops the page.
 */
using LanneVan.Models.Request;
using Syncfusion.SfImageEditor.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Order
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentInlWireTransfer : ContentPage
    {
        LanneVan.Models.OrderModel orderModel = null;

        /// <summary>
        /// Stays 123.00 when no order is given; it is not sent in the request.
        /// </summary>
        decimal orderAmount = 123.00M;

        public PaymentInlWireTransfer()
        {
            InitializeComponent();
        }

        public PaymentInlWireTransfer(LanneVan.Models.OrderModel OrderModel)
        {
            orderModel = OrderModel;
            InitializeComponent();

            if (orderModel != null)
            {
                orderAmount = (Decimal)orderModel.TotalAmount;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            NavStack.Clear(this, true);
        }

        private async void btnPayNow_Clicked(object sender, EventArgs e)
        {
            bool answer = await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"),
               String.Format(MultiLanguage.Translate("Dialog.OrderPayAbout"), Statics.ConvertToUserCurrency(orderAmount)), MultiLanguage.Translate("Button.Yes"),
              MultiLanguage.Translate("Button.Cancel"));

            if (answer)
            {
                var activity = await Tellenex.Xam.Dialogs.Loader.Show(MultiLanguage.Translate("Loading"));
                var req = new PayWithIntlWireRequestArgs();
                // Company takes precedence: CompanyID 7 gives CustomerID 7, while CompanyID 0
                // falls back to AccountID.
                if (App.LoggedUser.CompanyID > 0)
                {
                    req.CustomerID = App.LoggedUser.CompanyID;
                } else
                {
                    req.CustomerID = App.LoggedUser.AccountID;
                }
                req.OrderID = orderModel.ID;
                var res = await App.RestBridge.PayWithIntlWire(req);
                // The loader is closed before the result is checked, so it closes on failure too.
                await activity.Cancel();
                // On failure nothing is shown and the page stays open.
                if (res.Success)
                {
                    MessagingCenter.Send<Page>(this, "common_myorders_update");
                    await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"),
                        MultiLanguage.Translate("Dialog.OrderCreatedSuccessfully"), MultiLanguage.Translate("Button.OK"));

                    NavStack.Clear(this, true);
                    await Navigation.PopAsync();
                }
            }
        }
    }
}
