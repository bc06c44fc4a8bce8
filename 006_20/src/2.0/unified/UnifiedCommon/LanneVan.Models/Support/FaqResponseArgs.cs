using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// Sık sorulunalar listeleme Response Arguments
    /// </summary>
    public class FaqListResponseArgs : BaseApiResponse
    {
        /// <summary>
        /// FAQ entries; null until assigned, not an empty list.
        /// </summary>
        public List<FaqModel> FAQs { get; set; }
    }
}
