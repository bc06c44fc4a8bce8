using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// Charge-Paymnet gibi işlem bilgisi
    /// </summary>
    public class TransactionTypesResponseArgs : BaseApiResponse
    {
        /// <summary>
        /// Transaction type list, not individual transactions; null until assigned.
        /// </summary>
        public List<TransactionTypesModel> TransactionTypes { get; set; }
    }
}
