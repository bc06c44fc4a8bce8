// Stand-in for the LanneVan server: orders, payment types, cancel reasons and store locations.
using System.Collections.Generic;
using LanneVan.Models;

namespace LanneVan.Api
{
    public partial class SeedData
    {
        public List<OrderModel> Orders { get; set; } = new List<OrderModel>();
        public List<PaymentTypesModel> PaymentTypes { get; set; } = new List<PaymentTypesModel>();
        public List<OrderCancelTypesModel> OrderCancelTypes { get; set; } = new List<OrderCancelTypesModel>();
        public List<StoreLocationModel> StoreLocations { get; set; } = new List<StoreLocationModel>();
    }

    public partial class Store
    {
        // order id -> payment type id, and the shop chosen for pay-on-store
        public Dictionary<int, int> OrderPayments { get; } = new Dictionary<int, int>();
        public Dictionary<int, int> OrderStores { get; } = new Dictionary<int, int>();
    }
}
