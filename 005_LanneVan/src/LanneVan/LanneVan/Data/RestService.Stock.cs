/*
 * Client-side wrappers for the server's order, admin, notification, stock, customer, search and
 * warehouse endpoints, each returning a RestResponseModel that carries Success, Status, StatusDesc
 * and, for reads, an ExpectedObject payload. The longer methods build an absolute URI from
 * Statics.ApiUri and send the request through the shared client field. Most of them POST the
 * request object as JSON; one uses GET with no body. They parse the reply with JObject, copy the
 * three status fields, and on success some deserialize one named property into ExpectedObject. The
 * one-line methods instead hand CallApiWithResponse or CallApiWithoutResponse a relative path, the
 * request object or null, and for reads a response key name. Every longer method turns any
 * exception inside its try into Success false, Status -1 and the exception message, so callers
 * check Success rather than catch. No call depends on another having run first.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LanneVan.Data

{
    public partial class RestService
    {
        #region Order Calls

        /// <summary>
        /// Posts the order query as JSON and, when the reply's Success is true, places its "Order"
        /// property, deserialized as OrderModel, in ExpectedObject. PlaceOrder below follows the
        /// same steps, in the same order, against another endpoint.
        /// </summary>
        public async Task<RestResponseModel> GetOrderDetails(GetOrderDetailsRequestArgs ItemData)
        {

            // Created before the try so that the non-2xx path, the catch and the normal path all
            // return this one instance. Until a branch below assigns a field, that field keeps
            // whatever RestResponseModel's constructor gives it.
            RestResponseModel oRes = new RestResponseModel();

            // The format string has no placeholder, so string.Format returns the concatenated text
            // unchanged. Because the Uri is built outside the try, an ApiUri that does not form an
            // absolute address throws to the caller instead of becoming Status -1.
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Order/GetOrderDetails", string.Empty));

            try
            {
                // Json.NET serializes with its default settings here. A null ItemData serializes
                // to the JSON literal null, and that text is what gets posted.
                var oJson = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(oJson, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                // PostAsync does not throw for error status codes. Connection failures and
                // timeouts do throw, and they reach the catch below.
                response = await client.PostAsync(uri, content);
                // For a non-2xx reply the body is never read, and oRes is returned exactly as
                // constructed. None of Success, Status or StatusDesc is written on this path.
                if (response.IsSuccessStatusCode)
                {
                    var content_ = await response.Content.ReadAsStringAsync();
                    // JObject.Parse throws on text that is not a JSON object, such as an HTML
                    // error page or a top-level array. That exception is handled by the catch and
                    // becomes Status -1.
                    JObject o = JObject.Parse(content_);
                    // GetValue returns null when the key is absent, so a reply without "Success"
                    // makes the ToObject call throw. That ends in the catch, not in a false
                    // result.
                    var oExpectedObject = o.GetValue("Success").ToObject<Boolean>();
                    if (oExpectedObject)
                    {
                        // If "Order" is missing or does not fit OrderModel, this throws before any
                        // status field is written. The catch then supplies Success false and
                        // Status -1, and ExpectedObject stays unassigned.
                        var oLocalDataResult = o.GetValue("Order").ToObject<OrderModel>();
                        oRes.ExpectedObject = oLocalDataResult;
                    }
                    else
                    {
                        // When the server reports failure, ExpectedObject is set to null
                        // explicitly, so callers see no payload alongside Success false.
                        oRes.ExpectedObject = null;
                    }
                    // The status fields are copied only after the payload branch has finished. A
                    // payload that fails to deserialize therefore leaves no half-set status
                    // behind.
                    oRes.Success = o.GetValue("Success").ToObject<Boolean>();
                    // ToObject<Int16> limits Status to -32768..32767. For example, a body with
                    // Success true and Status 40000 sets Success true on the line above, then
                    // throws here. The catch overwrites the result to Success false, Status -1 and
                    // the overflow message.
                    oRes.Status = o.GetValue("Status").ToObject<Int16>();
                    // A JSON null for StatusDesc becomes a null string rather than an exception.
                    // Callers that display this text should allow for null.
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<String>();

                }
            }
            catch (Exception ex)
            {
                // Every failure inside the try ends here, whether it is a network error, a
                // timeout, unparsable JSON, a missing key or an out-of-range Status. Fields set
                // earlier in the try, such as ExpectedObject, keep their values. The three fields
                // below are always overwritten.
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }

            // The same instance is returned on every path that does not throw before the try, so
            // callers never receive null from this method.
            return oRes;

        }

        /// <summary>
        /// Method to fetch shipping companies list from server.
        /// </summary>
        /// <returns></returns>
        public async Task<RestResponseModel> GetShippingCompanies()
        {
            // This is the only longer method in the file that uses GET, so no request body or
            // content type is sent.
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Order/GetShippingCompanies", string.Empty));

            try
            {
                HttpResponseMessage response = null;
                // A GET carries only the URI; any filtering would have to be in the path, and this
                // path has none.
                response = await client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    var content_ = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(content_);
                    // Unlike GetOrderDetails, this method copies the status fields before it reads
                    // the payload. If "Companies" then fails to deserialize, Success is briefly
                    // true until the catch resets it to false with Status -1.
                    oRes.Success = o.GetValue("Success").ToObject<Boolean>();
                    oRes.Status = o.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<String>();
                    // The Success flag is parsed from the JSON a second time here instead of
                    // reusing oRes.Success, which already holds the same value.
                    if (o.GetValue("Success").ToObject<Boolean>())
                    {
                        // A JSON empty array yields an empty list. A JSON null yields a null
                        // ExpectedObject even though Success is true, so callers should check the
                        // list as well as the flag.
                        var oLocalDataResult = o.GetValue("Companies").ToObject<List<ShipmentCompanyModel>>();
                        oRes.ExpectedObject = oLocalDataResult;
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
        /// Method to place order on server.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> PlaceOrder(PlaceOrderRequestArgs ItemData)

        {
            // Built on the same template as GetOrderDetails: the payload is read first, then the
            // status fields, and the catch produces Status -1.
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Order/PlaceOrder", string.Empty));

            try
            {
                // The whole PlaceOrderRequestArgs object is serialized with default Json.NET
                // settings, so property names go to the server as declared on the type.
                var oJson = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(oJson, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                // Nothing retries the post. A timeout or dropped connection goes straight to the
                // catch and comes back as Success false with the exception message.
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var content_ = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(content_);
                    var oExpectedObject = o.GetValue("Success").ToObject<Boolean>();
                    if (oExpectedObject)
                    {
                        // The "Order" property of the reply is read back as OrderModel, the same
                        // type GetOrderDetails returns.
                        var oLocalDataResult = o.GetValue("Order").ToObject<OrderModel>();
                        oRes.ExpectedObject = oLocalDataResult;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }
                    oRes.Success = o.GetValue("Success").ToObject<Boolean>();
                    oRes.Status = o.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<String>();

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
        /// Method to fetch orders list for customer.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetOrdersForCustomer(GetOrdersRequestArgs ItemData)
        {
            // The helper receives a path without the "/api/" prefix that the longer methods add
            // themselves, plus the request object and "Orders" as the response key.
            return await CallApiWithResponse("Order/GetOrders", ItemData, "Orders");
        }

        /// <summary>
        /// Method to fetch orders list for admin.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetOrdersForAdmin(GetOrdersRequestArgs ItemData)
        {
            // Differs from GetOrdersForCustomer only in the endpoint. It shares both the request
            // type and the "Orders" key, so callers can handle both results alike.
            return await CallApiWithResponse("Order/GetAdminOrders", ItemData, "Orders");
        }

        /// <summary>
        /// Method to fetch order cancel types list from server.
        /// </summary>
        /// <returns></returns>
        public async Task<RestResponseModel> GetOrderCancelTypes()
        {
            // Passes null as the request object because this lookup takes no arguments. The
            // response key is "OrderCancelTypes".
            return await CallApiWithResponse("Order/GetCancelTypes", null, "OrderCancelTypes");

        }

        #endregion

        #region Admin

        /// <summary>
        /// Method to fetch admin dashboard data from server.
        /// </summary>
        /// <returns></returns>
        public async Task<RestResponseModel> GetAdminStats()

        {
            // The result is read from "Stats" as AdminStatsModel; the rest follows the
            // GetOrderDetails template.
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Admin/GetAdminStats", string.Empty));

            try
            {
                // No arguments are taken, so a freshly constructed GetAccountStreamRequestArgs is
                // posted. Its serialized fields carry only that type's default values.
                var oJson = JsonConvert.SerializeObject(new GetAccountStreamRequestArgs());
                var content = new StringContent(oJson, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var content_ = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(content_);
                    var oExpectedObject = o.GetValue("Success").ToObject<Boolean>();
                    if (oExpectedObject)
                    {
                        // When Success is true, the "Stats" object becomes ExpectedObject. A
                        // missing "Stats" key throws and falls to the catch.
                        var oLocalDataResult = o.GetValue("Stats").ToObject<AdminStatsModel>();
                        oRes.ExpectedObject = oLocalDataResult;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }
                    oRes.Success = o.GetValue("Success").ToObject<Boolean>();
                    oRes.Status = o.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<String>();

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

        #region Notifications

        /// <summary>
        /// Method to fetch notigications list from server.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetNotifications(GetNotificationRequestArgs ItemData)

        {
            // Posts the notification query and, on success, fills ExpectedObject with the
            // "Notifications" list. The status fields are copied before the payload, as in
            // GetShippingCompanies.
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Notifications/GetNotifications", string.Empty));

            try
            {
                var oJson = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(oJson, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var content_ = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(content_);
                    // Status fields are set first. A later failure while reading "Notifications"
                    // is therefore overwritten by the catch, and the caller still sees Success
                    // false.
                    oRes.Success = o.GetValue("Success").ToObject<Boolean>();
                    oRes.Status = o.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<String>();
                    if (o.GetValue("Success").ToObject<Boolean>())
                    {
                        // Each element of the JSON array becomes one NotificationsModel. An empty
                        // array gives an empty list, not null.
                        var oLocalDataResult = o.GetValue("Notifications").ToObject<List<NotificationsModel>>();
                        oRes.ExpectedObject = oLocalDataResult;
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
        /// Method to set notification as seen.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> SetNotificationRead(SetNotificationRequestArgs ItemData)

        {
            // A write call: it posts the request and reports only the status fields.
            // ExpectedObject is written only when the server reports failure.
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Notifications/SetNotificationRead", string.Empty));

            try
            {
                var oJson = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(oJson, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                // The request object is posted as JSON. The reply is expected to carry at least
                // Success, Status and StatusDesc, since a missing key throws and ends in the
                // catch.
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var content_ = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(content_);
                    oRes.Success = o.GetValue("Success").ToObject<Boolean>();
                    oRes.Status = o.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<String>();
                    // On success this branch is skipped, so ExpectedObject keeps its constructed
                    // value. On failure it is set to null.
                    if (!o.GetValue("Success").ToObject<Boolean>())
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
        /// Method to delete single notification.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> SetNotificationDelete(SetNotificationRequestArgs ItemData)

        {
            // Same steps as SetNotificationRead, including the status-only reply, but posted to
            // the delete endpoint.
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Notifications/SetNotificationDelete", string.Empty));

            try
            {
                var oJson = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(oJson, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var content_ = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(content_);
                    oRes.Success = o.GetValue("Success").ToObject<Boolean>();
                    oRes.Status = o.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<String>();
                    // As in SetNotificationRead, only the failure branch writes ExpectedObject.
                    // Callers should rely on Success, not on the payload.
                    if (!o.GetValue("Success").ToObject<Boolean>())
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

        #endregion

        #region Stock

        /// <summary>
        /// Method to get stock items from server.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockItems(GetStockItemsRequestArgs ItemData)

        {
            // Posts the stock query and, on success, returns "StockItems" as a list of
            // StockGroupModel. The payload is read before the status fields.
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Stock/GetStockItems", string.Empty));

            try
            {
                var oJson = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(oJson, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var content_ = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(content_);
                    var oExpectedObject = o.GetValue("Success").ToObject<Boolean>();
                    if (oExpectedObject)
                    {
                        // Elements are deserialized as StockGroupModel, a different model from the
                        // one the helper-based methods later in this region request under the same
                        // "StockItems" key.
                        var oLocalDataResult = o.GetValue("StockItems").ToObject<List<StockGroupModel>>();
                        oRes.ExpectedObject = oLocalDataResult;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }
                    oRes.Success = o.GetValue("Success").ToObject<Boolean>();
                    oRes.Status = o.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<String>();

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
        /// Method to add items to stock.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> AddItemsToStock(AddItemsToStockRequestArgs ItemData)

        {
            // A write call with a status-only reply. The "Success" key is read before Status and
            // StatusDesc.
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Stock/AddItemsToStock", string.Empty));

            try
            {
                var oJson = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(oJson, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var content_ = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(content_);

                    // ExpectedObject is assigned only on failure. A successful add leaves it as
                    // constructed.
                    if (!o.GetValue("Success").ToObject<Boolean>())
                    {
                        oRes.ExpectedObject = null;
                    }
                    // Status fields are read after the check above, so an unparsable Status still
                    // goes to the catch with Success false.
                    oRes.Success = o.GetValue("Success").ToObject<Boolean>();
                    oRes.Status = o.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<String>();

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
        /// Method to fetch stock items details from server by scanning QR code.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockItemByQrCode(GetStockItemByQrRequestArgs ItemData)
        {
            // Looks up a single item by QR code and asks the helper to return the reply's
            // "StockItem" property.
            return await CallApiWithResponse("Stock/GetStockItemByQrCode", ItemData, "StockItem");
        }

        /// <summary>
        /// Method to add products to stock by QR code scanning.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> AddProductToStock(AddProductToStockRequestArgs ItemData)
        {
            // Uses the helper variant with no response key, so the result carries only the outcome
            // fields for this write.
            return await CallApiWithoutResponse("Stock/AddProductToStock", ItemData);
        }

        /// <summary>
        /// Method to remove products to stock by QR code scanning.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> RemoveProductToStock(RemoveProductToStockRequestArgs ItemData)
        {
            // Takes a separate RemoveProductToStockRequestArgs type. Like the add call, it names
            // no response key.
            return await CallApiWithoutResponse("Stock/RemoveProductToStock", ItemData);
        }

        /// <summary>
        /// Method to transport of products in stock.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> TransportOfStock(TransportOfStockRequestArgs ItemData)
        {
            // A transport write that names no response key, so callers read only Success, Status
            // and StatusDesc.
            return await CallApiWithoutResponse("Stock/TransportOfStock", ItemData);
        }

        /// <summary>
        /// Method to get stock items as per requested filters.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockItemsByProductID(GetStockItemsRequestArgs ItemData)
        {
            // Reuses GetStockItemsRequestArgs, the same type GetStockItems posts, but goes through
            // the helper with the "StockItems" key.
            return await CallApiWithResponse("Stock/GetStockItemsByProductID", ItemData, "StockItems");
        }

        /// <summary>
        /// Method to get filters on stock management screen.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockManagementProductFilters(GetWithCompanyIDRequestArgs ItemData)
        {
            // Scopes the request by company through GetWithCompanyIDRequestArgs. The response key
            // "FilterItems" is shared with the two warehouse filter calls below.
            return await CallApiWithResponse("Stock/GetStockManagementProductFilters", ItemData, "FilterItems");
        }

        /// <summary>
        /// Method to get products which has some entry in stock.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockManagementProductFilterDetail(StockManagementProductFilterDetailRequestArgs ItemData)
        {
            // The request is a filter-detail args object and the response key is "Products", the
            // same key the product search methods use.
            return await CallApiWithResponse("Stock/GetStockManagementProductFilterDetail", ItemData, "Products");
        }

        /// <summary>
        /// Method to get orders list for product base stock detail screen.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetProductOrdersList(GetProductOrdersRequestArgs ItemData)
        {
            // Asks the helper for the "ProductOrders" property of the reply.
            return await CallApiWithResponse("Stock/GetProductOrdersList", ItemData, "ProductOrders");

        }

        /// <summary>
        /// Method to get stock items for order.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockItemsByOrderID(GetStockItemsByOrderIDRequestArgs ItemData)
        {
            // Asks the helper for the "OrderStocks" property, using a request type keyed by order.
            return await CallApiWithResponse("Stock/GetStockItemsByOrderID", ItemData, "OrderStocks");

        }

        /// <summary>
        /// Method to get stock types.
        /// </summary>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockTypes()
        {
            // A lookup with no arguments, so the request object is null. The response key is
            // "StockTypes".
            return await CallApiWithResponse("Stock/GetStockTypes", null, "StockTypes");

        }

        /// <summary>
        /// Method to get stock item statuses.
        /// </summary>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockItemStatuses()
        {
            // A lookup with no arguments; the response key is "StockItemStatuses".
            return await CallApiWithResponse("Stock/GetStockItemStatuses", null, "StockItemStatuses");

        }

        /// <summary>
        /// Method to get stock packing statuses.
        /// </summary>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockPackingStatuses()
        {
            // A lookup with no arguments; the response key is "StockPackingStatuses".
            return await CallApiWithResponse("Stock/GetStockPackingStatuses", null, "StockPackingStatuses");

        }

        /// <summary>
        /// Method to edit stock item by QR code.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> EditStockItem(EditStockItemRequestArgs ItemData)
        {
            // An edit write through the helper, with no response key.
            return await CallApiWithoutResponse("Stock/EditStockItem", ItemData);

        }

        /// <summary>
        /// Method to get filters to view stock items.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockItemsWarehouseFilters(GetStockItemsRequestArgs ItemData)
        {
            // Sends the same GetStockItemsRequestArgs type as the stock item queries and asks for
            // "FilterItems".
            return await CallApiWithResponse("Stock/GetStockItemsWarehouseFilters", ItemData, "FilterItems");

        }

        /// <summary>
        /// Method to verify transport package.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> CheckPackageQRCode(GetPackageWithQRCodeRequestArgs ItemData)
        {
            // The key "StockTransportPack" is also used by GetStockTransferPackDetails, so both
            // calls return the same payload shape.
            return await CallApiWithResponse("Stock/CheckPackageQRCode", ItemData, "StockTransportPack");
        }

        /// <summary>
        /// Method to load warehouse filter in stock transfer to eob/tob section.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockTransferPackageWHFilter(GetWithCompanyIDRequestArgs ItemData)
        {
            // Scoped by company, like GetStockManagementProductFilters, and reads "FilterItems".
            return await CallApiWithResponse("Stock/GetStockTransferPackageWHFilter", ItemData, "FilterItems");
        }

        /// <summary>
        /// Method to load list of transport packages (EOB and TOB).
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockTransportPackFilterDetail(StockTransportPackFilterDetailRequestArgs ItemData)
        {
            // The response key "StockTransportPackages" names a collection, unlike the single
            // "StockTransportPack" requested elsewhere.
            return await CallApiWithResponse("Stock/GetStockTransportPackFilterDetail", ItemData, "StockTransportPackages");

        }

        /// <summary>
        /// Method to get transport package details.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockTransferPackDetails(GetStockTransportPackRequestArgs ItemData)
        {
            // Shares its request type with the pack products, history and stocks calls below. Each
            // of those asks the helper for a different response key.
            return await CallApiWithResponse("Stock/GetStockTransferPackDetails", ItemData, "StockTransportPack");

        }

        /// <summary>
        /// Method to edit transport package.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> EditStockTransferPackStatus(EditStockTransferPackStatusRequestArgs ItemData)
        {
            // A status-change write with no response key; callers check only the outcome fields.
            return await CallApiWithoutResponse("Stock/EditStockTransferPackStatus", ItemData);
        }

        /// <summary>
        /// Method to get stock transfer pack products.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockTransferPackProducts(GetStockTransportPackRequestArgs ItemData)
        {
            // Reads the "ProductDetails" property, keyed by the shared pack request type.
            return await CallApiWithResponse("Stock/GetStockTransferPackProducts", ItemData, "ProductDetails");

        }

        /// <summary>
        /// Method to get pack history.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockTransferPackHistory(GetStockTransportPackRequestArgs ItemData)
        {
            // Reads the "PackHistory" property, keyed by the shared pack request type.
            return await CallApiWithResponse("Stock/GetStockTransferPackHistory", ItemData, "PackHistory");

        }

        /// <summary>
        /// Method to get pack stock items.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetTransferPackStocks(GetStockTransportPackRequestArgs ItemData)
        {
            // Uses the "StockItems" key, the same key GetStockItems and GetStockItemsByProductID
            // use.
            return await CallApiWithResponse("Stock/GetTransferPackStocks", ItemData, "StockItems");

        }

        /// <summary>
        /// Method to get stock history on product basis.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetStockHistory(GetStockRequestArgs ItemData)
        {
            // Reads the "StockHistory" property for the request given.
            return await CallApiWithResponse("Stock/GetStockHistory", ItemData, "StockHistory");
        }

        /// <summary>
        /// Takes the same request type as GetStockItemByQrCode but posts to a different endpoint
        /// and reads the "Barcode" property.
        /// </summary>
        public async Task<RestResponseModel> CheckSystemBarcode(GetStockItemByQrRequestArgs ItemData)
        {
            return await CallApiWithResponse("Stock/CheckSystemBarcode", ItemData, "Barcode");
        }

        #endregion

        #region Customers

        /// <summary>
        /// Method to get customer details.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetCustomerDetails(GetCustomerDetailsRequestArgs ItemData)
        {
            // Follows the GetOrderDetails template, reading the reply's "Customer" property as
            // CustomerModel.
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Customers/GetCustomerDetails", string.Empty));

            try
            {
                var oJson = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(oJson, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                // The request is posted as JSON. A non-2xx reply skips parsing and returns the
                // model as constructed.
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var content_ = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(content_);
                    var oExpectedObject = o.GetValue("Success").ToObject<Boolean>();
                    if (oExpectedObject)
                    {
                        // If "Customer" does not match CustomerModel, this throws before the
                        // status fields are set, and the catch reports Success false.
                        var oLocalDataResult = o.GetValue("Customer").ToObject<CustomerModel>();
                        oRes.ExpectedObject = oLocalDataResult;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }
                    oRes.Success = o.GetValue("Success").ToObject<Boolean>();
                    oRes.Status = o.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<String>();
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
        /// Method to add or edit customer.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> AddOrEditCustomer(AddOrEditCustomerRequest ItemData)
        {
            // Posts the customer data, for an add or an edit, as JSON and copies the status fields
            // from the reply. ExpectedObject is written only in the failure branch.
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Customers/AddOrEditCustomer", string.Empty));

            try
            {
                var oJson = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(oJson, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var content_ = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(content_);
                    var oExpectedObject = o.GetValue("Success").ToObject<Boolean>();
                    if (oExpectedObject)
                    {
                        String oInviteCode = o.GetValue("InviteCode").ToObject<String>();
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }
                    // The status fields are read after the branch above. An "InviteCode" that
                    // cannot be read as a string therefore sends control to the catch.
                    oRes.Success = o.GetValue("Success").ToObject<Boolean>();
                    oRes.Status = o.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<String>();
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
        /// Method to load list of all customers.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetCustomers(GetCustomerListRequestArgs ItemData)
        {
            // Reads the "Customers" property for the given list query.
            return await CallApiWithResponse("Customers/GetCustomers", ItemData, "Customers");
        }

        /// <summary>
        /// Method to add guest customer.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> AddGuestCustomer(AddOrEditCustomerRequest ItemData)
        {
            // Posts the same AddOrEditCustomerRequest type that AddOrEditCustomer uses, but
            // through the helper with no response key.
            return await CallApiWithoutResponse("Customers/AddGuestCustomer", ItemData);
        }

        #endregion

        #region Search

        /// <summary>
        /// Method to get search history.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetSearchHistory(SearchHistoryRequestArgs ItemData)
        {
            // Reads the "SearchHistory" property for the query given.
            return await CallApiWithResponse("Search/GetSearchHistory", ItemData, "SearchHistory");
        }

        /// <summary>
        /// Method to save search history.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> SaveSearchHistory(SaveSearchHistoryRequestArgs ItemData)
        {

            // A write with no response key; the outcome fields alone report whether the history
            // was saved.
            return await CallApiWithoutResponse("Search/SaveSearchHistory", ItemData);
        }

        /// <summary>
        /// Method to search products.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> SearchProducts(SearchProductRequestArgs ItemData)
        {
            // Reads the "Products" property of the reply.
            return await CallApiWithResponse("Search/SearchProducts", ItemData, "Products");
        }

        /// <summary>
        /// Method to search stock products.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> StockSearchProducts(SearchProductRequestArgs ItemData)
        {
            // Same request type and "Products" key as SearchProducts, sent to the stock search
            // endpoint instead.
            return await CallApiWithResponse("Search/StockSearchProducts", ItemData, "Products");

        }

        /// <summary>
        /// Method to search QR code.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> SearchQRCode(SearchItemsRequestArgs ItemData)
        {
            // Reads the single "InvestingItem" property for the QR search.
            return await CallApiWithResponse("Search/SearchQRCode", ItemData, "InvestingItem");
        }

        /// <summary>
        /// Method to load search discovery.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetSearchDiscovery(AppSettingsRequest ItemData)
        {
            // Posts an AppSettingsRequest and reads the "SearchHistory" key, the same key
            // GetSearchHistory uses.
            return await CallApiWithResponse("Search/GetSearchDiscovery", ItemData, "SearchHistory");

        }

        /// <summary>
        /// Method to clear search history.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> ClearSearchHistory(SearchHistoryRequestArgs ItemData)
        {
            // Sends the same request type as GetSearchHistory, through the write helper with no
            // response key.
            return await CallApiWithoutResponse("Search/ClearSearchHistory", ItemData);
        }

        #endregion

        #region Warehouse

        /// <summary>
        /// Method to add or edit warehouse.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> AddOrEditWarehouse(AddOrEditWarehouseRequestArgs ItemData)

        {
            // A status-only write using the same template as AddItemsToStock. ExpectedObject is
            // assigned only when the server reports failure.
            RestResponseModel oRes = new RestResponseModel();

            // The warehouse endpoints all sit under the Tender path, not under a Warehouse path.
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Tender/AddOrEditWarehouse", string.Empty));

            try
            {
                var oJson = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(oJson, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var content_ = await response.Content.ReadAsStringAsync();
                    JObject o = JObject.Parse(content_);

                    // The Success key is read here and again on the next line. A missing key
                    // throws on this first read and ends in the catch.
                    if (!o.GetValue("Success").ToObject<Boolean>())
                    {
                        oRes.ExpectedObject = null;
                    }
                    oRes.Success = o.GetValue("Success").ToObject<Boolean>();
                    oRes.Status = o.GetValue("Status").ToObject<Int16>();
                    oRes.StatusDesc = o.GetValue("StatusDesc").ToObject<String>();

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
        /// Method to fetch warehouse.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> GetWarehouse(GetWarehouseRequestArgs ItemData)
        {
            // Reads the "Warehouses" property for the given query.
            return await CallApiWithResponse("Tender/GetWarehouse", ItemData, "Warehouses");
        }

        /// <summary>
        /// Method to get warehouse on admin portal.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> AdminGetWarehouse(GetWarehouseRequestArgs ItemData)
        {
            // Same request type and "Warehouses" key as GetWarehouse, sent to the admin endpoint.
            return await CallApiWithResponse("Tender/AdminGetWarehouse", ItemData, "Warehouses");
        }

        /// <summary>
        /// Method to edit warehouse accounts.
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        public async Task<RestResponseModel> EditWarehouseAccounts(EditWarehouseAccountsRequestArgs ItemData)
        {
            // An accounts write through the helper with no response key.
            return await CallApiWithoutResponse("Tender/EditWarehouseAccounts", ItemData);
        }

        #endregion
    }
}
