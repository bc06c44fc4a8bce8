/*
 * Request payloads for the tender workflow: tenders with their invitations and invite rules,
 * supplier offers, sample requests, sample shipments and their receipt, product tests, tender
 * orders with their shipments and cancellation, warehouses and their accounts, and QR code
 * generation. Many queries pair an entity or supplier ID with a StatusID, and several writes put
 * add, edit and delete on one type through IsEdit and IsDelete flags. Members are settable with no
 * logic, so omitted values arrive as 0, false, null or DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace LanneVan.Models.Request
{
    public class SupplierIniviationRequestArgs
    {
        public int SupplierAccountID { get; set; }
    }
    public class GetTendersRequestArgs
    {
        public int StatusID { get; set; }
    }
    /// <summary>
    /// TenderID, SupplierID and ForAdmin travel together; ForAdmin defaults to false when not sent.
    /// </summary>
    public class GetTenderDetailsRequestArgs
    {
        public int TenderID { get; set; }
        public int SupplierID { get; set; }
        public bool ForAdmin { get; set; }
    }
    public class GetOfferDetailsRequestArgs
    {
        public int OfferID { get; set; }
        public bool ForAdmin { get; set; }
    }
    public class AddTenderRequestArgs
    {
        public InvestingModel Tender { get; set; }
    }
    /// <summary>
    /// Mixes filter values with a Suppliers list, which is null unless the sender fills it.
    /// </summary>
    public class GetTenderInvitesRequestArgs
    {
        public int TenderID { get; set; }
        public int InviteStatusID { get; set; }
        public List<SupplierModel> Suppliers { get; set; }
    }
    public class AddOrEditTenderOrdersRequestArgs
    {
        public int OrderID { get; set; }
        public int TenderID { get; set; }
    }
    public class AddOrEditTenderInviteRequestArgs
    {
        public int TenderID { get; set; }
        public int SupplierID { get; set; }
        public int InviteRuleID { get; set; }
        public int InviteStatusID { get; set; }
    }
    /// <summary>
    /// Carries only a date range; nothing here requires StartDate to come before EndDate.
    /// </summary>
    public class AddOrEditTenderInviteRuleRequestArgs
    {
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
    public class GetTenderInvitationsRequestArgs
    {
        public int SupplierID { get; set; }
        public int StatusID { get; set; }
    }
    public class GetInvitationDetailRequestArgs
    {
        public int SupplierID { get; set; }
        public int InvitationID { get; set; }
    }
    /// <summary>
    /// IsAccepted and IsDeclined are two flags rather than one, so the type can hold both true or
    /// both false.
    /// </summary>
    public class AcceptOrDeclineTenderInvitationRequestArgs
    {
        public int InviteID { get; set; }
        public bool IsAccepted { get; set; }
        public bool IsDeclined { get; set; }
    }
    public class AddTenderOfferRequestArgs
    {
        public int TenderID { get; set; }
        public int SupplierID { get; set; }
        public List<InvestingProductModel> Products { get; set; }
    }
    /// <summary>
    /// Links a sample request to an offer and a supplier, with the creator ID and a list of offer
    /// products.
    /// </summary>
    public class AddSampleRequestRequesArgs
    {
        public List<InvestingOffersProductsModel> InvestingProducts;
        public int CreatedBy { get; set; }
        public int SupplierID { get; set; }
        public int OfferID { get; set; }
    }
    public class GetSamplesRequestArgs
    {
        public int StatusID { get; set; }
    }
    public class GetSupplierSamplesRequestArgs
    {
        public int SupplierID { get; set; }
        public int StatusID { get; set; }
    }
    public class GetSampleDetailRequestArgs
    {
        public int SampleID { get; set; }
    }
    /// <summary>
    /// One type covers adding, editing and deleting a sample shipment through IsEdit and IsDelete;
    /// ShipmentDetails is free text and ShipmentProducts is null when omitted.
    /// </summary>
    public class AddOrEditSampleShipmentRequestArgs
    {
        public bool IsEdit { get; set; }
        public bool IsDelete { get; set; }
        public int WarehouseID { get; set; }
        public int SampleID { get; set; }
        public string ShipmentDetails { get; set; }
        public List<InvestingSampleShipmentProductsModel> ShipmentProducts { get; set; }
    }
    /// <summary>
    /// Identifies the shipment by supplier, warehouse, sample and shipment IDs together, with the
    /// list of products recorded as received.
    /// </summary>
    public class SetShipmentReceivedRequestArgs
    {
        public int SupplierID { get; set; }
        public int WarehouseID { get; set; }
        public int SampleID { get; set; }
        public int ShipmentID { get; set; }
        public List<InvestingSampleProductsModel> AdminReceivedSampleProducts { get; set; }
    }
    public class GetTestRequestArgs
    {
        public int StatusID { get; set; }
    }
    public class GetTestProductRequestArgs
    {
        public int StockID { get; set; }
    }
    public class GetTestProductsRequestArgs
    {
        public int StatusID { get; set; }
    }
    public class AddOrEditProductTestRequestArgs
    {
        public int TesterID { get; set; }
        public bool IsEdit { get; set; }
        public InvestingSampleProductTestModel TestData { get; set; }
    }
    public class SetTenderStatusRequestArgs
    {
        public int TenderID { get; set; }
        public int StatusID { get; set; }
    }
    public class SetTenderOrderStatusRequestArgs
    {
        public int TenderOrderID { get; set; }
        public int StatusID { get; set; }
    }
    public class GetTenderProductOffersRequestArgs
    {
        public int TenderID { get; set; }
        public int InvestingProductID { get; set; }
    }
    public class CancelTenderOfferRequestArgs
    {
        public int OfferID { get; set; }
        public int SupplierID { get; set; }
    }
    /// <summary>
    /// TotalItems and TotalPrice are sent alongside the product list; nothing here checks that they
    /// match the list contents.
    /// </summary>
    public class NewInvestingOrderRequestArgs
    {
        public int InvestingID { get; set; }
        public int InvestingOfferID { get; set; }
        public int SupplierID { get; set; }
        public int CreatedBy { get; set; }
        public string Note { get; set; }
        public int WareHouseID { get; set; }
        public int TotalItems { get; set; }
        public decimal TotalPrice { get; set; }
        public List<InvestingOrderProductsModel> InvestingOrderProducts { get; set; }
    }
    /// <summary>
    /// Carries both a whole-order flag and a CancelledItems list; the reason can be sent as an ID,
    /// as text or as both, with a separate note.
    /// </summary>
    public class CancelInvestingOrderRequestArgs
    {
        public bool IsAdmin { get; set; }
        public int InvestingOrderID { get; set; }
        public int CancellationReasonID { get; set; }
        public string CancellationReasonText { get; set; }
        public string CancellationNote { get; set; }
        public bool IsCompleteCancellation { get; set; }
        public List<InvestingProductModel> CancelledItems { get; set; }
    }
    public class GetWarehouseRequestArgs
    {
        public int AccountID { get; set; }
    }
    public class GetWarehouseKeepersRequestArgs
    {
        public int WarehouseID { get; set; }
    }
    /// <summary>
    /// Follows the same IsEdit and IsDelete pattern as the store request, adding Address and the
    /// IsSampleLocation flag.
    /// </summary>
    public class AddOrEditWarehouseRequestArgs
    {
        public bool IsEdit { get; set; }
        public bool IsDelete { get; set; }
        public int ID { get; set; }
        public int AccountID { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public bool IsSampleLocation { get; set; }
    }
    /// <summary>
    /// AccountIDs is a list of plain ints; duplicates are not prevented here and the list is null
    /// when omitted.
    /// </summary>
    public class EditWarehouseAccountsRequestArgs
    {
        public int CreatorID { get; set; }
        public int WarehouseID { get; set; }
        public List<int> AccountIDs { get; set; }
    }
    public class GetTenderOrdersRequestArgs
    {
        public int StatusID { get; set; }
    }
    public class GetSupplierTenderOrderRequestArgs
    {
        public int SupplierID { get; set; }
        public int StatusID { get; set; }
    }
    public class GetTenderOrderDetailsRequestArgs
    {
        public int TenderOrderID { get; set; }
        public bool ForAdmin { get; set; }
    }
    /// <summary>
    /// Shipment add, edit and delete share one type through IsEdit and IsDelete, keyed by
    /// InvestingOrderID.
    /// </summary>
    public class AddOrEditTenderOrderShipmentRequestArgs
    {
        public bool IsEdit { get; set; }
        public bool IsDelete { get; set; }
        public int InvestingOrderID { get; set; }
        public string ShipmentDetails { get; set; }
        public List<InvestingOrderShipmentProductModel> ShipmentProducts { get; set; }
    }
    public class SetTenderOrderShipmentReceivedRequestArgs
    {
        public int OrderShipmentID { get; set; }
    }
    /// <summary>
    /// Count is a plain int with no range check here, so 0 or a negative value can be sent;
    /// IsSample and IsPdfResult default to false.
    /// </summary>
    public class GenerateQRCodesRequestArgs
    {
        public int Count { get; set; }
        public bool IsSample { get; set; }
        public bool IsPdfResult { get; set; }
    }
    public class SampleShipmentRequestArgs
    {
        public int ID { get; set; }
    }
}
