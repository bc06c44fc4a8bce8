using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// Müşteri Harekt Listeleme Response Arguments
    /// </summary>
    public class AccountTransactionsResponseArgs : BaseApiResponse
    {
        /// <summary>
        /// Transaction list; TransactionDetailResponseArgs carries a single one.
        /// </summary>
        public List<TransactionsModel> Transactions { get; set; }
    }
}
