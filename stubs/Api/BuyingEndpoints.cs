// Stand-in for the LanneVan server: adding to and changing the cart, placing and paying orders, the customer's orders, ratings and store locations.
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class BuyingEndpoints
    {
        // LanneVan.OrderStatus
        public const int PaymentWaiting = 4, Processing = 5, RequestedCredit = 6, PaymentFailure = 7, Cancelled = 8, ProductsPreparing = 10, Shipped = 11, Delivered = 13, Complete = 14;
        static readonly string[] StatusNames = { "All", "ActiveCart", "SavedCart", "DeletedCart", "PaymentWaiting", "Processing", "RequestedCredit", "PaymentFailure", "Cancelled", "Fraud", "ProductsPreparing", "Shipped", "Returned", "Delivered", "Complete" };

        public static void Map(WebApplication app)
        {
            ApiRoutes.Map<AddItemToCartRequestArgs>(app, "Cart/AddItemToCart", (req, store, ctx) =>
            {
                if (store.FindAccount(req.CustomerID) == null)
                    return ApiResult.Fail("CustomerNotFound");
                var cart = CartEndpoints.CartOf(store, req.CustomerID);
                var error = AddItem(store, cart, req.CartItem);
                return error != null ? ApiResult.Fail(error) : ApiResult.Ok("Cart", CartEndpoints.CartView(store, cart));
            });

            ApiRoutes.Map<AddItemsToCartRequrestArgs>(app, "Cart/AddItemsToCart", (req, store, ctx) =>
            {
                if (store.FindAccount(req.CustomerID) == null)
                    return ApiResult.Fail("CustomerNotFound");
                var items = req.CartItems ?? new List<OrderDetailModel>();
                if (items.Count == 0 || items.Any(x => ItemError(store, x) != null))
                    return ApiResult.Fail(items.Count == 0 ? "NoItems" : items.Select(x => ItemError(store, x)).First(x => x != null));
                var cart = CartEndpoints.CartOf(store, req.CustomerID);
                items.ForEach(x => AddItem(store, cart, x));
                return ApiResult.Ok("Cart", CartEndpoints.CartView(store, cart));
            });

            ApiRoutes.Map<UpdateCartRequestArgs>(app, "Cart/UpdateCart", (req, store, ctx) =>
            {
                var cart = store.Carts.Values.FirstOrDefault(x => x.ID == req.CartID);
                var line = cart?.OrderDetail.FirstOrDefault(x => x.ID == req.ItemID);
                if (line == null)
                    return ApiResult.Fail(cart == null ? "CartNotFound" : "ItemNotFound");
                if (req.IsDelete || req.Count <= 0)
                    cart.OrderDetail.Remove(line);
                else
                    line.OrderCount = req.Count;
                return ApiResult.Ok();
            });

            // the types offered to the signed-in account's groups
            ApiRoutes.Map(app, "Order/GetPaymentTypes", (store, ctx) => ApiResult.Ok("PaymentTypes", store.PaymentTypes
                .Where(x => x.IsEnabled && store.Reaches(x.PaymentTypesGroups?.Select(g => g.ID), LoginEndpoints.SessionAccount(store, ctx))).ToList()));

            ApiRoutes.Map(app, "Order/GetCancelTypes", (store, ctx) => ApiResult.Ok("OrderCancelTypes", store.OrderCancelTypes));

            ApiRoutes.Map(app, "Store/GetStoreLocations", (store, ctx) => ApiResult.Ok("Stores", store.StoreLocations));

            ApiRoutes.Map<PlaceOrderRequestArgs>(app, "Order/PlaceOrder", (req, store, ctx) =>
            {
                if (!store.Carts.TryGetValue(req.CustomerID, out var cart) || cart.OrderDetail.Count == 0)
                    return ApiResult.Fail("CartEmpty");
                if (req.Order == null || req.Order.ID != cart.ID)
                    return ApiResult.Fail("CartChanged");
                if (req.Order.CustomerAddressID == null)
                    return ApiResult.Fail("AddressRequired");
                var order = CartEndpoints.CartView(store, cart);
                order.ProductList.ForEach(x => x.IsInCart = false);
                order.CustomerAddressID = req.Order.CustomerAddressID;
                order.CustomerAddress = req.Order.CustomerAddress;
                order.Notes = req.Order.Notes;
                order.TransactionCode = "LV" + order.ID.ToString("D6");
                order.Created = DateTime.UtcNow;
                SetStatus(order, PaymentWaiting);
                store.Carts.Remove(req.CustomerID);
                store.Orders.Add(order);
                return ApiResult.Ok("Order", order);
            });

            ApiRoutes.Map<PayWithBalanceRequestArgs>(app, "Order/PayWithBalance", (req, store, ctx) =>
            {
                var order = Payable(store, req.CustomerID, req.OrderID, 1, out var error);
                if (order == null)
                    return ApiResult.Fail(error);
                var account = store.FindAccount(req.CustomerID).Account;
                if (req.IsCredit)
                    return Paid(store, order, 1, RequestedCredit);
                if ((account.Debit ?? 0) < order.TotalAmount)
                    return ApiResult.Fail("InsufficientBalance");
                account.Debit = (account.Debit ?? 0) - order.TotalAmount;
                return Paid(store, order, 1, Processing);
            });

            ApiRoutes.Map<PayWithCreditCardRequestArgs>(app, "Order/PayWithCC", (req, store, ctx) => Pay(store, req.CustomerID, req.OrderID, 2));
            ApiRoutes.Map<PayWithIntlWireRequestArgs>(app, "Order/PayWithIntlWire", (req, store, ctx) => Pay(store, req.CustomerID, req.OrderID, 3));
            ApiRoutes.Map<PayWithLocalWireRequestArgs>(app, "Order/PayWithLocalWire", (req, store, ctx) => Pay(store, req.CustomerID, req.OrderID, 4));
            ApiRoutes.Map<PayOnDeliveryRequestArgs>(app, "Order/PayOnDelivery", (req, store, ctx) => Pay(store, req.CustomerID, req.OrderID, 5));

            ApiRoutes.Map<PayOnStoreRequestArgs>(app, "Order/PayOnStore", (req, store, ctx) =>
            {
                if (!store.StoreLocations.Any(x => x.ID == req.StoreID))
                    return ApiResult.Fail("StoreNotFound");
                var result = Pay(store, req.CustomerID, req.OrderID, 6);
                if (result.Body.Value<bool>("Success"))
                    store.OrderStores[req.OrderID] = req.StoreID;
                return result;
            });

            ApiRoutes.Map<GetOrdersRequestArgs>(app, "Order/GetOrders", (req, store, ctx) =>
            {
                var orders = store.Orders.Where(x => x.CustomerAccountID == req.CustomerID && (req.StatusID == 0 || x.StatusID == req.StatusID)).OrderByDescending(x => x.ID).ToList();
                int size = req.PageSize > 0 ? req.PageSize : 20, page = Math.Max(req.CurrentPage, 1);
                return ApiResult.Ok("Orders", new OrdersPageModel()
                {
                    ItemsCount = orders.Count,
                    CurrentPage = page,
                    PageSize = size,
                    Orders = orders.Skip((page - 1) * size).Take(size).ToList()
                });
            });

            ApiRoutes.Map<GetOrderDetailsRequestArgs>(app, "Order/GetOrderDetails", (req, store, ctx) =>
            {
                var order = store.Orders.FirstOrDefault(x => x.ID == req.OrderID);
                if (order == null)
                    return ApiResult.Fail("OrderNotFound");
                var view = Store.Copy<OrderModel>(order);
                view.ProductList.ForEach(x => x.IsRating = store.ProductReviews.Any(r => r.OrderID == order.ID && r.ProductID == x.ID && !r.IsDeleted));
                return ApiResult.Ok("Order", view);
            });

            ApiRoutes.Map<SetOrderStatusRequestArgs>(app, "Order/SetCustomerOrderStatus", (req, store, ctx) =>
            {
                var order = store.Orders.FirstOrDefault(x => x.ID == req.OrderID);
                if (order == null)
                    return ApiResult.Fail("OrderNotFound");
                if (req.StatusID <= 3 || req.StatusID >= StatusNames.Length)
                    return ApiResult.Fail("StatusNotAllowed");
                if (req.StatusID == Cancelled)
                {
                    if (!new[] { PaymentWaiting, Processing, RequestedCredit, PaymentFailure, ProductsPreparing }.Contains(order.StatusID))
                        return ApiResult.Fail("OrderCannotBeCancelled");
                    if (req.CancelID != 0 && !store.OrderCancelTypes.Any(x => x.ID == req.CancelID))
                        return ApiResult.Fail("CancelTypeNotFound");
                    var account = store.FindAccount(order.CustomerAccountID)?.Account;
                    if (order.StatusID != PaymentWaiting && order.StatusID != RequestedCredit && store.OrderPayments.TryGetValue(order.ID, out int paid) && paid == 1 && account != null)
                        account.Debit = (account.Debit ?? 0) + order.TotalAmount;
                }
                if (req.StatusID == Complete && order.StatusID != Shipped && order.StatusID != Delivered)
                    return ApiResult.Fail("OrderNotDelivered");
                SetStatus(order, req.StatusID);
                return ApiResult.Ok();
            });

            ApiRoutes.Map<ProductRatingRequestArgs>(app, "Products/AddProductRating", (req, store, ctx) =>
            {
                var ratings = req.ProductRating ?? new List<ProductReviewsModel>();
                foreach (var rating in ratings)
                {
                    var order = store.Orders.FirstOrDefault(x => x.ID == rating.OrderID && x.CustomerAccountID == rating.AccountID);
                    if (order == null || order.StatusID != Complete || !order.ProductList.Any(x => x.ID == rating.ProductID))
                        return ApiResult.Fail("OrderNotComplete");
                    if (!(rating.Rating1 >= 1 && rating.Rating1 <= 5))
                        return ApiResult.Fail("RatingRequired");
                }
                foreach (var rating in ratings)
                {
                    var account = store.FindAccount(rating.AccountID).Account;
                    var review = Store.Copy<ProductReviewsModel>(rating);
                    review.ID = store.NextId("ProductReview");
                    review.CreatedDate = DateTime.UtcNow;
                    review.CustomerName = review.IsNameHidden ? null : ((account.Name ?? "") + " " + (account.SurName ?? "")).Trim();
                    store.ProductReviews.RemoveAll(x => x.OrderID == review.OrderID && x.ProductID == review.ProductID && x.AccountID == review.AccountID);
                    store.ProductReviews.Add(review);
                }
                return ApiResult.Ok();
            });
        }

        static string ItemError(Store store, OrderDetailModel item)
        {
            if (item == null || !store.Products.Any(x => x.ID == item.ProductID && !x.IsDeleted))
                return "ProductNotFound";
            return (item.OrderCount ?? 0) <= 0 ? "InvalidCount" : null;
        }

        public static string AddItem(Store store, OrderModel cart, OrderDetailModel item)
        {
            var error = ItemError(store, item);
            if (error != null)
                return error;
            var line = cart.OrderDetail.FirstOrDefault(x => x.ProductID == item.ProductID);
            if (line != null)
                line.OrderCount = (line.OrderCount ?? 0) + item.OrderCount;
            else
                cart.OrderDetail.Add(new OrderDetailModel() { ID = store.NextId("OrderDetail"), OrderID = cart.ID, ProductID = item.ProductID, OrderCount = item.OrderCount });
            return null;
        }

        static void SetStatus(OrderModel order, int status)
        {
            order.StatusID = status;
            order.OrderStatus = StatusNames[status];
            order.ModifiedDate = DateTime.UtcNow;
        }

        // an order waiting for its payment, paid with a type that is enabled and allowed to the customer's groups
        static OrderModel Payable(Store store, int customerId, int orderId, int paymentType, out string error)
        {
            var order = store.Orders.FirstOrDefault(x => x.ID == orderId && x.CustomerAccountID == customerId);
            var type = store.PaymentTypes.FirstOrDefault(x => x.ID == paymentType);
            error = order == null ? "OrderNotFound" : order.StatusID != PaymentWaiting && order.StatusID != PaymentFailure ? "OrderAlreadyPaid"
                : type?.IsEnabled != true || !store.Reaches(type.PaymentTypesGroups?.Select(x => x.ID), customerId) ? "PaymentTypeNotAllowed" : null;
            return error == null ? order : null;
        }

        static ApiResult Pay(Store store, int customerId, int orderId, int paymentType)
        {
            var order = Payable(store, customerId, orderId, paymentType, out var error);
            return order == null ? ApiResult.Fail(error) : Paid(store, order, paymentType, Processing);
        }

        static ApiResult Paid(Store store, OrderModel order, int paymentType, int status)
        {
            store.OrderPayments[order.ID] = paymentType;
            SetStatus(order, status);
            if (status != RequestedCredit)
                store.RecordOrder(order.CustomerAccountID, store.Accounts.FirstOrDefault(x => x.Account.IsAdmin == true)?.Account.ID ?? 0, order.TotalAmount ?? 0, order.TransactionCode, false);
            return ApiResult.Ok();
        }
    }
}
