/*
 * Shapes search data: past searches and discovery suggestions returned together, plus a QR-code
 * search record whose payload type is known only at run time.
 */
using System.Collections.Generic;

namespace LanneVan.Models
{
    public class SearchQRCodeModel
    {
        public int ID { get; set; }

        public string InvestingType { get; set; }

        /// <summary>
        /// InvestingObject is dynamic, so member access on it is bound at run time and a missing
        /// member fails only then. InvestingType is a separate string.
        /// </summary>
        public dynamic InvestingObject { get; set; }
    }

    public class SearchHistoryModel
    {
        public int ID { get; set; }

        public int? UserID { get; set; }

        public string SearchText { get; set; }
    }

    public class SearchDiscoveryModel
    {
        public int ID { get; set; }

        public string DiscoveryText { get; set; }
    }

    public class SearchResponseModel
    {
        public List<SearchHistoryModel> History { get; set; }

        public List<SearchDiscoveryModel> Discovery { get; set; }
    }
}
