using System.Collections.Generic;
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// Ödeme Durum Listesi Response Arguments
    /// </summary>
    public class GetPaymentStatusResponse : BaseApiResponse
    {
        /// <summary>
        /// Ödeme Listesi
        /// </summary>
        public List<PaymentStatusModel> PaymentStatuses { get; set; }
    }
}
