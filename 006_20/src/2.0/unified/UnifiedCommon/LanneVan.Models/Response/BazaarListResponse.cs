using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// Pazarlar Response Arguments
    /// </summary>
    public class BazaarListResponse : BaseApiResponse
    {
        /// <summary>
        /// Bazaar list; left null unless the response fills it.
        /// </summary>
        public List<BazaarModel> Bazaars { get; set; }
    }
}
