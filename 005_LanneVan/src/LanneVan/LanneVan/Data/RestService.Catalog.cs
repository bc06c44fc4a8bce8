/*
 * Wraps the backend's catalog, customer-service and tender endpoints as async methods that each
 * return a RestResponseModel instead of throwing. The longer methods serialize the request with
 * Json.NET and POST it through the shared client to Statics.ApiUri plus a fixed route. GetFaqs
 * uses GET with no body. Each then copies Success, Status and StatusDesc from the JSON reply and,
 * when Success is true, may convert one named property into ExpectedObject. The one-line methods
 * hand a route, the request or null, and sometimes a key name to CallApiWithResponse or
 * CallApiWithoutResponse. Exceptions inside the try blocks come back as Success false, Status -1
 * and the exception message.
 */
using System.Net.Http;
using System.Threading.Tasks;
using LanneVan.Models;
using System;
using System.Text;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using LanneVan.Models.Request;
using System.Net.Http.Headers;
using Xamarin.Essentials;

namespace LanneVan.Data
{
    public partial class RestService
    {
        /// <summary>
        /// Every request below goes through this one shared client, so it must be assigned before
        /// any method is called. If it is null, the PostAsync or GetAsync call throws inside the
        /// try, and the method returns Success false, Status -1 and the exception message rather
        /// than failing outright.
        /// </summary>
        HttpClient client;

        /// <summary>
        /// Posts a price edit and reports only the outcome. No payload is read from the reply, so
        /// ExpectedObject is never assigned here and keeps whatever value the newly built model
        /// starts with.
        /// </summary>
        public async Task<RestResponseModel> EditProductPrices(AdminProductsPriceEditArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            // The Uri constructor sits outside the try. If Statics.ApiUri plus the route does not
            // form an absolute URI, the exception reaches the caller directly instead of becoming
            // Status -1. The format string has no placeholders, so the URI is just the plain
            // concatenation.
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/EditProductPrices", string.Empty));

            try
            {
                // Json.NET serializes the argument with default settings. A null argument becomes
                // the JSON text null, which is still posted as the body.
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                // Only a 2xx reply is parsed. For any other status the body is ignored and no
                // field of oRes is written here, so the caller gets the model as constructed, not
                // the Status -1 that the catch path sets.
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    // JObject.Parse throws if the body is not a JSON object, for example an empty
                    // string or a top-level array. The catch then reports that exception's
                    // message.
                    JObject oResJObj = JObject.Parse(strResponse);
                    // GetValue returns null when the reply lacks the key, and calling ToObject on
                    // that null throws. So a reply without Success, Status or StatusDesc ends in
                    // the catch with Success false, even if earlier fields were already copied.
                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();

                }
            }
            catch (Exception ex)
            {
                // The catch replaces all three outcome fields at once, so a partly filled model
                // from the try is overwritten consistently. Network errors, timeouts, parse errors
                // and missing keys all look the same to the caller apart from the message text.
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// Posts the product request and, on a reply with Success true, converts the Product
        /// property into a ProductModel. ExpectedObject is typed loosely, so the caller has to cast
        /// it back to ProductModel.
        /// </summary>
        public async Task<RestResponseModel> GetCustomerProductDetail (CustomerProductDetailRequestArgs ProdData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/GetCustomerProductDetail", string.Empty));

            try
            {
                var json = JsonConvert.SerializeObject(ProdData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    JObject oResJObj = JObject.Parse(strResponse);
                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();

                    // Success is read from the JSON a second time rather than taken from
                    // oRes.Success. Both come from the same token, so they always agree.
                    if (oResJObj.GetValue("Success").ToObject<bool>())
                    {
                        // If Success is true but Product is absent, GetValue returns null and this
                        // call throws. The catch then sets Success false and Status -1, overriding
                        // the true already copied from the reply.
                        var oItem = oResJObj.GetValue("Product").ToObject<ProductModel>();
                        oRes.ExpectedObject = oItem;
                    }
                    else
                    {
                        // Setting ExpectedObject to null on a server-side failure lets callers
                        // rely on it being empty whenever Success is false, at least on this path.
                        oRes.ExpectedObject = null;
                    }

                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// Same flow as GetCustomerProductDetail, but the Products property is converted into one
        /// PagedProductListModel. GetCustomerProductsWithFilter takes the same argument type but
        /// goes through CallApiWithResponse with the key Products.
        /// </summary>
        public async Task<RestResponseModel> AdminGetProductsWithFilter(CustomerProductsFiltersRequestArgs Filters)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/AdminGetProductsWithFilter", string.Empty));

            try
            {
                var json = JsonConvert.SerializeObject(Filters);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    JObject oResJObj = JObject.Parse(strResponse);
                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();

                    // A false Success leaves ExpectedObject null, while Status and StatusDesc
                    // still carry the server's values, so callers can show StatusDesc to the user.
                    if (oResJObj.GetValue("Success").ToObject<bool>())
                    {
                        var oItem = oResJObj.GetValue("Products").ToObject<PagedProductListModel>();
                        oRes.ExpectedObject = oItem;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// Delegates to CallApiWithResponse with the route, the request and the key "Brand". The
        /// route here omits the "/api/" segment the longer methods write out, so how the final URL
        /// is formed is up to that helper.
        /// </summary>
        public async Task<RestResponseModel> AddOrEditBrand(AddOrEditBrandRequest ItemData)
        {
            return await CallApiWithResponse("Products/AddOrEditBrand", ItemData, "Brand");
        }

        /// <summary>
        /// Same delegation as AddOrEditBrand, passing the key "Model" with the model request.
        /// </summary>
        public async Task<RestResponseModel> AddOrEditModel(AddOrEditModelRequest ItemData)
        {
            return await CallApiWithResponse("Products/AddOrEditModel", ItemData, "Model");
        }

        /// <summary>
        /// Delegates with the key "SubModel"; the route and key follow the same naming as the brand
        /// and model editors.
        /// </summary>
        public async Task<RestResponseModel> AddOrEditSubModel(AddOrEditSubModelRequest ItemData)
        {
            return await CallApiWithResponse("Products/AddOrEditSubModel", ItemData, "SubModel");
        }

        /// <summary>
        /// Delegates with the key "Color".
        /// </summary>
        public async Task<RestResponseModel> AddOrEditColor(AddOrEditColorRequest ItemData)
        {
            return await CallApiWithResponse("Products/AddOrEditColor", ItemData, "Color");
        }

        /// <summary>
        /// Takes an AddOrEditQualityType object directly rather than a type ending in Request like
        /// most of its siblings, and passes the key "QualityType".
        /// </summary>
        public async Task<RestResponseModel> AddOrEditQualityType(AddOrEditQualityType ItemData)
        {
            return await CallApiWithResponse("Products/AddOrEditQualityType", ItemData, "QualityType");
        }

        public async Task<RestResponseModel> AddOrEditProductCategory(AddOrEditProductCategoryRequestArgs ItemData)
        {
            // The key passed is "Category" while the route and argument mention ProductCategory,
            // so the key does not simply repeat the route name.
            return await CallApiWithResponse("Products/AddOrEditProductCategory", ItemData, "Category");
        }

        /// <summary>
        /// Takes an AddOrEditPartType object and passes the key "PartType".
        /// </summary>
        public async Task<RestResponseModel> AddOrEditPartType(AddOrEditPartType ItemData)
        {
            return await CallApiWithResponse("Products/AddOrEditPartType", ItemData, "PartType");
        }

        /// <summary>
        /// The route is GetCustomerProducts, not the method's own name. The key Products is also
        /// used by GetCustomerFavorites and GetProductViewHistory.
        /// </summary>
        public async Task<RestResponseModel> GetCustomerProductsWithFilter(CustomerProductsFiltersRequestArgs ItemData)
        {
            return await CallApiWithResponse("Products/GetCustomerProducts", ItemData, "Products");
        }

        /// <summary>
        /// Uses CallApiWithoutResponse, so no key name is given. The result depends entirely on
        /// what that helper builds from the reply.
        /// </summary>
        public async Task<RestResponseModel> AdminEditProductVisibleGroups (AdminSetProductGroupsArgs ItemData)
        {
            return await CallApiWithoutResponse("Products/AdminEditProductVisibleGroups", ItemData);
        }

        /// <summary>
        /// Passes null as the request body. AdminGetCategories and GetCategories both pass the key
        /// Categories but call different routes, GetAdminCategories and GetCategories.
        /// </summary>
        public async Task<RestResponseModel> AdminGetCategories()
        {
            return await CallApiWithResponse("Products/GetAdminCategories", null, "Categories");
        }

        /// <summary>
        /// The list getters from here down to GetCategories all pass null as the request, and
        /// differ only in route and key.
        /// </summary>
        public async Task<RestResponseModel> GetBrands()
        {
            return await CallApiWithResponse("Products/GetBrands", null, "Brands");
        }

        public async Task<RestResponseModel> GetModels()
        {
            return await CallApiWithResponse("Products/GetModels", null, "Models");
        }

        public async Task<RestResponseModel> GetSubModels()
        {
            return await CallApiWithResponse("Products/GetSubModels", null, "SubModels");
        }

        public async Task<RestResponseModel> GetColors()
        {
            return await CallApiWithResponse("Products/GetColors", null, "Colors");
        }

        public async Task<RestResponseModel> GetPartTypes()
        {
            return await CallApiWithResponse("Products/GetPartTypes", null, "PartTypes");
        }

        public async Task<RestResponseModel> GetProductQualities()
        {
            return await CallApiWithResponse("Products/GetProductQualities", null, "ProductQualities");
        }

        public async Task<RestResponseModel> GetCategories()
        {
            return await CallApiWithResponse("Products/GetCategories", null, "Categories");
        }

        /// <summary>
        /// The key is passed as "ProducTags", exactly as written, and does not repeat the route
        /// name.
        /// </summary>
        public async Task<RestResponseModel> GetProductTags()
        {
            return await CallApiWithResponse("Products/GetProductTags", null, "ProducTags");
        }

        /// <summary>
        /// Reuses CustomerProductsFiltersRequestArgs, the same filter type as the product list
        /// methods, with the key Products.
        /// </summary>
        public async Task<RestResponseModel> GetCustomerFavorites(CustomerProductsFiltersRequestArgs Filters)
        {
            return await CallApiWithResponse("Products/GetCustomerFavorites", Filters, "Products");
        }

        /// <summary>
        /// Sends a GetCacheRequestArgs and passes the key "Cache"; what the cached value holds is
        /// not visible here.
        /// </summary>
        public async Task<RestResponseModel> GetVariableCache(GetCacheRequestArgs input)
        {
            return await CallApiWithResponse("Products/GetVariableCache", input, "Cache");
        }

        /// <summary>
        /// Records a product view through CallApiWithoutResponse, so no key name is passed.
        /// </summary>
        public async Task<RestResponseModel> AddProductViewHistory(EditProductViewHistoryRequestArgs ItemData)
        {
            return await CallApiWithoutResponse("Products/AddProductViewHistory", ItemData);
        }

        /// <summary>
        /// Sends account details as the request and passes the key Products, the same key the
        /// customer product list uses.
        /// </summary>
        public async Task<RestResponseModel> GetProductViewHistory(AccountDetailsRequestArgs ItemData)
        {
            return await CallApiWithResponse("Products/GetProductViewHistory", ItemData, "Products");
        }

        /// <summary>
        /// Submits a rating through CallApiWithoutResponse; no key name is passed.
        /// </summary>
        public async Task<RestResponseModel> AddProductRating(ProductRatingRequestArgs ItemData)
        {
            return await CallApiWithoutResponse("Products/AddProductRating", ItemData);
        }

        /// <summary>
        /// Passes the key "ProductReviews" along with the review request.
        /// </summary>
        public async Task<RestResponseModel> GetProductReviewsByProductID(ProductReviewRequestArgs ItemData)
        {
            return await CallApiWithResponse("Products/GetProductReviewsByProductID", ItemData, "ProductReviews");
        }

        /// <summary>
        /// GetFaqs is the only method here that sends GET, so nothing is serialized. When Success
        /// is true, the FAQs array is converted to List&lt;FaqModel&gt;.
        /// </summary>
        public async Task<RestResponseModel> GetFaqs()
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/CustomerService/GetFaqList", string.Empty));

            try
            {
                HttpResponseMessage response = null;
                // GetAsync carries no request content, so any filtering would have to be in the
                // route, and this route has none.
                response = await client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    JObject oResJObj = JObject.Parse(strResponse);
                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();

                    if (oResJObj.GetValue("Success").ToObject<bool>())
                    {
                        // A reply with Success true but no FAQs key throws here, and the catch
                        // turns the result into Success false and Status -1.
                        var lstFaqs = oResJObj.GetValue("FAQs").ToObject<List<FaqModel>>();
                        oRes.ExpectedObject = lstFaqs;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// Converts the News array to List&lt;NewsModel&gt; before copying the outcome fields, the
        /// reverse of the catalog methods. If that conversion throws, Success, Status and
        /// StatusDesc are never copied from the reply, and the catch fills them instead.
        /// </summary>
        public async Task<RestResponseModel> GetNews(GetNewsListRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/CustomerService/GetNewsList", string.Empty));

            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    JObject oResJObj = JObject.Parse(strResponse);

                    // An empty JSON array under News yields an empty list, not null, so callers
                    // can tell "no news" from a failed call.
                    if(oResJObj.GetValue("Success").ToObject<bool>())
                    {
                        var lstNews = oResJObj.GetValue("News").ToObject<List<NewsModel>>();
                        oRes.ExpectedObject = lstNews;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    // These three assignments run after the payload step. On a parse failure of
                    // News they are skipped, which is harmless because the catch sets all three.
                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();

                    
                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// Posts the feedback query and converts Feedbacks into List&lt;FeedbackModel&gt; when
        /// Success is true, using the same payload-first order as GetNews.
        /// </summary>
        public async Task<RestResponseModel> GetFeedbacks(GetFeedbackListRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/CustomerService/GetFeedbacks", string.Empty));

            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    JObject oResJObj = JObject.Parse(strResponse);

                    if (oResJObj.GetValue("Success").ToObject<bool>())
                    {
                        // The conversion target must match the server's Feedbacks items. A
                        // property Json.NET cannot convert, such as text where a number is
                        // expected, throws and ends in the catch.
                        var lstNews = oResJObj.GetValue("Feedbacks").ToObject<List<FeedbackModel>>();
                        oRes.ExpectedObject = lstNews;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();


                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// Posts the message query and converts FeedbackMessages into
        /// List&lt;FeedbackMessagesModel&gt; on success. It follows the same order and failure
        /// handling as GetFeedbacks.
        /// </summary>
        public async Task<RestResponseModel> GetFeedbackMessages(GetFeedbackMessagesRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/CustomerService/GetFeedbackMessages", string.Empty));

            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    JObject oResJObj = JObject.Parse(strResponse);

                    if (oResJObj.GetValue("Success").ToObject<bool>())
                    {
                        var lstNews = oResJObj.GetValue("FeedbackMessages").ToObject<List<FeedbackMessagesModel>>();
                        oRes.ExpectedObject = lstNews;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();


                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// Reads only the outcome fields. On a false Success, ExpectedObject is set to null; on a
        /// true Success it is not touched and keeps whatever the new model starts with.
        /// </summary>
        public async Task<RestResponseModel> AddorEditFeedback(AddOrEditFeedbackRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/CustomerService/AddOrEditFeedback", string.Empty));

            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    JObject oResJObj = JObject.Parse(strResponse);

                    // Success is read here and again below. A missing key throws on this first
                    // read, before any field is copied.
                    if (!oResJObj.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();


                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// Same outcome-only handling as AddorEditFeedback, posting to SetFeedbackStatus. The
        /// response carries no payload that this method reads.
        /// </summary>
        public async Task<RestResponseModel> SetFeedbackStatus(SetFeedbackStatusRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/CustomerService/SetFeedbackStatus", string.Empty));

            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    JObject oResJObj = JObject.Parse(strResponse);

                    if (!oResJObj.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();


                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// Posts to the Tender route although the method name says InvestingOrder, and the argument
        /// type is SetTenderOrderStatusRequestArgs. Outcome fields are copied first, then
        /// ExpectedObject is nulled on failure.
        /// </summary>
        public async Task<RestResponseModel> SetInvestingOrderStatus(SetTenderOrderStatusRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Tender/SetInvestingOrderStatus", string.Empty));

            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    JObject oResJObj = JObject.Parse(strResponse);

                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();


                    // This check runs after the copy above, so oRes.Success already holds the same
                    // value that is read again here.
                    if (!oResJObj.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }


                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// Cancels an order through the Tender route, with the same outcome-first handling as
        /// SetInvestingOrderStatus. Nothing is read into ExpectedObject on success.
        /// </summary>
        public async Task<RestResponseModel> CancelInvestingOrder(CancelInvestingOrderRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Tender/CancelInvestingOrder", string.Empty));

            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    JObject oResJObj = JObject.Parse(strResponse);

                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();


                    if (!oResJObj.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }


                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// On Success true, converts the TenderOrder property into a single InvestingOrdersModel.
        /// This is the same model type that GetTenderOrders returns in a list.
        /// </summary>
        public async Task<RestResponseModel> GetTenderOrderDetails(GetTenderOrderDetailsRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Tender/GetTenderOrderDetails", string.Empty));

            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    JObject oResJObj = JObject.Parse(strResponse);

                    if (oResJObj.GetValue("Success").ToObject<bool>())
                    {
                        // This runs before the outcome fields are copied. If TenderOrder is
                        // missing or cannot be converted, the method returns the catch values
                        // rather than the server's Status.
                        var oItem = oResJObj.GetValue("TenderOrder").ToObject<InvestingOrdersModel>();
                        oRes.ExpectedObject = oItem;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();


                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// Marks a shipment as received. Like the other setters it only nulls ExpectedObject on
        /// failure and copies the outcome fields afterwards.
        /// </summary>
        public async Task<RestResponseModel> SetTenderOrderShipmentReceived(SetTenderOrderShipmentReceivedRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Tender/SetTenderOrderShipmentReceived", string.Empty));

            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    JObject oResJObj = JObject.Parse(strResponse);

                    if (!oResJObj.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();


                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// On success, converts TenderOrders into List&lt;InvestingOrdersModel&gt;. The filtering
        /// is decided by the GetTenderOrdersRequestArgs sent in the body.
        /// </summary>
        public async Task<RestResponseModel> GetTenderOrders(GetTenderOrdersRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Tender/GetTenderOrders", string.Empty));

            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    JObject oResJObj = JObject.Parse(strResponse);

                    if (oResJObj.GetValue("Success").ToObject<bool>())
                    {
                        // A reply with Success true and an empty TenderOrders array gives an empty
                        // list, which callers must handle separately from a null ExpectedObject.
                        var lstOrders = oResJObj.GetValue("TenderOrders").ToObject<List<InvestingOrdersModel>>();
                        oRes.ExpectedObject = lstOrders;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();


                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// Reads the same TenderOrders key into the same list type as GetTenderOrders. It differs
        /// only in route and argument type, so both lists can be shown with the same model.
        /// </summary>
        public async Task<RestResponseModel> GetTenderOrdersForSupplier(GetSupplierTenderOrderRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Tender/GetTenderOrdersForSupplier", string.Empty));

            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    JObject oResJObj = JObject.Parse(strResponse);

                    if (oResJObj.GetValue("Success").ToObject<bool>())
                    {
                        var lstOrders = oResJObj.GetValue("TenderOrders").ToObject<List<InvestingOrdersModel>>();
                        oRes.ExpectedObject = lstOrders;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();


                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// Adds or edits a shipment and copies only the three outcome fields. ExpectedObject is not
        /// assigned on either branch, and a non-2xx reply leaves the model as constructed.
        /// </summary>
        public async Task<RestResponseModel> AddOrEditTenderOrderShipment(AddOrEditTenderOrderShipmentRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Tender/AddOrEditTenderOrderShipment", string.Empty));

            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {

                    string strResponse = await response.Content.ReadAsStringAsync();
                    JObject oResJObj = JObject.Parse(strResponse);

                    // With no payload to read, these three reads are the only places a malformed
                    // reply can throw after parsing. Each relies on the key being present.
                    oRes.Success = oResJObj.GetValue("Success").ToObject<bool>();
                    oRes.Status = oResJObj.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = oResJObj.GetValue("StatusDesc").ToObject<string>();


                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }
    }
}
