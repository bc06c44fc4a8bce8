/*
 * Data for the investing workflow. An investing holds products, invited suppliers, offers and
 * customer orders; offers list per-product prices; samples group sample products and their
 * shipments; tests carry a StockID; and investing orders hold products and shipments. Types link
 * by plain integer fields such as InvestingID, SampleID and InvestingProductID rather than by
 * reference, and nothing here checks that those IDs agree. Counts such as ProductCount or
 * OfferCount are stored values; only InvestingSamplesModel.ItemsCount is derived from a list.
 */
using System;
using System.Collections.Generic;
using Tellenex.Xam.Core.Attributes;

namespace LanneVan.Models
{
    public class InvestingModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        public string InvestingCode { get; set; }
        [Sortable("Name", false)]
        public string Name { get; set; }
        public string Note { get; set; }
        public int StatusID { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// CreatedDate is nullable here, unlike the non-nullable dates on the other investing
        /// types.
        /// </summary>
        public DateTime? CreatedDate { get; set; }
        public int InviteID { get; set; }
        public string InviteNote { get; set; }
        public string InviteStatus { get; set; }
        public int ProductCount { get; set; }
        public int OfferCount { get; set; }
        public int OrdersCount { get; set; }
        public int InvitedSupplierCount { get; set; }
        public int AcceptedSupplierCount { get; set; }
        /// <summary>
        /// These lists are not initialised, so they stay null until assigned.
        /// </summary>
        public List<InvestingProductModel> Products { get; set; }
        public List<AccountModel> Suppliers { get; set; }
        public List<InvestingOffersModel> Offers { get; set; }
        public List<OrderModel> CustomerOrders { get; set; }
    }

    /// <summary>
    /// Has both an ID and an InvestingProductID. Price and OfferPrice are nullable, so an unpriced
    /// product holds null rather than zero.
    /// </summary>
    public class InvestingProductModel
    {
        public int ID { get; set; }
        public int InvestingProductID { get; set; }
        public string OrderName { get; set; }
        public int ItemCount { get; set; }
        public decimal? Price { get; set; }
        public string Name { get; set; }
        public int StockCount { get; set; }
        public int OrderCount { get; set; }
        public decimal? OfferPrice { get; set; }
        /// <summary>
        /// A plain list of order IDs, not OrderModel objects.
        /// </summary>
        public List<int> OrderIDs { get; set; }
    }

    /// <summary>
    /// An offer from one supplier for one investing, with its per-product prices in OfferProducts.
    /// </summary>
    public class InvestingOffersModel
    {
        /// <summary>
        /// Defines only New, with value 1. StatusID below is a plain int, so comparing it with New
        /// needs a cast to int.
        /// </summary>
        public enum OfferStatus
        {
            New = 1
        }

        public int ID { get; set; }
        public string OfferCode { get; set; }
        public int InvestingID { get; set; }
        public int SupplierID { get; set; }
        public string SupplierName { get; set; }
        public int StatusID { get; set; }
        public string Status { get; set; }
        public DateTime ModifiedDate { get; set; }
        public List<InvestingOffersProductsModel> OfferProducts { get; set; }
    }

    /// <summary>
    /// OfferPrice is nullable, so a product in an offer can carry no price.
    /// </summary>
    public class InvestingOffersProductsModel
    {
        public int ID { get; set; }
        public int InvestingProductID { get; set; }
        public string OrderName { get; set; }
        public int ItemCount { get; set; }
        public decimal? OfferPrice { get; set; }
    }

    /// <summary>
    /// Flat view of one offer for one product: offer ID and code, supplier name, price, item count
    /// and date.
    /// </summary>
    public class InvestingProductOfferModel
    {
        public int OfferID { get; set; }
        public string OfferCode { get; set; }
        public string SupplierName { get; set; }
        public decimal? OfferPrice { get; set; }
        public int ItemCount { get; set; }
        public DateTime OfferDate { get; set; }
    }

    public class InvestingSamplesModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        [Sortable("Sample Code", false)]
        public string SampleCode { get; set; }
        public string OfferCode { get; set; }
        public int SampleStatusID { get; set; }
        public string Status { get; set; }
        public string StatusOther { get; set; }
        public string SupplierName { get; set; }
        public string StatusAdmin { get; set; }
        /// <summary>
        /// RequestBy is nullable, so a sample can have no requester ID.
        /// </summary>
        public int? RequestBy { get; set; }
        public DateTime RequestDate { get; set; }
        public List<InvestingSampleProductsModel> SampleProducts { get; set; }
        public List<InvestingSampleShipmentsModel> Shipments { get; set; }
        /// <summary>
        /// Counts SampleProducts and gives 0 when the list is null; three product entries give 3.
        /// Shipments are not counted.
        /// </summary>
        public int ItemsCount => SampleProducts?.Count ?? 0;
    }

    public class InvestingSampleProductsModel
    {
        public int ID { get; set; }
        public int SampleID { get; set; }
        public int InvestingProductID { get; set; }
        public int ActualProductID { get; set; }
        /// <summary>
        /// Nullable, so a sample product need not have a shipment ID.
        /// </summary>
        public int? ShipmentID { get; set; }
        public string OrderName { get; set; }
        public string ProductName { get; set; }
    }

    public class InvestingSampleShipmentsModel
    {
        public int ID { get; set; }
        public int SampleID { get; set; }
        public int SupplierID { get; set; }
        public int WarehouseID { get; set; }
        public string ShipmentCode { get; set; }
        public string ShipmentDetails { get; set; }
        public DateTime ShipmentDate { get; set; }
        public bool IsReceived { get; set; }
        /// <summary>
        /// Holds full sample product entries of the same type as SampleProducts, not the
        /// single-field shipment product type below.
        /// </summary>
        public List<InvestingSampleProductsModel> ShipmentProducts { get; set; }
    }

    /// <summary>
    /// Carries only an InvestingProductID.
    /// </summary>
    public class InvestingSampleShipmentProductsModel
    {
        public int InvestingProductID { get; set; }
    }

    /// <summary>
    /// A test result tied to a stock item, a tester and a QR code.
    /// </summary>
    public class InvestingSampleProductTestModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        public int StockID { get; set; }
        public int TesterID { get; set; }
        public string TesterName { get; set; }
        [Sortable("QR Code", false)]
        public string QRCode { get; set; }
        public string SampleCode { get; set; }
        public string SupplierName { get; set; }
        public DateTime TestDate { get; set; }
        public int TestStatusID { get; set; }
        public string Status { get; set; }
        public string OrderName { get; set; }
        public string ProductName { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// Ten untyped string slots; nothing here says what each one holds.
        /// </summary>
        public string Value1 { get; set; }
        public string Value2 { get; set; }
        public string Value3 { get; set; }
        public string Value4 { get; set; }
        public string Value5 { get; set; }
        public string Value6 { get; set; }
        public string Value7 { get; set; }
        public string Value8 { get; set; }
        public string Value9 { get; set; }
        public string Value10 { get; set; }
    }

    public class InvestingOrdersModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        [Sortable("Code", false)]
        public string Code { get; set; }
        public int InvestingID { get; set; }
        public string InvestingCode { get; set; }
        public int InvestingOfferID { get; set; }
        public int StatusID { get; set; }
        public string Status { get; set; }
        public string StatusOther { get; set; }
        public string Note { get; set; }
        public string WarehouseAddress { get; set; }
        public string Supplier { get; set; }
        public DateTime CreateDate { get; set; }
        /// <summary>
        /// OrderTotalAmount and OrderTotalQty are stored values; nothing here sums them from
        /// Products.
        /// </summary>
        public decimal OrderTotalAmount { get; set; }
        public int OrderTotalQty { get; set; }
        /// <summary>
        /// Products reuses InvestingProductModel, and Shipments holds shipments whose products are
        /// InvestingOrderProductsModel entries.
        /// </summary>
        public List<InvestingProductModel> Products { get; set; }
        public List<InvestingOrderShipmentModel> Shipments { get; set; }
    }

    public class InvestingOrderProductsModel
    {
        public int ID { get; set; }
        public int InvestingOrderID { get; set; }
        public int InvestingProductID { get; set; }
        public int ActualProductID { get; set; }
        /// <summary>
        /// A nullable shipment ID, as on the sample product type.
        /// </summary>
        public int? ShipmentID { get; set; }
        public string OrderName { get; set; }
        public string ProductName { get; set; }
    }

    public class InvestingOrderShipmentModel
    {
        public int ID { get; set; }
        public string ShipmentCode { get; set; }
        public string ShipmentDetails { get; set; }
        public DateTime ShipmentDate { get; set; }
        public int StatusID { get; set; }
        public string Status { get; set; }
        public List<InvestingOrderProductsModel> ShipmentProducts { get; set; }
    }

    /// <summary>
    /// Carries only an InvestingProductID, like the sample shipment product type.
    /// </summary>
    public class InvestingOrderShipmentProductModel
    {
        public int InvestingProductID { get; set; }
    }
}
