using System.Collections.Generic;
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// İlçe Listesi Response Arguments
    /// </summary>
    public class TownListResponse : BaseApiResponse
    {
        /// <summary>
        /// İlçe Listesi
        /// </summary>
        public List<TownModel> Towns { get; set; }
    }
}
