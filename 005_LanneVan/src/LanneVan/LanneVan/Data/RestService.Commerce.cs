/*
 * Wraps the tender, stream, payment, store, cart, balance and order endpoints of the backend API,
 * and each method returns a RestResponseModel. Most methods delegate to CallApiWithResponse or
 * CallApiWithoutResponse with IsLocalized set to false, so no Accept-Language header is sent and
 * ExpectedObject holds an untyped JSON token. The other methods build the request inline on the
 * shared client and deserialize the payload into typed models such as List<InvestingModel> or
 * OrderModel. Every path catches exceptions and reports them as Success false, Status -1 and the
 * exception message, so callers check Success instead of catching.
 */
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace LanneVan.Data
{
    public partial class RestService
    {
        #region Investing

        /// <summary>
        /// Posts the tender query as JSON and, when the reply reports success, deserializes the
        /// "Products" array into a List&lt;InvestingProductModel&gt; stored in ExpectedObject.
        /// Callers can cast ExpectedObject to that list only after checking Success, because on a
        /// failed reply it is null.
        /// </summary>
        public async Task<RestResponseModel> GetAllProductsForTender(GetTenderDetailsRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            // The path part carries no format placeholder, so the extra empty argument adds
            // nothing and the URI is the configured base followed by the tender path.
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Tender/GetAllProductsForTender", string.Empty));

            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(ItemData), Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                // Posts directly on the shared client instead of through PostApi, so no
                // HttpRequestMessage is built and no Accept-Language header is added.
                response = await client.PostAsync(uri, content);

                // A non-success HTTP status skips every assignment below, so the caller gets the
                // model as constructed; the helper-based methods report the same situation as
                // Status -1.
                if (response.IsSuccessStatusCode)
                {
                    string value = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(value);

                    // JObject.GetValue returns null for an absent key, so a reply without
                    // "Success", "Status", "StatusDesc" or, on success, "Products" makes ToObject
                    // throw, and the catch reports it as Status -1.
                    if (o.GetValue("Success").ToObject<bool>())
                    {
                        List<InvestingProductModel> items = o.GetValue("Products").ToObject<List<InvestingProductModel>>();
                        oRes.ExpectedObject = items;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }
                    // The status fields are copied after the payload, so if "Products" fails to
                    // deserialize, Success is never set from the reply and the catch fills all
                    // three fields instead.
                    oRes.Success = o.GetValue("Success").ToObject<bool>();
                    oRes.Status = o.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<string>();
                }
            }
            catch (Exception ex)
            {
                // Network errors, the 100-second client timeout, malformed JSON and missing keys
                // all end here, and -1 marks a failure raised on this side of the call.
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }

            return oRes;
        }

        /// <summary>
        /// Posts an accept or decline decision and reports only Success, Status and StatusDesc.
        /// ExpectedObject is never given a payload here, so a caller acts on Success and shows
        /// StatusDesc.
        /// </summary>
        public async Task<RestResponseModel> AccepOrDeclineTenderInviation(AcceptOrDeclineTenderInvitationRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Tender/AccepOrDeclineTenderInviation", string.Empty));

            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(ItemData), Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    string value = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(value);

                    if (!o.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }
                    oRes.Success = o.GetValue("Success").ToObject<bool>();
                    oRes.Status = o.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<string>();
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
        /// Sends a new tender definition to the AddTender endpoint. As with the accept or decline
        /// call, no payload comes back, so the outcome is judged from the status triple alone.
        /// </summary>
        public async Task<RestResponseModel> AdminAddTender(AddTenderRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Tender/AddTender", string.Empty));

            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(ItemData), Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    string value = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(value);

                    if (!o.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }
                    oRes.Success = o.GetValue("Success").ToObject<bool>();
                    oRes.Status = o.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<string>();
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
        /// Returns the supplier's invitations as a List&lt;InvestingModel&gt; read from the
        /// "Tenders" key. GetTendersForSupplier takes the same argument type and reads the same key
        /// and model, and differs only in the endpoint.
        /// </summary>
        public async Task<RestResponseModel> GetTenderInvitationsForSupplier(GetTenderInvitationsRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Tender/GetTenderInvitationsForSupplier", string.Empty));

            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(ItemData), Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    string value = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(value);

                    if (o.GetValue("Success").ToObject<bool>())
                    {
                        List<InvestingModel> items = o.GetValue("Tenders").ToObject<List<InvestingModel>>();
                        oRes.ExpectedObject = items;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }
                    oRes.Success = o.GetValue("Success").ToObject<bool>();
                    oRes.Status = o.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<string>();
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
        /// Reads a single "Tender" object rather than a list, so on success ExpectedObject holds
        /// one InvestingModel and must not be cast to a list.
        /// </summary>
        public async Task<RestResponseModel> GetInvitationDetailForSupplier(GetInvitationDetailRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Tender/GetInvitationDetailForSupplier", string.Empty));

            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(ItemData), Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    string value = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(value);

                    if (o.GetValue("Success").ToObject<bool>())
                    {
                        InvestingModel item = o.GetValue("Tender").ToObject<InvestingModel>();
                        oRes.ExpectedObject = item;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }
                    oRes.Success = o.GetValue("Success").ToObject<bool>();
                    oRes.Status = o.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<string>();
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

        public async Task<RestResponseModel> GetTendersForSupplier(GetTenderInvitationsRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Tender/GetTendersForSupplier", string.Empty));

            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(ItemData), Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    string value = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(value);

                    if (o.GetValue("Success").ToObject<bool>())
                    {
                        // The result has the same shape as the invitations list, so code handling
                        // one result can cast the other to the same List<InvestingModel>.
                        List<InvestingModel> items = o.GetValue("Tenders").ToObject<List<InvestingModel>>();
                        oRes.ExpectedObject = items;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }
                    oRes.Success = o.GetValue("Success").ToObject<bool>();
                    oRes.Status = o.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<string>();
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
        /// Posts a supplier's offer on a tender. Only the status triple is filled, and a
        /// non-success HTTP status leaves the model as constructed.
        /// </summary>
        public async Task<RestResponseModel> AddTenderOffer(AddTenderOfferRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Tender/AddTenderOffer", string.Empty));

            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(ItemData), Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    string value = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(value);

                    if (!o.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }
                    oRes.Success = o.GetValue("Success").ToObject<bool>();
                    oRes.Status = o.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<string>();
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

        public async Task<RestResponseModel> GetInvestingSampleShipments(SampleShipmentRequestArgs ItemData)
        {
            // Delegates to the shared helper, so on success ExpectedObject is the untyped
            // "SampleShipment" token rather than a typed model, and a non-success HTTP status
            // comes back as Status -1 with an "HTTP ..." message.
            return await CallApiWithResponse("Tender/GetInvestingSampleShipments", ItemData, "SampleShipment", false);
        }
        #endregion

        #region Stream
        /// <summary>
        /// Used in order to Get Account Stream Posts
        /// Required Account Id
        /// </summary>
        /// <returns>Response string JSON/Error</returns>
        public async Task<RestResponseModel> GetAccountStream(GetAccountStreamRequestArgs ItemData)
        {
            // The helper returns the "Stream" token untyped, so callers convert it themselves, for
            // example with JToken.ToObject.
            return await CallApiWithResponse("Stream/GetAccountStream", ItemData, "Stream", false);
        }

        /// <summary>
        /// Used in order to Get Admin Stream Posts
        /// Required Account Id
        /// </summary>
        /// <returns>Response string JSON/Error</returns>
        public async Task<RestResponseModel> GetAdminStream(GetAdminStreamRequestArgs ItemData)
        {
            // Reads the same "Stream" key as GetAccountStream, so both results can be converted
            // the same way.
            return await CallApiWithResponse("Stream/GetAdminStream", ItemData, "Stream", false);
        }

        /// <summary>
        /// Used in order to Get Stream Types list for drop down list
        /// No Required Parameters
        /// </summary>
        /// <returns>Response string JSON/Error</returns>
        public async Task<RestResponseModel> GetStreamTypes()
        {
            // A null body is serialized by JsonConvert as the JSON literal null, so the endpoint
            // still receives a POST whose body is that literal.
            return await CallApiWithResponse("Stream/GetStreamTypes", null, "StreamTypes", false);
        }

        /// <summary>
        /// Used in order to add a new stream post
        /// Required Title, Post, StreamTypeId, ProductId, AccountId
        /// </summary>
        /// <returns>Response string JSON/Error</returns>
        public async Task<RestResponseModel> NewStreamPost(NewStreamPostRequestArgs ItemData)
        {
            // An empty ResponseKey makes the helper skip the payload lookup, so ExpectedObject is
            // null even when the post succeeds.
            return await CallApiWithResponse("Stream/NewStreamPost", ItemData, "", false);
        }

        /// <summary>
        /// Used in order to like a stream post
        /// </summary>
        /// <returns>Response string JSON/Error</returns>
        public async Task<RestResponseModel> LikeStream(LikeStreamRequestArgs ItemData)
        {
            // The without-response helper fills only the status triple, so ExpectedObject keeps
            // its constructed value.
            return await CallApiWithoutResponse("Stream/LikeStream", ItemData, false);
        }

        // CommentStream
        public async Task<RestResponseModel> CommentStream(CommentStreamRequestArgs ItemData)
        {
            // Posts a comment and returns only the status; GetStreamComments takes the same
            // argument type to read the comment list.
            return await CallApiWithoutResponse("Stream/CommentStream", ItemData, false);
        }

        public async Task<RestResponseModel> GetStreamComments(CommentStreamRequestArgs ItemData)
        {
            // Reuses CommentStreamRequestArgs as the query, so the same argument object can post a
            // comment and then fetch the "Comments" token.
            return await CallApiWithResponse("Stream/GetStreamComments", ItemData, "Comments", false);
        }
        #endregion

        #region Payment
        /// <summary>
        /// Used in order to get payment status details
        /// No Request Parameters Required
        /// </summary>
        /// <returns>Response string JSON/Error</returns>
        public async Task<RestResponseModel> GetPaymentStatuses()
        {
            // This lookup and GetPaymentTypes are the only calls in this class that use GET with
            // no body; every other call posts JSON.
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Order/GetPaymentStatuses", string.Empty));

            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    string value = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(value);
                    // Here the status fields are read before the payload, the reverse of the POST
                    // handlers. If "PaymentStatuses" fails to deserialize, the catch overwrites
                    // the fields with Status -1.
                    oRes.Success = o.GetValue("Success").ToObject<bool>();
                    oRes.Status = o.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<string>();

                    if (o.GetValue("Success").ToObject<bool>())
                    {
                        List<PaymentStatusModel> items = o.GetValue("PaymentStatuses").ToObject<List<PaymentStatusModel>>();
                        oRes.ExpectedObject = items;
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
        /// Used in order to get payment types
        /// No Request Parameters Required
        /// </summary>
        /// <returns>Response string JSON/Error</returns>
        public async Task<RestResponseModel> GetPaymentTypes()
        {
            // Mirrors GetPaymentStatuses but reads "PaymentTypes" into List<PaymentTypesModel>.
            // AdminGetPaymentTypes reads the same key through the helper, so there ExpectedObject
            // is an untyped token and not this list.
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Order/GetPaymentTypes", string.Empty));

            try
            {
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    string value = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(value);
                    oRes.Success = o.GetValue("Success").ToObject<bool>();
                    oRes.Status = o.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<string>();

                    if (o.GetValue("Success").ToObject<bool>())
                    {
                        List<PaymentTypesModel> items = o.GetValue("PaymentTypes").ToObject<List<PaymentTypesModel>>();
                        oRes.ExpectedObject = items;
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
        /// Used in order to pay with account balance
        /// </summary>
        /// <returns>Response string JSON/Error</returns>
        public async Task<RestResponseModel> PayWithBalance(PayWithBalanceRequestArgs ItemData)
        {
            // Each Pay method goes through the without-response helper, so a payment outcome is
            // judged from Success and StatusDesc only, with no payload returned.
            return await CallApiWithoutResponse("Order/PayWithBalance", ItemData, false);
        }

        /// <summary>
        /// Used in order to Pay With Credit Card
        /// Required: Cart Id, Payment Type Id
        /// Inner obejct CCDetails required: MonthExpire, YearExpire, CCNumber, CCSecurityNumber
        /// </summary>
        /// <returns>Response string JSON/Error</returns>
        public async Task<RestResponseModel> PayWithCC(PayWithCreditCardRequestArgs ItemData)
        {
            // An HTTP failure surfaces as Status -1 with a message built by PostApi, for example
            // "HTTP 500 Internal Server Error" when the server sends that reason phrase.
            return await CallApiWithoutResponse("Order/PayWithCC", ItemData, false);
        }

        /// <summary>
        /// Used in order to Pay With International Wire
        /// </summary>
        /// <returns>Response string JSON/Error</returns>
        public async Task<RestResponseModel> PayWithIntlWire(PayWithIntlWireRequestArgs ItemData)
        {
            return await CallApiWithoutResponse("Order/PayWithIntlWire", ItemData, false);
        }

        /// <summary>
        /// Used in order to Pay With Local Wire
        /// Required: Cart Id, Payment Type Id
        /// </summary>
        /// <returns>Response string JSON/Error</returns>
        public async Task<RestResponseModel> PayWithLocalWire(PayWithLocalWireRequestArgs ItemData)
        {
            return await CallApiWithoutResponse("Order/PayWithLocalWire", ItemData, false);
        }

        /// <summary>
        /// Used in order to pay on delivery
        /// Required: Cart Id, Payment Type Id
        /// </summary>
        /// <returns>Response string JSON/Error</returns>
        public async Task<RestResponseModel> PayOnDelivery(PayOnDeliveryRequestArgs ItemData)
        {
            // Takes the same path as the other Pay methods; only the endpoint and the argument
            // type differ.
            return await CallApiWithoutResponse("Order/PayOnDelivery", ItemData, false);
        }

        /// <summary>
        /// Used in order to Pay On Store
        /// Required: Cart Id, Payment Type Id
        /// </summary>
        /// <returns>Response string JSON/Error</returns>
        public async Task<RestResponseModel> PayOnStore(PayOnStoreRequestArgs ItemData)
        {
            return await CallApiWithoutResponse("Order/PayOnStore", ItemData, false);
        }
        #endregion

        #region Store

        /// <summary>
        /// Used in order to get account's Store Details
        /// Required: Account Id
        /// </summary>
        /// <returns>Response string JSON/Error</returns>
        public async Task<RestResponseModel> GetStoreDetails(AccountDetailsRequestArgs ItemData)
        {
            // The "Store" token is returned untyped. AddOrEditStore reads the same key, so both
            // results can be converted the same way.
            return await CallApiWithResponse("Store/GetStoreDetails", ItemData, "Store", false);
        }

        /// <summary>
        /// Used in order to Get List of Stores For Admin
        /// </summary>
        public async Task<RestResponseModel> AdminGetStores(GetStoreListRequestArgs ItemData)
        {
            // The method name differs from the endpoint it calls, which is Store/GetStores, and
            // the list comes back under "Stores".
            return await CallApiWithResponse("Store/GetStores", ItemData, "Stores", false);
        }

        /// <summary>
        /// Used in order to get Account Sales list
        /// Required: Account Id
        /// </summary>
        public async Task<RestResponseModel> GetStoreSalesList(GetStoreSalesRequestsArg ItemData)
        {
            // The sales list and the EOD list share GetStoreSalesRequestsArg as their query and
            // differ only in the endpoint and the key, "Sales" or "Eods".
            return await CallApiWithResponse("Store/GetStoreSalesList", ItemData, "Sales", false);
        }

        /// <summary>
        /// Used in order to account's Eod list
        /// Required: Account Id
        /// </summary>
        public async Task<RestResponseModel> GetStoreEodList(GetStoreSalesRequestsArg ItemData)
        {
            return await CallApiWithResponse("Store/GetStoreEodList", ItemData, "Eods", false);
        }

        #endregion


        #region Cart


        /// <summary>
        /// Used in order to Get Cart for Store
        /// Required: Account Id
        /// </summary>
        public async Task<RestResponseModel> GetCartForStore(GetCartItemsRequestArgs ItemData)
        {
            // Returns the cart as an untyped "Cart" token, whereas AddItemsToCart deserializes the
            // same key into an OrderModel, so callers handling both results must convert them
            // differently.
            return await CallApiWithResponse("Cart/GetCartForStore", ItemData, "Cart", false);
        }

        /// <summary>
        /// Used in order to Add product to store cart
        /// Required: Id of cart (FirmId), Product Id, Account Id, Quantity
        /// </summary>
        public async Task<RestResponseModel> AddItemToStoreCart(AddItemToStoreCartRequestArgs ItemData)
        {
            // On success, reads the same "Cart" key that GetCartForStore uses.
            return await CallApiWithResponse("Cart/AddItemToStoreCart", ItemData, "Cart", false);
        }

        /// <summary>
        /// Used in order to add or edit store name 
        /// Required: Account Id, Name (Current Store Name), NewName 
        /// Name cna be ignored if add store is required
        /// </summary>
        public async Task<RestResponseModel> AddOrEditStore(AddOrEditStoreRequestArgs ItemData)
        {

            // Sits among the cart calls but posts to the Store controller and reads the "Store"
            // key.
            return await CallApiWithResponse("Store/AddOrEditStore", ItemData, "Store", false);
        }

        /// <summary>
        /// Used in order to Add product to favorite products
        /// Required: Account Id, Product Id
        /// </summary>
        public async Task<RestResponseModel> AddItemToFavorites(AddItemToFavoritesRequestArgs ItemData)
        {
            // Reads "Product" on success, so the result is a single product token rather than a
            // list.
            return await CallApiWithResponse("Cart/AddItemToFavorites", ItemData, "Product", false);
        }

        /// <summary>
        /// Used in order to update product in cart
        /// Required: cart id (OrderoId), product id (OrderDetailId), account Id ( user id), quantity or note if edit name of item
        /// if not passed quantity and note - product will be deleted from cart
        /// </summary>
        public async Task<RestResponseModel> UpdateCart(UpdateCartRequestArgs ItemData)
        {
            // No cart comes back, so any cart on screen has to be reloaded through GetCartForStore
            // or GetCartForCustomer to reflect the change.
            return await CallApiWithoutResponse("Cart/UpdateCart", ItemData, false);
        }

        /// <summary>
        /// Used in order to add multiple items in a single shot
        /// </summary>
        public async Task<RestResponseModel> AddItemsToCart(AddItemsToCartRequrestArgs ItemData)
        {
            // Written inline instead of through the helper, so the "Cart" payload is deserialized
            // into a typed OrderModel.
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Cart/AddItemsToCart", string.Empty));

            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(ItemData), Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                // As in the tender handlers, a non-success HTTP status skips every assignment and
                // returns the model as constructed.
                if (response.IsSuccessStatusCode)
                {
                    string value = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(value);

                    if (o.GetValue("Success").ToObject<bool>())
                    {
                        OrderModel item = o.GetValue("Cart").ToObject<OrderModel>();
                        oRes.ExpectedObject = item;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }
                    oRes.Success = o.GetValue("Success").ToObject<bool>();
                    oRes.Status = o.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<string>();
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
        /// Customer-side counterpart of GetCartForStore; it takes the same GetCartItemsRequestArgs
        /// and reads the same untyped "Cart" key.
        /// </summary>
        public async Task<RestResponseModel> GetCartForCustomer(GetCartItemsRequestArgs ItemData)
        {
            return await CallApiWithResponse("Cart/GetCartForCustomer", ItemData, "Cart", false);
        }

        public async Task<RestResponseModel> AddItemToCart(AddItemToCartRequestArgs ItemData)
        {
            // Reads "Cart" on success, like AddItemToStoreCart, but takes
            // AddItemToCartRequestArgs.
            return await CallApiWithResponse("Cart/AddItemToCart", ItemData, "Cart", false);
        }
        #endregion


        #region Balance
        /// <summary>
        /// Reads "Transactions" into a List&lt;TransactionsModel&gt;; GetTransactionDetails reads
        /// the singular "Transaction" key into one TransactionsModel.
        /// </summary>
        public async Task<RestResponseModel> GetTransactions(GetAccountTransactionsRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Balance/GetTransactions", string.Empty));

            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(ItemData), Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    string value = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(value);

                    if (o.GetValue("Success").ToObject<bool>())
                    {
                        List<TransactionsModel> items = o.GetValue("Transactions").ToObject<List<TransactionsModel>>();
                        oRes.ExpectedObject = items;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }
                    // The status triple is copied last, so a payload that fails to convert leaves
                    // it to the catch.
                    oRes.Success = o.GetValue("Success").ToObject<bool>();
                    oRes.Status = o.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<string>();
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

        public async Task<RestResponseModel> GetTransactionDetails(GetTransactionDetailsRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Balance/GetTransactionDetails", string.Empty));

            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(ItemData), Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    string value = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(value);

                    if (o.GetValue("Success").ToObject<bool>())
                    {
                        // EditTransaction reads the same "Transaction" key through the helper, so
                        // there the value arrives as an untyped token, not as a TransactionsModel.
                        TransactionsModel item = o.GetValue("Transaction").ToObject<TransactionsModel>();
                        oRes.ExpectedObject = item;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }
                    oRes.Success = o.GetValue("Success").ToObject<bool>();
                    oRes.Status = o.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<string>();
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

        // No Request Parameters Are Needed
        public async Task<RestResponseModel> AdminGetPaymentTypes()
        {
            // Posts the JSON literal null as the body and returns the "PaymentTypes" token
            // untyped.
            return await CallApiWithResponse("Balance/AdminGetPaymentTypes", null, "PaymentTypes", false);
        }

        // Required: PaymentTypeId, Action (add/delete/toggle) 
        public async Task<RestResponseModel> AdminSetPaymentTypes(SetPaymentTypesRequestArgs ItemData)
        {
            // Only the status triple comes back, and the updated payment-type list is not
            // returned.
            return await CallApiWithoutResponse("Balance/AdminSetPaymentTypes", ItemData, false);
        }

        // Required: PaymentTypeId, Groups int Array
        public async Task<RestResponseModel> AdminEditPaymentTypesGroups(EditGroupsPaymentTypesRequestArgs ItemData)
        {
            return await CallApiWithoutResponse("Balance/AdminEditPaymentTypesGroups", ItemData, false);
        }

        // No Request Parameters Are Needed and get resellers and suppliers
        public async Task<RestResponseModel> GetSuppliersAndResellers()
        {
            // Posts a null body and returns the "Accounts" token untyped.
            return await CallApiWithResponse("Balance/GetSuppliersAndResellers", null, "Accounts", false);
        }

        // Requeired: FromAccountId, ToAccountId, Title, WireId, IsPositive (true/false), OperationTypesId, Amount, PaymentTypeId
        public async Task<RestResponseModel> AddBalanceToAccount(AddBalanceRequestArgs ItemData)
        {
            return await CallApiWithoutResponse("Balance/AddBalanceToAccount", ItemData, false);
        }

        // No Request Parameters Are Needed and get transaction types
        public async Task<RestResponseModel> GetTransactionTypes()
        {
            return await CallApiWithResponse("Balance/GetTransactionTypes", null, "TransactionTypes", false);
        }

        // Required: Transaction Id and action (accept / reject)
        public async Task<RestResponseModel> EditTransaction(EditTransactionRequestArgs ItemData)
        {
            // Unlike the other balance edits, this one returns a payload, the "Transaction" token,
            // on success.
            return await CallApiWithResponse("Balance/EditTransaction", ItemData, "Transaction", false);
        }




        #endregion

        #region Orders
        /// <summary>
        /// Used in order to set customer order status
        /// Required: Cart Id Ship order, Status Id, Account Id of customer
        /// </summary>
        public async Task<RestResponseModel> SetCustomerOrderStatus(SetOrderStatusRequestArgs ItemData)
        {
            // Written inline rather than through CallApiWithoutResponse, so a non-success HTTP
            // status returns the model as constructed instead of Status -1.
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Order/SetCustomerOrderStatus", string.Empty));

            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(ItemData), Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    string value = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(value);

                    if (!o.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }
                    oRes.Success = o.GetValue("Success").ToObject<bool>();
                    oRes.Status = o.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<string>();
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
        /// Used in order to update order to Ship/Picked up
        /// </summary>
        public async Task<RestResponseModel> CreateOrderShipment(CreateOrderShipmentRequestArgs ItemData)
        {
            // Same inline shape as SetCustomerOrderStatus: only the status triple is filled, and
            // only when the HTTP status is a success.
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Order/CreateOrderShipment", string.Empty));

            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(ItemData), Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);

                if (response.IsSuccessStatusCode)
                {
                    string value = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(value);

                    if (!o.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }
                    oRes.Success = o.GetValue("Success").ToObject<bool>();
                    oRes.Status = o.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<string>();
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


        #endregion



    }
}
