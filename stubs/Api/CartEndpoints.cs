// Stand-in for the LanneVan server: Cart controller.
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class CartEndpoints
    {
        public static void Map(WebApplication app)
        {
            ApiRoutes.Map<GetCartItemsRequestArgs>(app, "Cart/GetCartForCustomer", (req, store, ctx) =>
            {
                if (store.FindAccount(req.CustomerID) == null)
                    return ApiResult.Fail("CustomerNotFound");
                return ApiResult.Ok("Cart", CartView(store, CartOf(store, req.CustomerID)));
            });
        }

        public static OrderModel CartOf(Store store, int accountId)
        {
            if (!store.Carts.TryGetValue(accountId, out var cart))
            {
                var account = store.FindAccount(accountId).Account;
                cart = new OrderModel()
                {
                    ID = store.NextId("Order"),
                    CustomerAccountID = accountId,
                    CustomerName = NameOf(account),
                    OrderStatus = "Cart",
                    Created = DateTime.UtcNow,
                    OrderDetail = new List<OrderDetailModel>()
                };
                store.Carts[accountId] = cart;
            }
            return cart;
        }

        public static string NameOf(AccountModel account) => ((account.Name ?? "") + " " + (account.SurName ?? "")).Trim();

        public static OrderModel CartView(Store store, OrderModel cart)
        {
            var favorites = store.Favorites.TryGetValue(cart.CustomerAccountID, out var list) ? list : new List<int>();
            var view = Store.Copy<OrderModel>(cart);
            view.ProductList = new List<CartProductModel>();
            foreach (var detail in cart.OrderDetail)
            {
                var product = store.Products.First(x => x.ID == detail.ProductID);
                var item = Store.Copy<CartProductModel>(product);
                item.CartID = cart.ID;
                item.OrderID = cart.ID;
                item.OrderDetailID = detail.ID;
                item.CartCount = detail.OrderCount ?? 0;
                item.IsInCart = true;
                item.IsInFavorites = favorites.Contains(product.ID);
                item.IsInStock = ProductsEndpoints.IsInStock(store, product.ID);
                view.ProductList.Add(item);
            }
            view.TotalAmount = view.ProductList.Sum(x => (x.IsDiscount && x.DiscountPrice.HasValue ? x.DiscountPrice.Value : x.Price ?? 0) * x.CartCount);
            return view;
        }
    }
}
