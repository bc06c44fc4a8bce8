// Stand-in for the LanneVan server: the shop's point of sale (store cart, sales and end-of-day lists) and stream interests.
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class ShopEndpoints
    {
        public static void Map(WebApplication app)
        {
            ApiRoutes.Map<GetCartItemsRequestArgs>(app, "Cart/GetCartForStore", (req, store, ctx) =>
                IsShop(store, req.CustomerID) ? ApiResult.Ok("Cart", CartEndpoints.CartView(store, CartEndpoints.CartOf(store, req.CustomerID))) : ApiResult.Fail("StoreNotFound"));

            ApiRoutes.Map<AddItemToStoreCartRequestArgs>(app, "Cart/AddItemToStoreCart", (req, store, ctx) =>
            {
                if (!IsShop(store, req.StoreID))
                    return ApiResult.Fail("StoreNotFound");
                var cart = CartEndpoints.CartOf(store, req.StoreID);
                var error = BuyingEndpoints.AddItem(store, cart, req.CartItem);
                return error != null ? ApiResult.Fail(error) : ApiResult.Ok("Cart", CartEndpoints.CartView(store, cart));
            });

            ApiRoutes.Map<GetStoreSalesRequestsArg>(app, "Store/GetStoreSalesList", (req, store, ctx) =>
                IsShop(store, req.AccountID) ? ApiResult.Ok("Sales", Sales(store, req).ToList()) : ApiResult.Fail("StoreNotFound"));

            ApiRoutes.Map<GetStoreSalesRequestsArg>(app, "Store/GetStoreEodList", (req, store, ctx) =>
                IsShop(store, req.AccountID) ? ApiResult.Ok("Eods", Sales(store, req).Where(x => x.StatusID != BuyingEndpoints.PaymentWaiting && x.StatusID != BuyingEndpoints.PaymentFailure && x.StatusID != BuyingEndpoints.Cancelled).ToList()) : ApiResult.Fail("StoreNotFound"));

            ApiRoutes.Map<SetAccountInterestsRequestArgs>(app, "Account/SetAccountInterests", (req, store, ctx) =>
            {
                if (store.FindAccount(req.AccountID) == null)
                    return ApiResult.Fail("AccountNotFound");
                var chosen = req.Interests ?? new VariablesModel();
                var known = store.Variables;
                store.Interests[req.AccountID] = new VariablesModel()
                {
                    Var_Parttypes = Known(known.Var_Parttypes, chosen.Var_Parttypes, x => x.ID),
                    Var_Brands = Known(known.Var_Brands, chosen.Var_Brands, x => x.ID),
                    Var_Models = Known(known.Var_Models, chosen.Var_Models, x => x.ID),
                    Var_Submodels = Known(known.Var_Submodels, chosen.Var_Submodels, x => x.ID),
                    Var_Qualities = Known(known.Var_Qualities, chosen.Var_Qualities, x => x.ID),
                    Var_Colors = Known(known.Var_Colors, chosen.Var_Colors, x => x.ID)
                };
                return ApiResult.Ok();
            });
        }

        static List<T> Known<T>(List<T> known, List<T> chosen, Func<T, int> id) =>
            (known ?? new List<T>()).Where(x => chosen != null && chosen.Any(c => id(c) == id(x))).ToList();

        static bool IsShop(Store store, int accountId) => store.FindAccount(accountId)?.Account.IsShop == true;

        // a sale is an order placed from the store's cart on the report's day
        static IEnumerable<OrderModel> Sales(Store store, GetStoreSalesRequestsArg req) =>
            store.Orders.Where(x => x.CustomerAccountID == req.AccountID && (req.ReportDate == default || x.Created.ToLocalTime().Date == req.ReportDate.ToLocalTime().Date)).OrderByDescending(x => x.Created);
    }
}
