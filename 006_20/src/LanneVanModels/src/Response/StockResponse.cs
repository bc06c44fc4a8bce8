/*
 * Response types for stock and warehouse screens, each extending BaseApiResponse with a payload.
 * The payload is a single model for lookups by QR code, package or barcode, a page model for paged
 * results, or a list for filters, types and statuses. The classes hold no logic, and any payload
 * left unassigned is null, so callers need to check it alongside whatever BaseApiResponse carries.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class GetStockItemsResonseArgs : BaseApiResponse
    {
        public  List <StockGroupModel> StockItems { get; set; }
        public object x
        {
            get;set;
        }

    }
    public class GetSTockItemByQrResponseArgs : BaseApiResponse
    {
        public StockModel StockItem { get; set; }
    }

    public class GetStockItemsByProductIDResponseArgs : BaseApiResponse
    {
        /// <summary>
        /// StockItems here is a page model rather than the list used by GetStockItemsResonseArgs,
        /// so the two responses differ in shape despite sharing the property name.
        /// </summary>
        public StockPageModel StockItems { get; set; }
    }

    public class GetProductFilterResponseArgs : BaseApiResponse
    {
        public List<StockManagementProductFilterModel> FilterItems { get; set; }
    }

   

    public class GetStockTransferPackageWHFilterResponseArgs : BaseApiResponse
    {
        public List<StockTransferWarehouseFilterModel> FilterItems { get; set; }
    }

    public class GetProductFilterDetailResponseArgs : BaseApiResponse
    {
        public StockManagementProductPageModel Products { get; set; }
    }
    public class GetstockTransportPackFilterDetailResponseArgs : BaseApiResponse
    {
        public StockTransportPackPageModel StockTransportPackages { get; set; }
    }

    public class GetProductOrdersListResponseArgs:BaseApiResponse
    {
        public ProductOrdersPageModel ProductOrders { get; set; }
    }

    public class GetStockItemsByOrderIDResponseArgs : BaseApiResponse
    {
        public OrderStocksPageModel OrderStocks { get; set; }
    }



    public class GetStockTypesResponseArgs : BaseApiResponse
    {
        public List<StockTypesModel> StockTypes { get; set; }

    }

    public class GetStockItemStatusesResponseArgs : BaseApiResponse
    {
        /// <summary>
        /// Statuses and packing statuses come as plain lists, which are null when not assigned
        /// rather than empty.
        /// </summary>
        public List<StockItemStatusModel> StockItemStatuses { get; set; }
    }

    public class GetStockPackingStatusesResponseArgs : BaseApiResponse
    {
        public List<StockPackingStatusModel> StockPackingStatuses { get; set; }
    }

    public class GetPackageWithQRCodeResponseArgs : BaseApiResponse
    {
        public StockTransportPackModel StockTransportPack { get; set; }
    }

    /// <summary>
    /// This class and GetPackageWithQRCodeResponseArgs carry a StockTransportPack of the same type
    /// and differ only by class name.
    /// </summary>
    public class GetStockTransferPackDetailsResponseArgs : BaseApiResponse
    {
        public StockTransportPackModel StockTransportPack { get; set; }
    }

    /// <summary>
    /// ProductDetails reuses StockManagementProductPageModel, the same payload type as
    /// GetProductFilterDetailResponseArgs.
    /// </summary>
    public class GetStockTransferPackProductsResponseArgs : BaseApiResponse
    {
        public StockManagementProductPageModel ProductDetails { get; set; }
    }

    public class GetTransferPackHistoryResponseArgs : BaseApiResponse
    {
        public StockTransferPackHistoryPageModel PackHistory { get; set; }
    }

    public class GetStockHistoryResponseArgs : BaseApiResponse
    {
        public StockHistoryPageModel StockHistory { get; set; }
    }

    public class CheckSystemBarcodeResponse : BaseApiResponse
    {
        public BarcodesModel Barcode { get; set; }
    }
}
