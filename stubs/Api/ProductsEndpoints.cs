// Stand-in for the LanneVan server: Products controller (variable cache, favourites).
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class ProductsEndpoints
    {
        public static void Map(WebApplication app)
        {
            ApiRoutes.Map<GetCacheRequestArgs>(app, "Products/GetVariableCache", (req, store, ctx) =>
                ApiResult.Ok("Cache", Store.Copy<VariableCacheModel>(store.Variables)));

            ApiRoutes.Map<CustomerProductsFiltersRequestArgs>(app, "Products/GetCustomerFavorites", (req, store, ctx) =>
            {
                if (store.FindAccount(req.CustomerID) == null)
                    return ApiResult.Fail("CustomerNotFound");
                var ids = store.Favorites.TryGetValue(req.CustomerID, out var list) ? list : new List<int>();
                var products = store.Products.Where(x => ids.Contains(x.ID) && !x.IsDeleted).Select(Store.Copy<ProductModel>).ToList();
                products.ForEach(x => x.IsInFavorites = true);
                return ApiResult.Ok("Products", products);
            });
        }

        public static bool IsInStock(Store store, int productId) =>
            store.Stock.Any(x => x.ProductID == productId && !x.IsUsed);
    }
}
