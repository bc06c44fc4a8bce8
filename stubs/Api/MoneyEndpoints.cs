// Stand-in for the LanneVan server: account groups, payment types, balances and feedback handling.
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class MoneyEndpoints
    {
        static readonly string[] FeedbackStatuses = { "Open", "In progress", "Closed" };

        // an invoice is kept under the name of its transaction
        static string InvoiceName(int transactionId) => "invoice-" + transactionId + ".jpg";

        public static void Map(WebApplication app)
        {
            ApiRoutes.Map(app, "Account/GetAccountGroups", (store, ctx) => ApiResult.Ok("AccountGroups", store.AccountGroups));

            ApiRoutes.Map(app, "Balance/AdminGetPaymentTypes", (store, ctx) =>
            {
                foreach (var type in store.PaymentTypes)
                    type.PaymentTypesGroups ??= new List<AccountGroupModel>();
                return ApiResult.Ok("PaymentTypes", store.PaymentTypes);
            });

            ApiRoutes.Map<SetPaymentTypesRequestArgs>(app, "Balance/AdminSetPaymentTypes", (req, store, ctx) =>
            {
                var type = store.PaymentTypes.FirstOrDefault(x => x.ID == req.ID);
                if (type == null)
                    return ApiResult.Fail("PaymentTypeNotFound");
                type.IsEnabled = req.IsEnable;
                return ApiResult.Ok();
            });

            ApiRoutes.Map<EditGroupsPaymentTypesRequestArgs>(app, "Balance/AdminEditPaymentTypesGroups", (req, store, ctx) =>
            {
                var type = store.PaymentTypes.FirstOrDefault(x => x.ID == req.PaymentTypeID);
                var ids = req.GroupID ?? new List<int>();
                if (type == null)
                    return ApiResult.Fail("PaymentTypeNotFound");
                if (ids.Any(id => store.AccountGroups.All(g => g.ID != id)))
                    return ApiResult.Fail("GroupNotFound");
                type.PaymentTypesGroups = store.AccountGroups.Where(g => ids.Contains(g.ID)).ToList();
                return ApiResult.Ok();
            });

            ApiRoutes.Map(app, "Balance/GetSuppliersAndResellers", (store, ctx) =>
                ApiResult.Ok("Accounts", store.Accounts.Select(x => x.Account).Where(x => x.IsSupplier || x.IsReseller || x.IsShop).ToList()));

            ApiRoutes.Map(app, "Balance/GetTransactionTypes", (store, ctx) => ApiResult.Ok("TransactionTypes", store.TransactionTypes));

            ApiRoutes.Map<AddBalanceRequestArgs>(app, "Balance/AddBalanceToAccount", (req, store, ctx) =>
            {
                var to = store.FindAccount(req.ToAccountID);
                var currency = store.Currencies.FirstOrDefault(x => x.ID == req.CurrencyID);
                var type = store.TransactionTypes.FirstOrDefault(x => x.ID == req.TransactionTypeID);
                if (to == null || store.FindAccount(req.FromAccountID) == null)
                    return ApiResult.Fail("AccountNotFound");
                if (currency == null || type == null || req.Debit <= 0)
                    return ApiResult.Fail("InvalidBalance");
                decimal amount = req.Debit / (currency.Rate ?? 1);
                to.Account.Debit = (to.Account.Debit ?? 0) + amount;
                int id = store.NextId("Transaction");
                store.Transactions.Add(new StoredTransaction
                {
                    ID = id,
                    FromAccountID = req.FromAccountID,
                    ToAccountID = to.Account.ID,
                    CurrencyID = currency.ID,
                    CurrencyCode = store.Currencies.FirstOrDefault(x => (x.Rate ?? 1) == 1)?.Code,
                    FromAccountName = store.AccountName(req.FromAccountID),
                    ToAccountName = store.AccountName(to.Account.ID),
                    Note = req.Note,
                    TransactionTypeID = type.ID,
                    TransactionType = type.Name,
                    TransactionTime = System.DateTime.UtcNow,
                    Debit = amount,
                    Status = "Completed",
                    Attachment = req.InvoiceData == null ? null : InvoiceName(id)
                });
                return ApiResult.Ok();
            });

            ApiRoutes.Map<GetAccountTransactionsRequestArgs>(app, "Balance/GetTransactions", (req, store, ctx) =>
                ApiResult.Ok("Transactions", store.Transactions.Where(x => (req.AccountID == 0 || x.ToAccountID == req.AccountID)
                    && (req.StartDate == null || x.TransactionTime >= req.StartDate) && (req.EndDate == null || x.TransactionTime <= req.EndDate))
                    .OrderByDescending(x => x.TransactionTime).ToList()));

            ApiRoutes.Map<GetTransactionDetailsRequestArgs>(app, "Balance/GetTransactionDetails", (req, store, ctx) =>
            {
                var transaction = store.Transactions.FirstOrDefault(x => x.ID == req.TransactionID);
                return transaction == null ? ApiResult.Fail("TransactionNotFound") : ApiResult.Ok("Transaction", transaction);
            });

            ApiRoutes.Map<EditTransactionRequestArgs>(app, "Balance/EditTransaction", (req, store, ctx) =>
            {
                var transaction = store.Transactions.FirstOrDefault(x => x.ID == req.TransactionID);
                if (transaction == null)
                    return ApiResult.Fail("TransactionNotFound");
                if (req.InvoiceData == null || req.InvoiceData.Length == 0)
                    return ApiResult.Fail("InvoiceMissing");
                transaction.Attachment = InvoiceName(transaction.ID);
                return ApiResult.Ok("Transaction", transaction);
            });

            ApiRoutes.Map<SetFeedbackStatusRequestArgs>(app, "CustomerService/SetFeedbackStatus", (req, store, ctx) =>
            {
                var feedback = store.Feedbacks.FirstOrDefault(x => x.ID == req.FeedbackID);
                if (feedback == null)
                    return ApiResult.Fail("FeedbackNotFound");
                if (req.IsDelete)
                    store.Feedbacks.Remove(feedback);
                else
                {
                    if (req.StatusID < 1 || req.StatusID > 3)
                        return ApiResult.Fail("InvalidStatus");
                    feedback.StatusID = req.StatusID;
                    feedback.FeedbackStatus = FeedbackStatuses[req.StatusID - 1];
                    feedback.IsClosed = req.StatusID == 3;
                }
                return ApiResult.Ok("Feedback", feedback);
            });
        }
    }
}
