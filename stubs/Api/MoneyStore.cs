// Stand-in for the LanneVan server: the money area's data (transaction types, balance transactions).
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;

namespace LanneVan.Api
{
    public class StoredTransaction : TransactionsModel
    {
        public int FromAccountID { get; set; }
        public int ToAccountID { get; set; }
        public int CurrencyID { get; set; }
        public string Note { get; set; }
    }

    public partial class SeedData
    {
        public List<TransactionTypesModel> TransactionTypes { get; set; } = new List<TransactionTypesModel>();
        public List<StoredTransaction> Transactions { get; set; } = new List<StoredTransaction>();
    }

    public partial class Store
    {
        // An order in the ledger, in the base currency: a paid customer order comes in, a tender order goes out.
        public void RecordOrder(int fromAccountId, int toAccountId, decimal amount, string orderCode, bool isTenderOrder)
        {
            var currency = Currencies.FirstOrDefault(x => (x.Rate ?? 1) == 1);
            Transactions.Add(new StoredTransaction
            {
                ID = NextId("Transaction"),
                FromAccountID = fromAccountId,
                ToAccountID = toAccountId,
                CurrencyID = currency?.ID ?? 0,
                CurrencyCode = currency?.Code,
                FromAccountName = AccountName(fromAccountId),
                ToAccountName = AccountName(toAccountId),
                TransactionType = isTenderOrder ? "Tender Order" : "Customer Order",
                TransactionTime = DateTime.UtcNow,
                Debit = amount,
                Status = "Completed",
                OrderCode = orderCode,
                IsTenderOrder = isTenderOrder
            });
        }
    }
}
