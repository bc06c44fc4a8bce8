// Stand-in for the LanneVan server: the suppliers' data (sample requests, supplier catalogues, self offers).
using System.Collections.Generic;
using LanneVan.Models;

namespace LanneVan.Api
{
    public class StoredSample : InvestingSamplesModel
    {
        public int SupplierID { get; set; }
    }

    public partial class SeedData
    {
        public List<StoredSample> Samples { get; set; } = new List<StoredSample>();
        public Dictionary<int, List<int>> SupplierProducts { get; set; } = new Dictionary<int, List<int>>();
        public List<SupplierSOProductsModel> SelfOffers { get; set; } = new List<SupplierSOProductsModel>();
    }
}
