/*
 * Stock data: single stock items, items grouped by product, page envelopes, filters, lookup types,
 * transport packs, barcodes and warehouses. Most status facts come as an ID and a name side by
 * side, and the filter types carry only the ID halves. The page types share ItemsCount,
 * CurrentPage and PageSize but give their list a different name in each type, from StockItems to
 * PackHistory.
 */
using System;
using System.Collections.Generic;
using Tellenex.Xam.Core.Attributes;

namespace LanneVan.Models
{
    public class StockModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        [Sortable("QR Code", false)]
        public string QRCode { get; set; }
        public int ProductID { get; set; }
        public int SupplierID { get; set; }
        public string ProductName { get; set; }
        public string OrderName { get; set; }
        public string SupplierName { get; set; }
        public int? WarehouseID { get; set; }
        public string Warehouse { get; set; }
        public int StockTypeID { get; set; }
        public string StockType { get; set; }
        public int ItemStatusID { get; set; }
        public string ItemStatus { get; set; }
        public int PackingStatusID { get; set; }
        public string PackingStatus { get; set; }
        /// <summary>
        /// The order, order shipment, sample and sample shipment IDs are nullable, so an item can
        /// carry any mix of them or none; WarehouseID above is nullable too.
        /// </summary>
        public int? OrderID { get; set; }
        public int? OrderShipmentID { get; set; }
        public int? SampleID { get; set; }
        public int? SampleShipmentID { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// IsUsed and OnTransport are plain flags; nothing here ties OnTransport to a transport
        /// pack record.
        /// </summary>
        public bool IsUsed { get; set; }
        public bool OnTransport { get; set; }
    }

    /// <summary>
    /// StockCount is a stored int, separate from Items; nothing here counts the list.
    /// </summary>
    public class StockGroupModel
    {
        public int ProductID { get; set; }
        public string ProductName { get; set; }
        public int StockCount { get; set; }
        public List<StockModel> Items { get; set; }
    }

    /// <summary>
    /// Page envelope of stock items. The page types that follow repeat the same three counters
    /// around a different list.
    /// </summary>
    public class StockPageModel
    {
        public int ItemsCount { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public List<StockModel> StockItems { get; set; }
    }

    public class OrderStocksPageModel
    {
        public int ItemsCount { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public List<StockModel> OrderStocks { get; set; }
    }

    public class ProductOrdersPageModel
    {
        public int ItemsCount { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        /// <summary>
        /// Holds InvestingOrdersModel entries, not stock items.
        /// </summary>
        public List<InvestingOrdersModel> ProductOrders { get; set; }
    }

    public class StockHistoryPageModel
    {
        public int ItemsCount { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public List<StockModel> StockHistory { get; set; }
    }

    /// <summary>
    /// Three ID fields that match StockTypeID, ItemStatusID and PackingStatusID on StockModel.
    /// </summary>
    public class StockFilterModel
    {
        public int StockTypeID { get; set; }
        public int ItemStatusID { get; set; }
        public int PackingStatusID { get; set; }
    }

    public class StockTypesModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class StockItemStatusModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class StockPackingStatusModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A transport pack records from and to account IDs and a destination warehouse ID.
    /// EstimatedArrival is non-nullable, so an unset value reads as DateTime.MinValue.
    /// </summary>
    public class StockTransportPackModel
    {
        public int ID { get; set; }
        public string QRCode { get; set; }
        public int StatusID { get; set; }
        public string Status { get; set; }
        public int CreatorID { get; set; }
        public int FromAccountID { get; set; }
        public int ToAccountID { get; set; }
        public int ToWarehouseID { get; set; }
        public DateTime EstimatedArrival { get; set; }
        public string Note { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class StockTransportPackFilterModel
    {
        public int StatusID { get; set; }
    }

    public class StockTransportPackPageModel
    {
        public int ItemsCount { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public List<StockTransportPackModel> StockTransportPackages { get; set; }
    }

    public class StockTransferPackHistoryPageModel
    {
        public int ItemsCount { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public List<StockTransportPackModel> PackHistory { get; set; }
    }

    /// <summary>
    /// A barcode string with an IsUsed flag; nothing here links it to a stock item.
    /// </summary>
    public class BarcodesModel
    {
        public int ID { get; set; }
        public string Barcode { get; set; }
        public bool IsUsed { get; set; }
    }

    /// <summary>
    /// Keepers holds AccountModel entries. WarehouseModelView matches their IDs against
    /// EmployeeModel IDs to select a warehouse's keepers.
    /// </summary>
    public class WarehouseModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        public int AccountID { get; set; }
        [Sortable("Name", false)]
        public string Name { get; set; }
        public string Address { get; set; }
        public string WarehouseTypesName { get; set; }
        public bool IsSampleLocation { get; set; }
        public List<AccountModel> Keepers { get; set; }
    }

    /// <summary>
    /// A pack summary for listing. Here the Create Date sort label sits on PackID, since the type
    /// has no ID field.
    /// </summary>
    public class StockTransportPackDetailModel
    {
        [Sortable("Create Date", true)]
        public int PackID { get; set; }
        [Sortable("QR Code", false)]
        public string QRCode { get; set; }
        public int StatusID { get; set; }
        public string Status { get; set; }
        public string FromAccount { get; set; }
        public string ToAccount { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// StockCount and SampleCount are stored counts with no item list beside them.
        /// </summary>
        public int StockCount { get; set; }
        public int SampleCount { get; set; }
    }
}
