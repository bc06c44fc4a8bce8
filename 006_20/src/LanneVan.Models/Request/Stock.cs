/*
 * Request payloads for stock management: paged and sorted stock queries, adding items to stock,
 * moving or removing stock between warehouses and accounts, transport packs and their status, QR
 * lookups, and store lists, sales and Eod entries. Paged requests share the PageSize and
 * CurrentPage pair and a SortRequest from the same namespace, and the list-based requests carry
 * StockModel items. None of the classes holds logic, so omitted values arrive as defaults: 0 for
 * IDs and page numbers, false for flags, null for lists and nested models, and DateTime.MinValue
 * for dates.
 */
using System;
using System.Collections.Generic;

namespace LanneVan.Models.Request
{
    /// <summary>
    /// ProductID, WarehouseID and CompanyID are sent together; any ID the sender omits arrives as
    /// 0, and Filter and SortData arrive as null.
    /// </summary>
    public class GetStockItemsRequestArgs
    {
        public int ProductID { get; set; }
        public int WarehouseID { get; set; }
        public int CompanyID { get; set; }
        public int PageSize { get; set; }
        public int CurrentPage { get; set; }
        public Request.SortRequest SortData { get; set; }
        public StockFilterModel Filter { get; set; }
    }
    /// <summary>
    /// Holds two parallel groups of three IDs, one under InvestingSample and one under
    /// InvestingOrder, next to the IsSample flag; the type does not require either group to be
    /// filled or the other to be left at 0.
    /// </summary>
    public class AddItemsToStockRequestArgs
    {
        public bool IsSample { get; set; }
        public int InvestingSampleID { get; set; }
        public int InvestingSampleShipmentID { get; set; }
        public int InvestingSampleShipmentInvestingProductID { get; set; }
        public int InvestingOrderID { get; set; }
        public int InvestingOrderShipmentID { get; set; }
        public int InvestingOrderShipmentInvestingProductID { get; set; }
        public List<StockModel> StockItems { get; set; }
    }
    public class GetStockItemByQrRequestArgs
    {
        public string QRCode { get; set; }
    }
    /// <summary>
    /// Movement is described by both a warehouse pair and an account pair, and all four IDs default
    /// to 0 when not sent.
    /// </summary>
    public class AddProductToStockRequestArgs
    {
        public List<StockModel> StockItems { get; set; }
        public int FromWarehouseID { get; set; }
        public int ToWarehouseID { get; set; }
        public int FromAccountID { get; set; }
        public int ToAccountID { get; set; }
    }
    /// <summary>
    /// Edits a single StockModel rather than a list, with the same from and to warehouse and
    /// account pairs as AddProductToStockRequestArgs plus the IsShipment flag and the CreatedBy ID.
    /// </summary>
    public class EditStockItemRequestArgs
    {
        public StockModel StockItem { get; set; }
        public int FromWarehouseID { get; set; }
        public int ToWarehouseID { get; set; }
        public int FromAccountID { get; set; }
        public int ToAccountID { get; set; }
        public bool IsShipment { get; set; }
        public int CreatedBy { get; set; }
    }
    public class GetWithCompanyIDRequestArgs
    {
        public int AccountID { get; set; }
    }
    public class StockManagementProductFilterDetailRequestArgs
    {
        public int CompanyID { get; set; }
        public bool IsOrderProduct { get; set; }
        public int WarehouseID { get; set; }
        public Request.SortRequest SortData { get; set; }
        public int PageSize { get; set; }
        public int CurrentPage { get; set; }
    }
    public class StockTransportPackFilterDetailRequestArgs
    {
        public int CompanyID { get; set; }
        public int WarehouseID { get; set; }
        public int ToAccountID { get; set; }
        public int FromAccountID { get; set; }
        public bool IsApproval { get; set; }
        public bool IsInTransport { get; set; }
        public Request.SortRequest SortData { get; set; }
        public StockTransportPackFilterModel Filter { get; set; }
        public int PageSize { get; set; }
        public int CurrentPage { get; set; }
    }
    public class GetStockItemsByOrderIDRequestArgs
    {
        public int OrderID { get; set; }
        public int PageSize { get; set; }
        public int CurrentPage { get; set; }
    }
    public class RemoveProductToStockRequestArgs
    {
        public List<StockModel> StockItems { get; set; }
        public int CreatorID { get; set; }
    }
    public class TransportOfStockRequestArgs
    {
        public StockTransportPackModel PackDetails { get; set; }
        public List<StockModel> StockItems { get; set; }
    }
    public class GetPackageWithQRCodeRequestArgs
    {
        public string QRCode { get; set; }
    }
    public class GetStockTransportPackRequestArgs
    {
        public int PackageID { get; set; }
        public int ProductID { get; set; }
        public Request.SortRequest SortData { get; set; }
        public StockFilterModel Filter { get; set; }
        public int PageSize { get; set; }
        public int CurrentPage { get; set; }
    }
    /// <summary>
    /// Three independent flags sit next to StatusID; nothing here keeps them consistent with each
    /// other or with the status value, and Note may be null.
    /// </summary>
    public class EditStockTransferPackStatusRequestArgs
    {
        public int PackID { get; set; }
        public int StatusID { get; set; }
        public int ApproverID { get; set; }
        public int CreatorID { get; set; }
        public string Note { get; set; }
        public bool IsCancelled { get; set; }
        public bool IsApproved { get; set; }
        public bool IsRetransfer { get; set; }
    }
    public class GetStockRequestArgs
    {
        public int StockID { get; set; }
        public int PageSize { get; set; }
        public int CurrentPage { get; set; }
    }
    public class GetStoreListRequestArgs
    {
        public int AccountID { get; set; }
    }
    /// <summary>
    /// ReportDate is a full DateTime; if omitted it is DateTime.MinValue, and any time of day or
    /// Kind it carries stays as sent.
    /// </summary>
    public class GetStoreSalesRequestsArg
    {
        public int AccountID { get; set; }
        public DateTime ReportDate { get; set; }
    }
    public class GetStoreEodListRequestArgs
    {
        public int AccountID { get; set; }
        public DateTime ReportDate { get; set; }
    }
    public class AddEodReceiptRequestArgs
    {
        public int AccountID { get; set; }
        public DateTime ReportDate { get; set; }
    }
    public class AddStoreSaleRequestArgs
    {
        public int AccountID { get; set; }
        public DateTime ReportDate { get; set; }
    }
    /// <summary>
    /// IsEdit and IsDelete are separate flags, so both false and both true can be represented, and
    /// ID is 0 when not supplied.
    /// </summary>
    public class AddOrEditStoreRequestArgs
    {
        public bool IsEdit { get; set; }
        public bool IsDelete { get; set; }
        public int ID { get; set; }
        public int AccountID { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
    }
}
