using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// Bayi Mağaza Bilgileri
    /// </summary>
    public class StoreListResponse : BaseApiResponse
    {
        /// <summary>
        /// Store locations; null unless the response populates the list.
        /// </summary>
        public List<StoreLocationModel> Stores { get; set; }
    }
}
