// Stand-in for the LanneVan server: the Operation menu's catalogue master data (categories, part types, brands, models, sub-models, qualities, colours).
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class OperationsEndpoints
    {
        public static void Map(WebApplication app)
        {
            ApiRoutes.Map(app, "Products/GetAdminCategories", (store, ctx) => ApiResult.Ok("Categories", Vars(store).Var_Categories.OrderBy(x => x.MenuOrder).ToList()));
            ApiRoutes.Map(app, "Products/GetModels", (store, ctx) => ApiResult.Ok("Models", Vars(store).Var_Models));

            // a category carries its parent's name, kept for every category when one is saved
            ApiRoutes.Map<AddOrEditProductCategoryRequestArgs>(app, "Products/AddOrEditProductCategory", (req, store, ctx) =>
            {
                var categories = Vars(store).Var_Categories;
                if (req.Category != null)
                    req.Category.ParentName = categories.FirstOrDefault(x => x.ID == req.Category.ParentID)?.Name;
                var result = Save(store, "Category", categories, req.Category, req.IsEdit, x => x.ID, (x, id) => x.ID = id, x => x.Name);
                categories.ForEach(x => x.ParentName = categories.FirstOrDefault(p => p.ID == x.ParentID)?.Name);
                return result;
            });
            ApiRoutes.Map<AddOrEditPartType>(app, "Products/AddOrEditPartType", (req, store, ctx) =>
                Save(store, "PartType", Vars(store).Var_Parttypes, req.PartTypeData, req.IsEdit, x => x.ID, (x, id) => x.ID = id, x => x.Name));
            ApiRoutes.Map<AddOrEditBrandRequest>(app, "Products/AddOrEditBrand", (req, store, ctx) =>
                Save(store, "Brand", Vars(store).Var_Brands, req.BrandData, req.IsEdit, x => x.ID, (x, id) => x.ID = id, x => x.Name));
            ApiRoutes.Map<AddOrEditModelRequest>(app, "Products/AddOrEditModel", (req, store, ctx) =>
                req.ModelData != null && !Vars(store).Var_Brands.Any(x => x.ID == req.ModelData.BrandID) ? ApiResult.Fail("BrandNotFound") :
                Save(store, "Model", Vars(store).Var_Models, req.ModelData, req.IsEdit, x => x.ID, (x, id) => x.ID = id, x => x.Name));
            ApiRoutes.Map<AddOrEditSubModelRequest>(app, "Products/AddOrEditSubModel", (req, store, ctx) =>
                req.SubModelData != null && !Vars(store).Var_Models.Any(x => x.ID == req.SubModelData.ModelID) ? ApiResult.Fail("ModelNotFound") :
                Save(store, "SubModel", Vars(store).Var_Submodels, req.SubModelData, req.IsEdit, x => x.ID, (x, id) => x.ID = id, x => x.Name));
            ApiRoutes.Map<AddOrEditQualityType>(app, "Products/AddOrEditQualityType", (req, store, ctx) =>
                Save(store, "QualityType", Vars(store).Var_Qualities, req.QualityTypeData, req.IsEdit, x => x.ID, (x, id) => x.ID = id, x => x.Name));
            ApiRoutes.Map<AddOrEditColorRequest>(app, "Products/AddOrEditColor", (req, store, ctx) =>
                Save(store, "Color", Vars(store).Var_Colors, req.ColorData, req.IsEdit, x => x.ID, (x, id) => x.ID = id, x => x.Name));

            ApiRoutes.Map(app, "Admin/GetAdminStats", (store, ctx) =>
            {
                var products = store.Products.Where(x => !x.IsDeleted).ToList();
                int inStock = products.Count(x => ProductsEndpoints.IsInStock(store, x.ID));
                int Accounts(int type) => store.Accounts.Count(x => !x.IsGuest && x.Account.TypeID == type);
                var orders = store.Orders.Where(x => x.StatusID >= BuyingEndpoints.PaymentWaiting).ToList();
                return ApiResult.Ok("Stats", new AdminStatsModel
                {
                    ProductsCount = products.Count, StockCount = inStock, OutofStockCount = products.Count - inStock,
                    SupplierCount = Accounts(3), CustomerCount = Accounts(2), ResellerCount = Accounts(4),
                    TenderCount = store.Tenders.Count, OfferCount = store.SelfOffers.Count, SampleCount = store.Samples.Count,
                    OrderCount = orders.Count(x => x.StatusID < BuyingEndpoints.Shipped && x.StatusID != BuyingEndpoints.Cancelled),
                    OrderShippedCount = orders.Count(x => x.StatusID == BuyingEndpoints.Shipped),
                    OrderClosed = orders.Count(x => x.StatusID == BuyingEndpoints.Delivered || x.StatusID == BuyingEndpoints.Complete)
                });
            });
            ApiRoutes.Map<GetAdminStreamRequestArgs>(app, "Stream/GetAdminStream", (req, store, ctx) =>
            {
                var logs = store.AdminLogs.OrderByDescending(x => x.LogDate).ThenByDescending(x => x.ID);
                return ApiResult.Ok("Stream", (req.PageSize > 0 ? logs.Skip((Math.Max(req.CurrentPage, 1) - 1) * req.PageSize).Take(req.PageSize) : logs).ToList());
            });

            ApiRoutes.Map(app, "Stream/GetStreamTypes", (store, ctx) => ApiResult.Ok("StreamTypes", store.StreamTypes));
            ApiRoutes.Map<NewStreamPostRequestArgs>(app, "Stream/NewStreamPost", (req, store, ctx) =>
            {
                var post = req.Stream;
                if (post == null || string.IsNullOrWhiteSpace(post.StreamContent))
                    return ApiResult.Fail("Form.FillRequiredField");
                if (!store.StreamTypes.Any(x => x.ID == post.StreamTypeID))
                    return ApiResult.Fail("StreamTypeNotFound");
                if (req.Groups == null || req.Groups.Count == 0 || req.Groups.Any(g => !store.AccountGroups.Any(x => x.ID == g.GroupID)))
                    return ApiResult.Fail("GroupNotFound");
                var stored = new StreamModel { ID = store.NextIdFrom("Stream", store.Stream.Select(x => x.ID)), StreamTypeID = post.StreamTypeID, StreamContent = post.StreamContent.Trim(), ProductName = post.ProductName, Rating = post.Rating, CreatedAt = DateTime.UtcNow };
                if (!string.IsNullOrWhiteSpace(post.DefaultComment?.Comment))
                {
                    stored.DefaultComment = new StreamCommentModel { ID = store.StreamComments.Select(x => x.ID).DefaultIfEmpty().Max() + 1, StreamID = stored.ID, UserName = "LanneVan", Comment = post.DefaultComment.Comment.Trim(), CommentDate = DateTime.UtcNow };
                    store.StreamComments.Add(stored.DefaultComment);
                }
                store.Stream.Add(stored);
                store.StreamTargets.AddRange(req.Groups.Select(g => new StreamTargetsGroupModel { StreamID = stored.ID, GroupID = g.GroupID }));
                store.Log("Stream", "Stream post: " + stored.StreamContent);
                return ApiResult.Ok();
            });
            ApiRoutes.Map(app, "Products/GetProducts", (store, ctx) => ApiResult.Ok("Products", store.Products.Where(x => !x.IsDeleted).ToList()));

            ApiRoutes.Map<GetMultiLangVariantDataRequest>(app, "Products/GetMLVariantData", (req, store, ctx) =>
            {
                var v = Vars(store);
                string name = req.PartID > 0 ? v.Var_Parttypes.FirstOrDefault(x => x.ID == req.PartID)?.Name
                    : req.QualityID > 0 ? v.Var_Qualities.FirstOrDefault(x => x.ID == req.QualityID)?.Name
                    : req.ColorID > 0 ? v.Var_Colors.FirstOrDefault(x => x.ID == req.ColorID)?.Name
                    : v.Var_Categories.FirstOrDefault(x => x.ID == req.CategoryID)?.Name;
                return name == null ? ApiResult.Fail("VariantNotFound") : ApiResult.Ok("MLData", new MultiLanguageVariantDataModel { Path = name });
            });
        }

        static VariablesModel Vars(Store store)
        {
            var v = store.Variables;
            v.Var_Categories ??= new List<CategoriesModel>();
            v.Var_Parttypes ??= new List<PartTypeModel>();
            v.Var_Brands ??= new List<BrandModel>();
            v.Var_Models ??= new List<ModelModel>();
            v.Var_Submodels ??= new List<SubModelModel>();
            v.Var_Qualities ??= new List<QualityTypeModel>();
            v.Var_Colors ??= new List<ColorModel>();
            return v;
        }

        // Adds the item under a new id, or replaces the stored one with the same id; the answer carries the stored item.
        static ApiResult Save<T>(Store store, string kind, List<T> list, T item, bool isEdit, Func<T, int> id, Action<T, int> setId, Func<T, string> name) where T : class
        {
            if (item == null || string.IsNullOrWhiteSpace(name(item)))
                return ApiResult.Fail("Form.FillRequiredField");
            var copy = Store.Copy<T>(item);
            if (isEdit)
            {
                int index = list.FindIndex(x => id(x) == id(copy));
                if (index < 0)
                    return ApiResult.Fail(kind + "NotFound");
                list[index] = copy;
            }
            else
            {
                setId(copy, store.NextIdFrom(kind, list.Select(id)));
                list.Add(copy);
            }
            return ApiResult.Ok(kind, copy);
        }
    }
}
