// Stand-in for the LanneVan server: the tenders' data (tenders, tender orders, product tests).
using System.Collections.Generic;
using LanneVan.Models;

namespace LanneVan.Api
{
    public partial class SeedData
    {
        public List<InvestingModel> Tenders { get; set; } = new List<InvestingModel>();
        public List<InvestingOrdersModel> TenderOrders { get; set; } = new List<InvestingOrdersModel>();
        public List<InvestingSampleProductTestModel> Tests { get; set; } = new List<InvestingSampleProductTestModel>();
    }
}
