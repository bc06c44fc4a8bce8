using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// Sipariş iptal nedenleri...
    /// </summary>
    public class OrderCancelListResponse : BaseApiResponse
    {
        /// <summary>
        /// Sipariş iptal nedenleri listesi...
        /// </summary>

        public List<OrderCancelTypesModel> OrderCancelTypes { get; set; }

    }
}
