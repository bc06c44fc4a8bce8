// Stand-in for the LanneVan server: shop-side browsing (stream, interests, catalogue, search, QR, product page, favourites).
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class BrowseEndpoints
    {
        public static void Map(WebApplication app)
        {
            // an account's stream holds the posts meant for its groups; the management list (no account) holds all
            ApiRoutes.Map<GetAccountStreamRequestArgs>(app, "Stream/GetAccountStream", (req, store, ctx) =>
            {
                int accountId = req.AccountID > 0 ? req.AccountID : req.ViewerAccountID;
                var posts = store.Stream.Where(x => accountId == 0 || store.Reaches(store.StreamTargets.Where(t => t.StreamID == x.ID).Select(t => t.GroupID), accountId));
                return ApiResult.Ok("Stream", Page(posts.OrderByDescending(x => x.ID), req.CurrentPage, req.PageSize).ToList());
            });

            ApiRoutes.Map<CommentStreamRequestArgs>(app, "Stream/GetStreamComments", (req, store, ctx) =>
                ApiResult.Ok("Comments", store.StreamComments.Where(x => x.StreamID == req.StreamID).OrderBy(x => x.CommentDate).ToList()));

            ApiRoutes.Map<CommentStreamRequestArgs>(app, "Stream/CommentStream", (req, store, ctx) =>
            {
                var stream = store.Stream.FirstOrDefault(x => x.ID == req.StreamID);
                var account = store.FindAccount(req.ViewerAccountID > 0 ? req.ViewerAccountID : req.AccountID);
                if (stream == null || account == null)
                    return ApiResult.Fail("StreamNotFound");
                if (string.IsNullOrWhiteSpace(req.Comment))
                    return ApiResult.Fail("EmptyComment");
                var comment = new StreamCommentModel { ID = store.StreamComments.Select(x => x.ID).DefaultIfEmpty().Max() + 1, StreamID = stream.ID, UserName = ((account.Account.Name ?? "") + " " + (account.Account.SurName ?? "")).Trim(), Comment = req.Comment.Trim(), CommentDate = DateTime.UtcNow };
                store.StreamComments.Add(comment);
                stream.DefaultComment = comment;
                return ApiResult.Ok();
            });

            ApiRoutes.Map<AccountDetailsRequestArgs>(app, "Account/GetAccountInterests", (req, store, ctx) =>
            {
                if (store.FindAccount(req.AccountID) == null)
                    return ApiResult.Fail("AccountNotFound");
                return ApiResult.Ok("Interests", store.Interests.TryGetValue(req.AccountID, out var interests) ? interests : new VariablesModel());
            });

            ApiRoutes.Map(app, "Products/GetBrands", (store, ctx) => ApiResult.Ok("Brands", store.Variables.Var_Brands));
            ApiRoutes.Map(app, "Products/GetPartTypes", (store, ctx) => ApiResult.Ok("PartTypes", store.Variables.Var_Parttypes));
            ApiRoutes.Map(app, "Products/GetCategories", (store, ctx) => ApiResult.Ok("Categories", store.Variables.Var_Categories));

            ApiRoutes.Map<CustomerProductsFiltersRequestArgs>(app, "Products/GetCustomerProducts", (req, store, ctx) =>
            {
                var products = Visible(store, req.CustomerID).Where(x => !req.FeaturedOnly || x.IsFeatured == true);
                var f = req.variablesFilters;
                if (f != null)
                    products = products.Where(x => In(f.Var_Brands?.Select(v => v.ID), x.BrandID) && In(f.Var_Models?.Select(v => v.ID), x.ModelID)
                        && In(f.Var_Submodels?.Select(v => v.ID), x.SubModelID) && In(f.Var_Parttypes?.Select(v => v.ID), x.PartTypeID)
                        && In(f.Var_Qualities?.Select(v => v.ID), x.QualityID) && In(f.Var_Colors?.Select(v => v.ID), x.ColorID)
                        && In(f.Var_Categories?.Select(v => v.ID), store.Variables.Var_Parttypes?.FirstOrDefault(p => p.ID == x.PartTypeID)?.CategoryID));
                foreach (var filter in req.Filters ?? new List<CustomerProductsFilter>())
                    products = products.Where(x => string.Equals(Field(x, filter.FieldName)?.ToString(), filter.Value, StringComparison.OrdinalIgnoreCase));
                var sort = typeof(ProductModel).GetProperty(req.SortData?.FieldName ?? "");
                if (sort != null)
                    products = req.SortData.IsDescending ? products.OrderByDescending(x => sort.GetValue(x)) : products.OrderBy(x => sort.GetValue(x));
                return ApiResult.Ok("Products", Page(products, req.CurrentPage, req.PageSize).ToList());
            });

            ApiRoutes.Map<CustomerProductDetailRequestArgs>(app, "Products/GetCustomerProductDetail", (req, store, ctx) =>
            {
                var product = Visible(store, req.CustomerID).FirstOrDefault(x => x.ID == req.ProductID);
                if (product == null)
                    return ApiResult.Fail("ProductNotFound");
                var reviews = store.ProductReviews.Where(x => x.ProductID == product.ID && !x.IsDeleted).ToList();
                product.ProductReviews = new ProductReviewsDisplayModel
                {
                    ProductID = product.ID,
                    ReviewsCount = reviews.Count,
                    CommentCount = reviews.Count(x => !string.IsNullOrEmpty(x.Comment)),
                    ReviewsTotal = reviews.Count == 0 ? 0 : reviews.Average(Rating)
                };
                return ApiResult.Ok("Product", product);
            });

            ApiRoutes.Map<ProductReviewRequestArgs>(app, "Products/GetProductReviewsByProductID", (req, store, ctx) =>
            {
                var reviews = store.ProductReviews.Where(x => x.ProductID == req.ProductID && !x.IsDeleted).OrderByDescending(x => x.CreatedDate).ToList();
                return ApiResult.Ok("ProductReviews", new ProductReviewPageModel { ProductReviews = Page(reviews, req.CurrentPage, req.PageSize).ToList(), CurrentPage = req.CurrentPage, PageSize = req.PageSize, ItemsCount = reviews.Count });
            });

            ApiRoutes.Map<EditProductViewHistoryRequestArgs>(app, "Products/AddProductViewHistory", (req, store, ctx) =>
            {
                if (store.FindAccount(req.AccountID) == null || !store.Products.Any(x => x.ID == req.ProductID))
                    return ApiResult.Fail("NotFound");
                if (!store.ProductViews.TryGetValue(req.AccountID, out var views))
                    store.ProductViews[req.AccountID] = views = new List<int>();
                views.Remove(req.ProductID);
                views.Insert(0, req.ProductID);
                return ApiResult.Ok();
            });

            ApiRoutes.Map<AccountDetailsRequestArgs>(app, "Products/GetProductViewHistory", (req, store, ctx) =>
            {
                var ids = store.ProductViews.TryGetValue(req.AccountID, out var views) ? views : new List<int>();
                var visible = Visible(store, req.AccountID).ToList();
                return ApiResult.Ok("Products", ids.Select(id => visible.FirstOrDefault(x => x.ID == id)).Where(x => x != null).ToList());
            });

            ApiRoutes.Map<AddItemToFavoritesRequestArgs>(app, "Cart/AddItemToFavorites", (req, store, ctx) =>
            {
                var product = Visible(store, req.AccountID).FirstOrDefault(x => x.ID == req.ProductID);
                if (store.FindAccount(req.AccountID) == null || product == null)
                    return ApiResult.Fail("NotFound");
                if (!store.Favorites.TryGetValue(req.AccountID, out var list))
                    store.Favorites[req.AccountID] = list = new List<int>();
                list.Remove(req.ProductID);
                if (!req.IsRemove)
                    list.Add(req.ProductID);
                product.IsInFavorites = !req.IsRemove;
                return ApiResult.Ok("Product", product);
            });

            ApiRoutes.Map<SearchProductRequestArgs>(app, "Search/SearchProducts", (req, store, ctx) =>
            {
                var words = (req.SearchText ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var found = Visible(store, req.CustomerID).Where(x => words.Length > 0 && words.All(w =>
                    new[] { x.Name, x.ArticleCode, x.OemCode, x.Brand, x.Model, x.PartType }.Any(s => s != null && s.Contains(w, StringComparison.OrdinalIgnoreCase))));
                return ApiResult.Ok("Products", Page(found, req.CurrentPage, req.PageSize).ToList());
            });

            ApiRoutes.Map<SaveSearchHistoryRequestArgs>(app, "Search/SaveSearchHistory", (req, store, ctx) =>
            {
                if (store.FindAccount(req.UserID) == null || string.IsNullOrWhiteSpace(req.SearchText))
                    return ApiResult.Fail("InvalidSearch");
                store.SearchHistory.RemoveAll(x => x.UserID == req.UserID && x.SearchText == req.SearchText);
                store.SearchHistory.Add(new SearchHistoryModel { ID = store.SearchHistory.Select(x => x.ID).DefaultIfEmpty().Max() + 1, UserID = req.UserID, SearchText = req.SearchText });
                return ApiResult.Ok();
            });

            ApiRoutes.Map<SearchHistoryRequestArgs>(app, "Search/GetSearchHistory", (req, store, ctx) =>
                ApiResult.Ok("SearchHistory", new SearchResponseModel { History = History(store, req.UserID), Discovery = store.SearchDiscovery }));

            ApiRoutes.Map<AppSettingsRequest>(app, "Search/GetSearchDiscovery", (req, store, ctx) =>
                ApiResult.Ok("SearchHistory", new SearchResponseModel { History = new List<SearchHistoryModel>(), Discovery = store.SearchDiscovery }));

            ApiRoutes.Map<SearchHistoryRequestArgs>(app, "Search/ClearSearchHistory", (req, store, ctx) =>
            {
                store.SearchHistory.RemoveAll(x => x.UserID == req.UserID);
                return ApiResult.Ok();
            });

            ApiRoutes.Map<SearchItemsRequestArgs>(app, "Search/SearchQRCode", (req, store, ctx) =>
            {
                var stock = store.Stock.FirstOrDefault(x => string.Equals(x.QRCode, req.QRCode?.Trim(), StringComparison.OrdinalIgnoreCase));
                var product = stock == null ? null : store.Products.FirstOrDefault(x => x.ID == stock.ProductID && !x.IsDeleted);
                if (product == null)
                    return ApiResult.Ok("InvestingItem", null);
                return ApiResult.Ok("InvestingItem", new SearchQRCodeModel { ID = stock.ID, InvestingType = "Stock", InvestingObject = product });
            });
        }

        static IEnumerable<ProductModel> Visible(Store store, int accountId)
        {
            var favorites = store.Favorites.TryGetValue(accountId, out var list) ? list : new List<int>();
            foreach (var product in store.Products.Where(x => x.IsPublished == true && x.IsApproved == true && !x.IsDeleted
                && store.Reaches(store.ProductGroups.TryGetValue(x.ID, out var groups) ? groups : null, accountId)))
            {
                var copy = Store.Copy<ProductModel>(product);
                copy.IsInFavorites = favorites.Contains(copy.ID);
                yield return copy;
            }
        }

        static List<SearchHistoryModel> History(Store store, int userId) =>
            store.SearchHistory.Where(x => x.UserID == userId).OrderByDescending(x => x.ID).Take(7).ToList();

        static double Rating(ProductReviewsModel r)
        {
            var values = new[] { r.Rating1, r.Rating2, r.Rating3, r.Rating4, r.Rating5 }.Where(v => v.HasValue).Select(v => v.Value).ToList();
            return values.Count == 0 ? 0 : values.Average();
        }

        static bool In(IEnumerable<int> ids, int? value) => ids == null || !ids.Any() || (value.HasValue && ids.Contains(value.Value));

        static object Field(ProductModel product, string name) => typeof(ProductModel).GetProperty(name ?? "")?.GetValue(product);

        static IEnumerable<T> Page<T>(IEnumerable<T> items, int page, int size) =>
            size <= 0 ? items : items.Skip(Math.Max(page - 1, 0) * size).Take(size);
    }
}
