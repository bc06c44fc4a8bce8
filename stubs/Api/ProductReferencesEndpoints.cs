// Stand-in for the LanneVan server: product references (products sharing an article code) and their products.
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class ProductReferencesEndpoints
    {
        public static void Map(WebApplication app)
        {
            ApiRoutes.Map(app, "Products/GetProductsReferences", (store, ctx) =>
                ApiResult.Ok("ProductsReferences", Articles(store).Select(g =>
                {
                    var p = g.OrderBy(x => x.ID).First();
                    return new ProductReferenceModel { ID = p.ID, Name = p.Name, OrderName = p.OrderName, ShippingName = p.ShippingName, ArticleCode = p.ArticleCode, OemCode = p.OemCode, Note = p.Note };
                }).ToList()));
            ApiRoutes.Map<GetProdutsOfReferenceRequest>(app, "Products/GetProductsOfReference", (req, store, ctx) =>
            {
                var group = Articles(store).FirstOrDefault(g => g.Any(x => x.ID == req.ReferenceID));
                return group == null ? ApiResult.Fail("ReferenceNotFound") : ApiResult.Ok("Products", group.OrderBy(x => x.ID).ToList());
            });
        }

        static IEnumerable<IGrouping<string, ProductModel>> Articles(Store store) =>
            store.Products.Where(x => !x.IsDeleted && !string.IsNullOrEmpty(x.ArticleCode)).GroupBy(x => x.ArticleCode).OrderBy(g => g.Key);
    }
}
