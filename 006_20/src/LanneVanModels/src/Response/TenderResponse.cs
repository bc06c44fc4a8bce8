/*
 * Response types for tenders and their offers, samples, tests, warehouses, orders, barcodes and
 * sample shipments. Every class extends BaseApiResponse with exactly one property. Tender-level
 * data is carried by InvestingModel and related Investing types, so several responses share a
 * payload type and differ only in class name.
 */
using LanneVan.Models;
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class TenderListResponseArgs : BaseApiResponse
    {
        public List<InvestingModel> Tenders { get; set; }
    }

    public class TenderProductsResponseArgs : BaseApiResponse
    {
        public List<InvestingProductModel> Products { get; set; }
    }

    public class TenderDetailsResponseArgs : BaseApiResponse
    {
        public InvestingModel Tender { get; set; }
    }
    
    public class OfferDetailsResponseArgs : BaseApiResponse
    {
        public InvestingOffersModel Offer { get; set; }
    }

    /// <summary>
    /// TenderDetailsResponseArgs and this class both carry a single InvestingModel named Tender, so
    /// they have the same shape.
    /// </summary>
    public class TenderInvitationDetailResponseArgs : BaseApiResponse
    {
        public InvestingModel Tender { get; set; }
    }

    public class TenderInvitationsResponseArgs : BaseApiResponse
    {
        public List<InvestingModel> Tenders { get; set; }
    }
    /// <summary>
    /// This class, TenderListResponseArgs and TenderInvitationsResponseArgs share the same List of
    /// InvestingModel under the name Tenders.
    /// </summary>
    public class SupplierTenderListResponseArgs : BaseApiResponse
    {
        public List<InvestingModel> Tenders { get; set; }
    }

    public class SamplesListResponseArgs : BaseApiResponse
    {
        public List<InvestingSamplesModel> Samples { get; set; }
    }

    public class SampleDetailResponseArgs : BaseApiResponse
    {
        public InvestingSamplesModel Sample { get; set; }
    }

    public class TestListDetailResponseArgs : BaseApiResponse
    {
        public List<InvestingSampleProductTestModel> Tests { get; set; }
    }

    /// <summary>
    /// Product is a StockModel rather than a product model, so the item returned for testing is a
    /// stock entry; the plural variant below returns a list of the same type.
    /// </summary>
    public class GetProductForTestResponseArgs : BaseApiResponse
    {
        public StockModel Product { get; set; }
    }

    public class GetProductsForTestResponseArgs : BaseApiResponse
    {
        public List<StockModel> Products { get; set; }
    }

    public class GetProductOffersResponseArgs : BaseApiResponse
    {
        public List<InvestingProductOfferModel> ProductOffers { get; set; }
    }

    public class GetWarehouseResponseArgs : BaseApiResponse
    {
        public List<WarehouseModel> Warehouses { get; set; }
    }

    public class GetWarehouseKeepersResponseArgs : BaseApiResponse
    {
        public List<AccountModel> Keepers { get; set; }
    }

    public class GetSupplierTenderOrdersResonseArgs : BaseApiResponse
    {
        public List<InvestingOrdersModel> TenderOrders { get; set; }
    }

    public class GetTenderOrderDetailsResponseArgs : BaseApiResponse
    {
        public InvestingOrdersModel TenderOrder { get; set; }
    }

    public class GenerateBarcodeResponseArgs : BaseApiResponse
    {
        /// <summary>
        /// GeneratedBarcodes holds barcodes as strings; their count and format come from the code
        /// that fills the list, not from this class.
        /// </summary>
        public List<string> GeneratedBarcodes { get; set; }
    }

    public class SampleShipmentsResponseArgs : BaseApiResponse
    {
        public InvestingSampleShipmentsModel SampleShipment { get; set; }
    }
}
