// Stand-in for the LanneVan server: customer orders as the admin handles them (Order/GetAdminOrders, shipping companies, shipments).
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class PartnersOrdersEndpoints
    {
        const int Cancelled = 8, Shipped = 11, Returned = 12, Delivered = 13, Complete = 14;

        public static void Map(WebApplication app)
        {
            ApiRoutes.Map<GetOrdersRequestArgs>(app, "Order/GetAdminOrders", (req, store, ctx) =>
            {
                var orders = store.Orders.Where(x => (req.CustomerID == 0 || x.CustomerAccountID == req.CustomerID) && (req.StatusID == 0 || x.StatusID == req.StatusID)).ToList();
                orders.ForEach(x => x.CustomerName = x.CustomerName ?? store.AccountName(x.CustomerAccountID));
                var sort = req.SortData;
                var prop = sort == null || string.IsNullOrEmpty(sort.FieldName) ? null : typeof(OrderModel).GetProperty(sort.FieldName);
                orders = prop == null ? orders.OrderByDescending(x => x.ID).ToList()
                    : sort.IsDescending ? orders.OrderByDescending(x => prop.GetValue(x)).ToList() : orders.OrderBy(x => prop.GetValue(x)).ToList();
                int size = req.PageSize > 0 ? req.PageSize : 20, page = Math.Max(req.CurrentPage, 1);
                return ApiResult.Ok("Orders", new OrdersPageModel() { ItemsCount = orders.Count, CurrentPage = page, PageSize = size, Orders = orders.Skip((page - 1) * size).Take(size).ToList() });
            });

            ApiRoutes.Map(app, "Order/GetShippingCompanies", (store, ctx) => ApiResult.Ok("Companies", store.ShippingCompanies));

            ApiRoutes.Map<CreateOrderShipmentRequestArgs>(app, "Order/CreateOrderShipment", (req, store, ctx) =>
            {
                var order = store.Orders.FirstOrDefault(x => x.ID == req.OrderID);
                if (order == null)
                    return ApiResult.Fail("OrderNotFound");
                if (new[] { Cancelled, Shipped, Returned, Delivered, Complete }.Contains(order.StatusID))
                    return ApiResult.Fail("OrderCannotBeShipped");
                if (!store.ShippingCompanies.Any(x => x.ID == req.ShipmentCompanyID))
                    return ApiResult.Fail("ShipmentCompanyNotFound");
                if (req.IsTrackable && string.IsNullOrWhiteSpace(req.TrackingCode))
                    return ApiResult.Fail("TrackingCodeRequired");
                var ids = (req.ShipmentProducts ?? new List<StockModel>()).Select(x => x.ID).Distinct().ToList();
                var items = store.Stock.Where(x => ids.Contains(x.ID)).ToList();
                if (ids.Count == 0 || items.Count != ids.Count)
                    return ApiResult.Fail("StockItemNotFound");
                var products = (order.ProductList ?? new List<CartProductModel>()).Select(x => x.ID).ToList();
                if (items.Any(x => x.IsUsed || x.OnTransport || !products.Contains(x.ProductID)))
                    return ApiResult.Fail("StockItemNotAvailable");
                var shipment = new OrderShipment()
                {
                    ID = store.OrderShipments.Select(x => x.ID).DefaultIfEmpty().Max() + 1,
                    OrderID = order.ID,
                    ShipmentCompanyID = req.ShipmentCompanyID,
                    TrackingCode = req.IsTrackable ? req.TrackingCode.Trim() : null,
                    Note = req.Note,
                    ShipmentDate = req.ShipmentDate,
                    CreatedBy = req.CreatedBy,
                    StockIDs = ids
                };
                store.OrderShipments.Add(shipment);
                foreach (var item in items)
                {
                    item.OnTransport = true;
                    item.OrderID = order.ID;
                    item.OrderShipmentID = shipment.ID;
                }
                order.StatusID = Shipped;
                order.OrderStatus = "Shipped";
                order.ModifiedDate = DateTime.UtcNow;
                return ApiResult.Ok("Shipment", new OrderShipmentsModel() { ID = shipment.ID });
            });
        }
    }
}
