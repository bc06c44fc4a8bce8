/*
 * Request arguments for cache lookup by hash, listing the products of a reference, and adding or
 * editing product references.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Request
{
    public class GetCacheRequestArgs
    {
        public string Hash { get; set; }
    }

    public class GetProdutsOfReferenceRequest
    {
        public int ReferenceID { get; set; }
    }

    public class AddOrEditProductReferanceRequest
    {
        public List<NewProductRefData> NewProductReferances { set; get; }

        public bool IsEdit { get; set; }

        public int ProductID { set; get; }
        /// <summary>
        /// The SSOP, pricing and stream flags are independent booleans. The class does not link
        /// SSOPID to IsSSOP, so an ID of 0 can arrive with IsSSOP true.
        /// </summary>
        public bool IsSSOP { set; get; }
        public int SSOPID { set; get; }
        public bool IsSSOPUseImages { set; get; }
        public bool IsSSOPUpdateRequested { set; get; }
        public bool IsSSOPAssign { set; get; }
        public bool IsFixedPrice { set; get; }
        public bool IsWholesale { set; get; }
        public bool IsSpecialOffer { set; get; }
        public bool SendToStream { set; get; }

        public List<AccountGroupModel> TargetGroups { set; get; }
    }
}
