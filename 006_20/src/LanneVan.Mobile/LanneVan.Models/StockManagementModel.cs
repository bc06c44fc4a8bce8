/*
 * Shapes stock-management views: per-warehouse summaries for product stock and for transfers, a
 * product's stock detail with order figures, and a page of those details. Only the detail class
 * carries Sortable labels, with the true flag on Product.
 */
using Tellenex.Xam.Core.Attributes;
using System.Collections.Generic;

namespace LanneVan.Models
{
    public class StockManagementProductFilterModel
    {
        public int WarehouseID { get; set; }
        public string Name { get; set; }

        public int StockCount { get; set; }

        public int SampleCount { get; set; }

        public int ProductCount { get; set; }

        public string Icon { get; set; }
    }

    public class StockTransferWarehouseFilterModel
    {
        public int WarehouseID { get; set; }
        public string Name { get; set; }

        public int PackageCount { get; set; }

        public int PackagesAwaitingApproval { get; set; }

        public string Icon { get; set; }

        /// <summary>
        /// isApprovalPack is a flag kept apart from the PackagesAwaitingApproval count and defaults
        /// to false.
        /// </summary>
        public bool isApprovalPack { get; set; }
    }

    public class StockManagementProductDetailModel
    {
        [Sortable("Name", true)]
        public ProductModel Product { get; set; }
        [Sortable("Stock Count", false)]
        public int StockCount { get; set; }

        public int SampleCount { get; set; }

        public int OrderCount { get; set; }
        [Sortable("Ordered Products", false)]
        public int OrderProductCount { get; set; }

        /// <summary>
        /// These three are strings while the counts above are ints, so they carry text as delivered
        /// rather than numbers to add up.
        /// </summary>
        public string OrdersInTransport { get; set; }

        public string PreparedProducts { get; set; }

        public string OrdersPendingPayment { get; set; }
    }

    public class StockManagementProductPageModel
    {
        /// <summary>
        /// Product is the list of detail entries for one page, and PageSize, CurrentPage and
        /// ItemsCount travel with it.
        /// </summary>
        public List<StockManagementProductDetailModel> Product { get; set; }

        public int PageSize { get; set; }

        public int CurrentPage { get; set; }

        public int ItemsCount { get; set; }
    }
}
