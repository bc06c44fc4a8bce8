// Stand-in for the LanneVan server: the suppliers' data (sample requests, supplier catalogues, self offers, tender invitations, bazaars and supplier types).
using System.Collections.Generic;
using LanneVan.Models;

namespace LanneVan.Api
{
    public class StoredSample : InvestingSamplesModel
    {
        public int SupplierID { get; set; }
    }

    public class TenderInvite
    {
        public int ID { get; set; }
        public int TenderID { get; set; }
        public int SupplierID { get; set; }
        public int StatusID { get; set; }
    }

    public partial class SeedData
    {
        public List<BazaarModel> Bazaars { get; set; } = new List<BazaarModel>();
        public List<SupplierTypeModel> SupplierTypes { get; set; } = new List<SupplierTypeModel>();
        public List<TenderInvite> TenderInvites { get; set; } = new List<TenderInvite>();
        public List<LanneVan.Models.Request.CancelInvestingOrderRequestArgs> TenderOrderCancelRequests { get; set; } = new List<LanneVan.Models.Request.CancelInvestingOrderRequestArgs>();
        public List<StoredSample> Samples { get; set; } = new List<StoredSample>();
        public Dictionary<int, List<int>> SupplierProducts { get; set; } = new Dictionary<int, List<int>>();
        public List<SupplierSOProductsModel> SelfOffers { get; set; } = new List<SupplierSOProductsModel>();
    }
}
