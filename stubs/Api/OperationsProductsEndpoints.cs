// Stand-in for the LanneVan server: the Operation menu's product management (new products, list, publish, approve, feature, delete, prices, tags, images, dimensions, groups).
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class OperationsProductsEndpoints
    {
        public static void Map(WebApplication app)
        {
            ApiRoutes.Map<CustomerProductsFiltersRequestArgs>(app, "Products/AdminGetProductsWithFilter", (req, store, ctx) =>
            {
                IEnumerable<ProductModel> products = store.Products.Where(x => !x.IsDeleted && Matches(x, req.ProductManagementFilters));
                var sort = req.SortData?.FieldName != null ? typeof(ProductModel).GetProperty(req.SortData.FieldName) : null;
                if (sort != null)
                    products = req.SortData.IsDescending ? products.OrderByDescending(x => sort.GetValue(x)) : products.OrderBy(x => sort.GetValue(x));
                var list = products.ToList();
                int size = req.PageSize > 0 ? req.PageSize : Math.Max(list.Count, 1);
                int page = Math.Max(req.CurrentPage, 1);
                return ApiResult.Ok("Products", new PagedProductListModel { ItemsCount = list.Count, CurrentPage = page, PageSize = size, Products = list.Skip((page - 1) * size).Take(size).ToList() });
            });
            ApiRoutes.Map<AdminProductDeleteRequestArgs>(app, "Products/CheckProductDeleteable", (req, store, ctx) =>
                Find(store, req.ProductID) == null ? ApiResult.Fail("ProductNotFound") : ApiResult.Ok("CanDeleteable", !IsReferenced(store, req.ProductID)));
            ApiRoutes.Map<AdminProductDeleteRequestArgs>(app, "Products/DeleteProduct", (req, store, ctx) =>
                Change(store, req.ProductID, p => IsReferenced(store, p.ID) ? "ProductInUse" : Done(() => p.IsDeleted = true), "deleted"));
            ApiRoutes.Map<AdminProductPublishRequestArgs>(app, "Products/PublishProduct", (req, store, ctx) =>
                Change(store, req.ProductID, p => Done(() => p.IsPublished = req.IsPublished), req.IsPublished ? "published" : "unpublished"));
            ApiRoutes.Map<AdminProductApproveRequestArgs>(app, "Products/ApproveProduct", (req, store, ctx) =>
                Change(store, req.ProductID, p => Done(() => p.IsApproved = req.IsApproved), "approved"));
            ApiRoutes.Map<AdminProductFeaturedRequestArgs>(app, "Products/FeatureProduct", (req, store, ctx) =>
                Change(store, req.ProductID, p => Done(() => p.IsFeatured = req.IsFeatured), req.IsFeatured ? "featured" : "no longer featured"));
            ApiRoutes.Map<AdminProductsPriceEditArgs>(app, "Products/EditProductPrices", (req, store, ctx) =>
            {
                if (req.ProductPrices == null || req.ProductPrices.Count == 0 || req.ProductPrices.Any(x => x.Price <= 0))
                    return ApiResult.Fail("Form.FillRequiredField");
                if (req.ProductPrices.Any(x => Find(store, x.ProductID) == null))
                    return ApiResult.Fail("ProductNotFound");
                foreach (var item in req.ProductPrices)
                {
                    var product = Find(store, item.ProductID);
                    product.Price = item.Price;
                    product.DiscountPrice = item.DiscountedPrice > 0 ? item.DiscountedPrice : (decimal?)null;
                    product.IsDiscount = item.DiscountedPrice > 0;
                    store.Log("Product", "Product " + product.Name + " price " + item.Price.ToString("0.00"));
                }
                return ApiResult.Ok();
            });
            ApiRoutes.Map<AdminProductsTagsEditArgs>(app, "Products/EditProductTags", (req, store, ctx) =>
                Change(store, req.ProductID, p => Done(() => p.ProductTags = (req.ProductTags ?? new List<ProductTagsModel>()).Where(x => !string.IsNullOrWhiteSpace(x.Name))
                    .Select((x, i) => new ProductTagsModel { ID = i + 1, ProductID = p.ID, Name = x.Name.Trim() }).ToList()), "tags changed"));
            ApiRoutes.Map<EditOrDeleteProductImageArgs>(app, "Products/EditOrDeleteProductImage", (req, store, ctx) =>
                Change(store, req.ProductID, p =>
                {
                    p.Images ??= new List<ProductImages>();
                    var image = p.Images.FirstOrDefault(x => x.ID == req.ImageID && !x.IsDeleted);
                    if (req.IsUpload)
                    {
                        if (req.ImageBytes == null || req.ImageBytes.Length == 0)
                            return "Form.FillRequiredField";
                        int id = p.Images.Select(x => x.ID).DefaultIfEmpty().Max() + 1;
                        p.Images.Add(image = new ProductImages { ID = id, ProductID = p.ID, ThumbPath = "product_" + p.ID + "_" + id + ".jpg", BigPath = "product_" + p.ID + "_" + id + ".jpg" });
                    }
                    else if (image == null)
                        return "ImageNotFound";
                    if (req.IsDelete)
                        image.IsDeleted = true;
                    if (req.IsSetDefault || (req.IsUpload && !p.Images.Any(x => x.IsDefault && !x.IsDeleted)))
                        p.Images.ForEach(x => x.IsDefault = x == image);
                    p.Picture = p.Images.FirstOrDefault(x => x.IsDefault && !x.IsDeleted);
                    return null;
                }, "images changed"));
            ApiRoutes.Map<AdminEditProductPackingInfoRequestArgs>(app, "Products/AdminEditProductDimensions", (req, store, ctx) =>
                req.PackingInfo == null ? ApiResult.Fail("Form.FillRequiredField") :
                Change(store, req.PackingInfo.ProductID, p =>
                {
                    if (string.IsNullOrWhiteSpace(req.PackingInfo.DimX) || string.IsNullOrWhiteSpace(req.PackingInfo.DimY) || string.IsNullOrWhiteSpace(req.PackingInfo.DimZ))
                        return "Form.FillRequiredField";
                    store.ProductDimensions[p.ID] = Store.Copy<ProductDimensionsModel>(req.PackingInfo);
                    p.IsDimensionMissing = false;
                    return null;
                }, "dimensions changed"));
            ApiRoutes.Map<AdminSetProductGroupsArgs>(app, "Products/AdminEditProductVisibleGroups", (req, store, ctx) =>
                Change(store, req.ProductID, p =>
                {
                    var ids = (req.Groups ?? new List<AccountGroupModel>()).Select(x => x.ID).Distinct().ToList();
                    if (ids.Any(id => !store.AccountGroups.Any(x => x.ID == id)))
                        return "GroupNotFound";
                    store.ProductGroups[p.ID] = ids;
                    return null;
                }, "visible groups changed"));
            ApiRoutes.Map<NewProductCheckRequestArgs>(app, "Products/CheckProductsForNew", (req, store, ctx) =>
                ApiResult.Ok("Products", (req.ProductList ?? new List<NewProductBaseModel>()).Select(x =>
                {
                    var v = store.Variables;
                    x.ProductName = string.Join(" ", new[] { v.Var_Parttypes?.FirstOrDefault(p => p.ID == x.PartTypeID)?.Name, v.Var_Brands?.FirstOrDefault(p => p.ID == x.BrandID)?.Name,
                        v.Var_Models?.FirstOrDefault(p => p.ID == x.ModelID)?.Name, v.Var_Submodels?.FirstOrDefault(p => p.ID == x.SubModelID)?.Name,
                        v.Var_Qualities?.FirstOrDefault(p => p.ID == x.QualityID)?.Name, v.Var_Colors?.FirstOrDefault(p => p.ID == x.ColorID)?.Name }.Where(n => !string.IsNullOrEmpty(n)));
                    x.IsExistsInDb = Existing(store, x.PartTypeID, x.BrandID, x.ModelID, x.SubModelID, x.QualityID, x.ColorID) != null;
                    return x;
                }).ToList()));
            ApiRoutes.Map<AddOrEditProductReferanceRequest>(app, "Products/AddOrEditProductReference", (req, store, ctx) =>
            {
                var items = req.NewProductReferances ?? new List<NewProductRefData>();
                if (items.Count == 0 || items.Any(x => x.ProductData == null || string.IsNullOrWhiteSpace(x.ProductReferanceData?.Name)))
                    return ApiResult.Fail("Form.FillRequiredField");
                var v = store.Variables;
                foreach (var item in items)
                {
                    var p = item.ProductData;
                    if (v.Var_Parttypes?.Any(x => x.ID == p.PartTypeID) != true || v.Var_Brands?.Any(x => x.ID == p.BrandID) != true || v.Var_Models?.Any(x => x.ID == p.ModelID) != true
                        || v.Var_Qualities?.Any(x => x.ID == p.QualityID) != true || v.Var_Colors?.Any(x => x.ID == p.ColorID) != true)
                        return ApiResult.Fail("VariantNotFound");
                    if (Existing(store, p.PartTypeID ?? 0, p.BrandID ?? 0, p.ModelID ?? 0, p.SubModelID ?? 0, p.QualityID ?? 0, p.ColorID ?? 0) != null)
                        return ApiResult.Fail("ProductExists");
                }
                var groups = (req.TargetGroups ?? new List<AccountGroupModel>()).Select(x => x.ID).ToList();
                foreach (var item in items)
                {
                    var p = Store.Copy<ProductModel>(item.ProductData);
                    var r = item.ProductReferanceData;
                    p.ID = store.NextId("Product");
                    p.Color = v.Var_Colors.First(x => x.ID == p.ColorID).Name;
                    p.Name = r.Name.Replace("$COL", p.Color).Trim();
                    p.OrderName = string.IsNullOrWhiteSpace(r.OrderName) ? p.Name : r.OrderName;
                    p.ShippingName = string.IsNullOrWhiteSpace(r.ShippingName) ? p.Name : r.ShippingName;
                    p.ArticleCode = r.ArticleCode;
                    p.PartType = v.Var_Parttypes.First(x => x.ID == p.PartTypeID).Name;
                    p.Brand = v.Var_Brands.First(x => x.ID == p.BrandID).Name;
                    p.Model = v.Var_Models.First(x => x.ID == p.ModelID).Name;
                    p.SubModel = v.Var_Submodels?.FirstOrDefault(x => x.ID == p.SubModelID)?.Name;
                    p.Quality = v.Var_Qualities.First(x => x.ID == p.QualityID).Name;
                    p.IsPublished ??= false;
                    p.IsApproved = false;
                    p.IsFeatured = false;
                    p.IsDimensionMissing = true;
                    store.Products.Add(p);
                    store.ProductGroups[p.ID] = groups;
                    store.Log("Product", "Product " + p.Name + " added");
                    if (req.SendToStream)
                        store.Stream.Add(new StreamModel { ID = store.NextIdFrom("Stream", store.Stream.Select(x => x.ID)), StreamTypeID = 3, StreamContent = p.Name, ProductName = p.Name });
                }
                return ApiResult.Ok();
            });
        }

        static ProductModel Find(Store store, int id) => store.Products.FirstOrDefault(x => x.ID == id && !x.IsDeleted);

        static ProductModel Existing(Store store, int part, int brand, int model, int subModel, int quality, int color) =>
            store.Products.FirstOrDefault(x => !x.IsDeleted && (x.PartTypeID ?? 0) == part && (x.BrandID ?? 0) == brand && (x.ModelID ?? 0) == model
                && (x.SubModelID ?? 0) == subModel && (x.QualityID ?? 0) == quality && (x.ColorID ?? 0) == color);

        static bool IsReferenced(Store store, int id) =>
            store.Stock.Any(x => x.ProductID == id) || store.Orders.Any(o => o.OrderDetail != null && o.OrderDetail.Any(d => d.ProductID == id));

        static string Done(Action action) { action(); return null; }

        // Applies the change to the stored product; the change returns a refusal or null.
        static ApiResult Change(Store store, int id, Func<ProductModel, string> change, string what)
        {
            var product = Find(store, id);
            if (product == null)
                return ApiResult.Fail("ProductNotFound");
            string refusal = change(product);
            if (refusal != null)
                return ApiResult.Fail(refusal);
            store.Log("Product", "Product " + product.Name + " " + what);
            return ApiResult.Ok();
        }

        static bool Matches(ProductModel p, VariablesFilter f)
        {
            if (f == null)
                return true;
            bool In<T>(List<T> list, Func<T, bool> hit) => list == null || list.Count == 0 || list.Any(hit);
            return In(f.Var_Brands, x => x.ID == p.BrandID) && In(f.Var_Models, x => x.ID == p.ModelID) && In(f.Var_Submodels, x => x.ID == p.SubModelID)
                && In(f.Var_Qualities, x => x.ID == p.QualityID) && In(f.Var_Parttypes, x => x.ID == p.PartTypeID) && In(f.Var_Colors, x => x.ID == p.ColorID);
        }
    }
}
