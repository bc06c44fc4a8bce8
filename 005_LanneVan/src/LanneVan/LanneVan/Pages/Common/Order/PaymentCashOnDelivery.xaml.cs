/*
 * Shows a cash-on-delivery payment page for one order, taking the amount to confirm from the
 * order's total. The pay button asks the user to confirm that amount. It then sends a
 * pay-on-delivery request for the order on behalf of the logged-in user. On success it broadcasts
 * an orders-update message, shows a success dialog and leaves the page.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Internals;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Order
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentCashOnDelivery : ContentPage
	{
		#region Vars ------------------------
		private OrderModel orderModel;
		/// <summary>
		/// This default is kept only when no order, or a null order, is given, as with the designer
		/// constructor.
		/// </summary>
		decimal orderAmount = 123.00M;
		#endregion Vars ------------------------

		#region Initialize ------------------------ 
		/// <summary>
		/// for designer only
		/// </summary>
		public PaymentCashOnDelivery()
		{
			InitializeComponent();
		}
		public PaymentCashOnDelivery(OrderModel OrderModel)
		{
			orderModel = OrderModel;
			InitializeComponent();

			if (orderModel != null)
			{
				orderAmount = orderModel.TotalAmount.Value;
			}
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();
			NavStack.Clear(this, true);
		}
		#endregion Initialize ------------------------

		#region Events ------------------------
		private async void btnPayNow_Clicked(object sender, EventArgs e)
		{
			var result = await Tellenex.Xam.Dialogs.DisplayAlert.Show(
				MultiLanguage.Translate("Dialog.Title.Confirm"),
				string.Format(MultiLanguage.Translate("Dialog.OrderPayOnDelivery"), Statics.ConvertToUserCurrency(orderAmount)),
				MultiLanguage.Translate("Button.Yes"),
				MultiLanguage.Translate("Button.Cancel"));

			if (result)
			{
				var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

				PayOnDeliveryRequestArgs reqArgs = new PayOnDeliveryRequestArgs();

				// A company ID above zero wins over the account ID; for example, a company ID of 0
				// sends the account ID instead.
				if (App.LoggedUser.CompanyID > 0)
				{
					reqArgs.CustomerID = App.LoggedUser.CompanyID;
				}
				else
				{
					reqArgs.CustomerID = App.LoggedUser.AccountID;
				}

				reqArgs.OrderID = orderModel.ID;

				var res = await App.RestBridge.PayOnDelivery(reqArgs);
				// The loader closes before the result is checked, so it closes on failure too,
				// where nothing else is shown.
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
		#endregion Events ------------------------
	}
}
