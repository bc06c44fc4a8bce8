/*
 * Order data: an order with its customer, address, status, lines, product list and shipment, plus
 * paging, filter and lookup types for statuses, cancel types, payment types, payment statuses and
 * shipment companies. OrderModel derives two counts from its lines; every other type is plain
 * storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tellenex.Xam.Core.Attributes;

namespace LanneVan.Models
{
    public class OrderModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        [Sortable("Transaction Code", false)]
        public string TransactionCode { get; set; }
        public int CustomerAccountID { get; set; }
        public string CustomerName { get; set; }
        /// <summary>
        /// CustomerAddressID is nullable and sits beside the full CustomerAddress object; nothing
        /// here keeps the two in step.
        /// </summary>
        public int? CustomerAddressID { get; set; }
        public AccountAddresModel CustomerAddress { get; set; }
        public int StatusID { get; set; }
        public string OrderStatus { get; set; }
        public decimal? TotalAmount { get; set; }
        public string Notes { get; set; }
        public DateTime Created { get; set; }
        public DateTime ModifiedDate { get; set; }
        public List<OrderDetailModel> OrderDetail { get; set; }
        public List<CartProductModel> ProductList { get; set; }
        public OrderShipmentsModel OrderShipment { get; set; }
        /// <summary>
        /// Counts order lines and gives 0 when OrderDetail is null.
        /// </summary>
        public int OrderItemCount => OrderDetail?.Count ?? 0;
        /// <summary>
        /// Adds up OrderCount across lines, counting a null OrderCount as 0 and a null list as 0.
        /// Lines with counts 2, null and 5 give 7.
        /// </summary>
        public int OrderPieceCount => OrderDetail?.Sum(x => x.OrderCount ?? 0) ?? 0;
    }

    public class OrderDetailModel
    {
        public int ID { get; set; }
        public int OrderID { get; set; }
        public int ProductID { get; set; }
        public int? OrderCount { get; set; }
    }

    /// <summary>
    /// Page envelope: ItemsCount, CurrentPage and PageSize are plain ints with no check against the
    /// length of Orders.
    /// </summary>
    public class OrdersPageModel
    {
        public int ItemsCount { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public List<OrderModel> Orders { get; set; }
    }

    public class OrderFilterModel
    {
        public int StatusID { get; set; }
    }

    public class OrderCancelTypesModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class PaymentTypesModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        [Sortable("Name", false)]
        public string Name { get; set; }
        public bool IsEnabled { get; set; }
        public List<AccountGroupModel> PaymentTypesGroups { get; set; }
    }

    public class PaymentStatusModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class ShipmentCompanyModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public bool IsDefault { get; set; }
    }

    public class OrderShipmentsModel
    {
        public int ID { get; set; }
    }
}
