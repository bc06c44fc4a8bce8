// Stand-in for the LanneVan server: the money area's data (transaction types, balance transactions).
using System.Collections.Generic;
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
}
