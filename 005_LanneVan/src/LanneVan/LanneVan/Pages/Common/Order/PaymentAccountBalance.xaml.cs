/*
 * Lets the user pay an order from their account balance, or ask for credit when the balance is too
 * low. The constructor takes the order amount, and each time the page appears OnAppearing compares
 * it with the logged-in user's debit to choose which button is usable. Both click handlers confirm
 * first, then send a PayWithBalance request that differs only in IsCredit. On success they
 * broadcast a my-orders update and pop the page.
 */
using System;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentAccountBalance : ContentPage
    {
        OrderModel orderModel = null;
        /// <summary>
        /// The amount compared against the balance and shown in the confirmation dialogs; it keeps
        /// this default unless an order is passed in.
        /// </summary>
        decimal orderAmount = 123.00M;

        public PaymentAccountBalance()
        {
            InitializeComponent();
            if (orderModel != null)
            {
                lblOrderTotal.Text = string.Format("UF ${0:n}", orderAmount);
            }
        }
        /// <summary>
        /// Stores the order before InitializeComponent; the label and amount are set only for a
        /// non-null order.
        /// </summary>
        public PaymentAccountBalance(OrderModel OrderModel)
        {
            orderModel = OrderModel;
            InitializeComponent();
            if (orderModel != null)
            {
                lblOrderTotal.Text = string.Format("US ${0:n}", orderModel.TotalAmount.ToString());
                orderAmount = orderModel.TotalAmount.Value;
            }
        }

        /// <summary>
        /// Runs on every appearance, so button state always reflects the user's current debit.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A missing debit is written back as zero on the shared account, so the later
            // Debit.Value read cannot throw.
            if (!App.LoggedUser.Account.Debit.HasValue)
            {
                App.LoggedUser.Account.Debit = 0;
            }

            lblAccountBalance.Text = string.Format("US ${0:n}", App.LoggedUser.Account.Debit.ToString());

            // The comparison is strict: with a balance of 100.00 and an order of 100.00, paying is
            // disabled and the credit request is offered instead.
            if (App.LoggedUser.Account.Debit.Value > orderAmount)
            {
                btnPayWithBalance.IsEnabled = true;
                btnRequestCredit.IsVisible = false;
            }
            else
            {
                btnPayWithBalance.IsEnabled = false;
                btnRequestCredit.IsVisible = true;
                btnRequestCredit.IsEnabled = true;
            }

            NavStack.Clear(this, true);
        }

        /// <summary>
        /// Confirm, show the loader, build the request, call the service, close the loader, then on
        /// success notify, inform and go back.
        /// </summary>
        async void btnPayWithBalanceClicked(object sender, EventArgs e)
        {
            if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"), string.Format(MultiLanguage.Translate("Dialog.OrderPayAbout"), Statics.ConvertToUserCurrency(orderAmount)), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.Cancel")))
            {
                var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
                var payWitBalance = new PayWithBalanceRequestArgs();
                
                // A positive CompanyID is billed as the customer; with CompanyID 0 the user's
                // AccountID is used.
                if(App.LoggedUser.CompanyID > 0)
                {
                    payWitBalance.CustomerID = App.LoggedUser.CompanyID;
                }
                else
                {
                    payWitBalance.CustomerID = App.LoggedUser.AccountID;

                }

                payWitBalance.OrderID = orderModel.ID;
                payWitBalance.IsCredit = false;

                var res = await App.RestBridge.PayWithBalance(payWitBalance);
                // The loader is closed before the result is checked, so it closes on both success
                // and failure; a failed result shows nothing further.
                await activity.Cancel();

                if (res.Success)
                {
                    // Subscribers to this message refresh their order lists before this page is
                    // popped.
                    MessagingCenter.Send<Page>(this, "common_myorders_update");
                    await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.OrderCreatedSuccessfully"), MultiLanguage.Translate("Button.OK"));
                    await Navigation.PopAsync();
                }
            }


        }

        /// <summary>
        /// Same flow as the balance payment, but the confirmation also shows the order's
        /// transaction code.
        /// </summary>
        async void btnRequestCreditClicked(object sender, EventArgs e)
        {
            if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"), string.Format(MultiLanguage.Translate("Dialog.ConfirmRequestCredit"), Statics.ConvertToUserCurrency(orderAmount), orderModel.TransactionCode), MultiLanguage.Translate("Button.ConfirmPayment"), MultiLanguage.Translate("Button.Cancel")))
            {
                var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
                var payWitBalance = new PayWithBalanceRequestArgs();

                if (App.LoggedUser.CompanyID > 0)
                {
                    payWitBalance.CustomerID = App.LoggedUser.CompanyID;
                }
                else
                {
                    payWitBalance.CustomerID = App.LoggedUser.AccountID;

                }

                payWitBalance.OrderID = orderModel.ID;
                // Marks this request as a credit request rather than a payment from the balance.
                payWitBalance.IsCredit = true;

                var res = await App.RestBridge.PayWithBalance(payWitBalance);
                await activity.Cancel();

                if (res.Success)
                {
                    MessagingCenter.Send<Page>(this, "common_myorders_update");
                    await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), MultiLanguage.Translate("Dialog.CreditRequest"), MultiLanguage.Translate("Button.OK"));
                    await Navigation.PopAsync();
                }
            }
        }
    }
}
