namespace LanneVan.Models.Response
{
    /// <summary>
    /// Müşteri Harekt Detay Response Arguments
    /// </summary>
    public class TransactionDetailResponseArgs : BaseApiResponse
    {
        /// <summary>
        /// One TransactionsModel, the same type the list response uses.
        /// </summary>
        public TransactionsModel Transaction { get; set; }
    }
}
