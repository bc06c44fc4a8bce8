// Stand-in for the LanneVan server: the supplier's catalogue built from brand, model, part type, quality and color choices.
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class SupplierProductAddEndpoints
    {
        public static void Map(WebApplication app)
        {
            ApiRoutes.Map<NewSupplierProductRequest>(app, "Supplier/CheckProductsForSupplier", (req, store, ctx) =>
                ApiResult.Ok("Products", (req.ProductList ?? new List<NewProductBaseModel>()).Select(x =>
                {
                    var product = Find(store, x);
                    return new NewProductBaseModel
                    {
                        BrandID = x.BrandID, ModelID = x.ModelID, SubModelID = x.SubModelID, PartTypeID = x.PartTypeID, QualityID = x.QualityID, ColorID = x.ColorID,
                        ProductName = product?.Name ?? string.Join(" ", new[] { store.Variables.Var_Brands?.FirstOrDefault(b => b.ID == x.BrandID)?.Name, store.Variables.Var_Models?.FirstOrDefault(m => m.ID == x.ModelID)?.Name, store.Variables.Var_Parttypes?.FirstOrDefault(t => t.ID == x.PartTypeID)?.Name }.Where(n => n != null)),
                        IsExistsInDb = product != null,
                        IsExistsInSup = product != null && store.SupplierProducts.TryGetValue(req.SupplierAccountID, out var ids) && ids.Contains(product.ID)
                    };
                }).ToList()));

            ApiRoutes.Map<NewSupplierProductRequest>(app, "Supplier/AddProductsToSupplier", (req, store, ctx) =>
            {
                if (!store.SupplierProducts.TryGetValue(req.SupplierAccountID, out var ids))
                    store.SupplierProducts[req.SupplierAccountID] = ids = new List<int>();
                foreach (var product in (req.ProductList ?? new List<NewProductBaseModel>()).Select(x => Find(store, x)).Where(x => x != null && !ids.Contains(x.ID)))
                    ids.Add(product.ID);
                return ApiResult.Ok();
            });
        }

        static ProductModel Find(Store store, NewProductBaseModel x) =>
            store.Products.FirstOrDefault(p => !p.IsDeleted && p.BrandID == x.BrandID && p.ModelID == x.ModelID && p.SubModelID == x.SubModelID
                && p.PartTypeID == x.PartTypeID && p.QualityID == x.QualityID && p.ColorID == x.ColorID);
    }
}
