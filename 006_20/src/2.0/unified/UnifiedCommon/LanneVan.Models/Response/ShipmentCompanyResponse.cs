using System.Collections.Generic;
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// Kargo Firmaları Listesi Response Arguments
    /// </summary>
    public class GetShippingCompaniesResponse : BaseApiResponse
    {
        /// <summary>
        /// Kargo Firmaları Listesi
        /// </summary>
        public List<ShipmentCompanyModel> Companies { get; set; }
    }
}
