using System.Collections.Generic;
namespace LanneVan.Models.Response
{
    /// <summary>
    /// Ödeme Türü Listesi Response Arguments
    /// </summary>
    public class GetPaymentTypesListResponse : BaseApiResponse
    {
        /// <summary>
        /// Ödeme Türü Listesi
        /// </summary>
        public List<PaymentTypesModel> PaymentTypes { get; set; }
    }
}
