/*
 * Request arguments for the order flow: placing orders, paged and filtered listing, status
 * changes, cart and favorites edits, the payment methods and shipment creation. Every class holds
 * only auto-properties, so defaults apply when a member is not sent: 0 for IDs and counts, false
 * for flags, and null for models and lists.
 */
using System;
using System.Collections.Generic;

namespace LanneVan.Models.Request
{
    public class PlaceOrderRequestArgs
    {
        public int CustomerID { set; get; }
        public OrderModel Order { set; get; }
    }

    public class GetOrdersRequestArgs
    {
        public int CustomerID { get; set; }
        public int StatusID { get; set; }
        /// <summary>
        /// PageSize and CurrentPage default to 0, and nothing here clamps them, so the receiver
        /// must handle 0 or negative values. This class also does not fix whether CurrentPage
        /// counts from 0 or 1.
        /// </summary>
        public int PageSize { set; get; }
        public int CurrentPage { get; set; }
        public SortRequest SortData { get; set; }
        public OrderFilterModel Filter { get; set; }
    }

    public class GetOrderDetailsRequestArgs
    {
        public int OrderID { get; set; }
    }

    public class SetOrderStatusRequestArgs
    {
        public int OrderID { set; get; }
        public int StatusID { set; get; }
        /// <summary>
        /// CancelID is a separate int that stays 0 when not given, independent of StatusID.
        /// </summary>
        public int CancelID { get; set; }
    }

    public class GetCartItemsRequestArgs
    {
        public int CustomerID { set; get; }
    }

    public class AddItemToStoreCartRequestArgs
    {
        public int StoreID { set; get; }
        public int AccountID { set; get; }
        public OrderDetailModel CartItem { get; set; }
    }

    public class AddItemToCartRequestArgs
    {
        public int CustomerID { set; get; }
        public OrderDetailModel CartItem { get; set; }
    }

    public class AddItemToFavoritesRequestArgs
    {
        public int AccountID { set; get; }

        public int ProductID { set; get; }

        public bool IsRemove { set; get; }
    }

    public class AddItemsToCartRequrestArgs
    {
        public int CustomerID { set; get; }
        public List<OrderDetailModel> CartItems { get; set; }
    }

    public class UpdateCartRequestArgs
    {
        public int CartID { set; get; }
        public int ItemID { set; get; }

        /// <summary>
        /// Count is a plain int with no lower bound here, and IsDelete is a separate flag, so a
        /// zero Count and IsDelete set to true are two different inputs.
        /// </summary>
        public int Count { set; get; }
        public bool IsDelete { set; get; }
    }

    public class PayWithBalanceRequestArgs
    {
        public int CustomerID { set; get; }
        public int OrderID { set; get; }
        /// <summary>
        /// IsCredit is the only member that sets this apart from the other pay-with request
        /// classes, which carry just CustomerID and OrderID, plus StoreID for store payment.
        /// </summary>
        public bool IsCredit { set; get; }
    }

    public class PayWithCreditCardRequestArgs
    {
        public int CustomerID { set; get; }
        public int OrderID { set; get; }
    }

    public class PayWithIntlWireRequestArgs
    {
        public int CustomerID { set; get; }
        public int OrderID { set; get; }
    }

    public class PayWithLocalWireRequestArgs
    {
        public int CustomerID { set; get; }
        public int OrderID { set; get; }
    }

    public class PayOnDeliveryRequestArgs
    {
        public int CustomerID { set; get; }
        public int OrderID { set; get; }
    }

    public class PayOnStoreRequestArgs
    {
        public int CustomerID { set; get; }
        public int OrderID { set; get; }
        public int StoreID { set; get; }
    }

    public class CreateOrderShipmentRequestArgs
    {
        /// <summary>
        /// ShipmentDate is a non-nullable DateTime, so an unset value is DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime ShipmentDate { set; get; }
        public int OrderID { set; get; }
        public string Note { set; get; }
        public List<StockModel> ShipmentProducts { set; get; }

        public int ShipmentCompanyID { set; get; }

        public string TrackingCode { set; get; }

        public bool IsTrackable { set; get; }

        public int CreatedBy { set; get; }
    }

    public class GetProductOrdersRequestArgs
    {
        public int ProductID { set; get; }
        public int PageSize { set; get; }
        public int CurrentPage { set; get; }
        public SortRequest SortData { get; set; }
        public OrderFilterModel Filter { get; set; }
    }
}
