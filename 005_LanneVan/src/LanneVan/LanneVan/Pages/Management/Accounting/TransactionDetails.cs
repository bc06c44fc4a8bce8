/*
 * Shows one transaction. Each time the page appears, it asks the server for the transaction's
 * details with IsAdmin set. It then rebuilds the panel with the type, time, debit in the user's
 * currency, status and attachment.
 */
using LanneVan.Models;
using LanneVan.Models.Request;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Accounting
{
    public class TransactionDetails : ContentPage
    {
        readonly TransactionsModel item;
        readonly StackLayout panel = new StackLayout { Padding = new Thickness(10) };

        public TransactionDetails(TransactionsModel item)
        {
            this.item = item;
            Title = MultiLanguage.Translate("Transaction");
            Content = panel;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            RestResponseModel res = await App.RestBridge.GetTransactionDetails(new GetTransactionDetailsRequestArgs { TransactionID = item.ID, IsAdmin = true });
            // The server result is used only when the call succeeds and the payload is already a
            // TransactionsModel. Any other payload, including null, falls back to the item passed
            // to the constructor.
            TransactionsModel data = res.Success && res.ExpectedObject is TransactionsModel loaded ? loaded : item;
            // Cleared first so that showing the page again does not stack a second set of labels
            // under the first.
            panel.Children.Clear();
            panel.Children.Add(new Label { StyleId = "lblType", Text = data.TransactionType });
            panel.Children.Add(new Label { StyleId = "lblTime", Text = data.TransactionTime.ToString("g") });
            panel.Children.Add(new Label { StyleId = "lblDebit", Text = Statics.ConvertToUserCurrency(data.Debit) });
            panel.Children.Add(new Label { StyleId = "lblStatus", Text = data.Status });
            panel.Children.Add(new Label { StyleId = "lblAttachment", Text = data.Attachment });
        }
    }
}
