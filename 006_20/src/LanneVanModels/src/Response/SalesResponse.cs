/*
 * Response types that return lists of OrderModel on top of BaseApiResponse, one as Sales and one
 * as Eods.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class GetSalesResponse : BaseApiResponse
    {
        public List<OrderModel> Sales { get; set; }
    }

    public class GetStoreEodListResponse :BaseApiResponse
    {
        public List<OrderModel> Eods { get; set; }
    }
}
