/*
 * Wraps the server's Tender endpoints in async client calls, one method per endpoint, and every
 * method follows the same shape. Each one builds the endpoint URI from Statics.ApiUri, serializes
 * its request argument to JSON and POSTs it through the class's client field. It then parses the
 * reply with JObject and copies Success, Status and StatusDesc into a new RestResponseModel. Read
 * calls also put one typed payload into ExpectedObject when Success is true, and write calls leave
 * it null. Exceptions inside each try become Success false, Status -1 and the exception message,
 * so callers inspect the returned model instead of catching.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Data
{
    public partial class RestService
    {
        //************************INVESTING**************************
        public async Task<RestResponseModel> AddNewInvestingOrder(NewInvestingOrderRequestArgs ItemData)
        {
            // A new result object is made for each call, so nothing carries over between requests.
            // If the HTTP status is not a success code, this object is returned with only the
            // values its constructor gives, and nothing from the reply is read.
            RestResponseModel oRes = new RestResponseModel();

            // The format string has no {0} placeholder, so string.Format returns it unchanged and
            // the string.Empty argument has no effect; the URI is Statics.ApiUri followed by the
            // path. This line runs before the try, so a malformed ApiUri throws UriFormatException
            // to the caller instead of becoming a Status -1 result.
            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/AddNewInvestingOrder", string.Empty));
            try
            {
                // The request args become the whole JSON body; a null ItemData serializes to the
                // literal null.
                var json = JsonConvert.SerializeObject(ItemData);
                // UTF-8 plus the application/json media type gives the request a Content-Type of
                // application/json with charset utf-8.
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                // Network failures and timeouts from PostAsync surface as exceptions and are
                // handled by the catch below.
                response = await client.PostAsync(uri, content);
                // Only 2xx replies are parsed. For a 4xx or 5xx reply the body is never read, so
                // any message it holds does not reach StatusDesc.
                if (response.IsSuccessStatusCode)
                {
                    // The whole body is read as one string; it is expected to be a single JSON
                    // object with Success, Status and StatusDesc at the top level.
                    string str = await response.Content.ReadAsStringAsync();
                    // JObject.Parse throws on a body that is not a JSON object, such as an empty
                    // body or a bare array, and the catch turns that into Status -1.
                    JObject json1 = JObject.Parse(str);
                    // GetValue matches the property name exactly. If the reply has no Success
                    // property, GetValue returns null, the ToObject call on it throws, and control
                    // goes to the catch.
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    // These three fields are copied whatever Success says. Status is converted to
                    // a short, so a reply value outside -32768..32767, such as 40000, throws
                    // during conversion and the result becomes Success false, Status -1 with the
                    // overflow message.
                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
                }
            }
            catch (Exception ex)
            {
                // Status -1 is the value each catch in these methods uses for a client-side
                // exception, and StatusDesc then holds the exception's message rather than text
                // from the server.
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            // Returned on every path inside the try: a server success, a server-reported failure,
            // a non-2xx status or a caught exception.
            return oRes;
        }

        /// <summary>
        /// Posts a CancelTenderOfferRequestArgs to Tender/CancelTenderOffer and reports only the
        /// server's outcome, so callers read Success, Status and StatusDesc, and ExpectedObject is
        /// null.
        /// </summary>
        public async Task<RestResponseModel> CancelTenderOffer(CancelTenderOfferRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/CancelTenderOffer", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                // The same HttpClient instance serves every method in this class, so headers or a
                // base setup on client apply to this call too.
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    // A reply such as Success false with a server status and description still
                    // arrives as a 2xx response, and the server's own Status and StatusDesc are
                    // kept unchanged here.
                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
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
        /// On Success, the ProductOffers array is converted to a
        /// List&lt;InvestingProductOfferModel&gt; and stored in ExpectedObject; callers read
        /// ExpectedObject as that list type.
        /// </summary>
        public async Task<RestResponseModel> GetProductOffers(GetTenderProductOffersRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/GetProductOffers", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        // ExpectedObject is assigned before Status and StatusDesc are read. If a
                        // later field is missing or out of range, the catch overwrites Success,
                        // Status and StatusDesc, but this list stays set, so check Success before
                        // using ExpectedObject.
                        var List = json1.GetValue("ProductOffers").ToObject<List<InvestingProductOfferModel>>();
                        oRes.ExpectedObject = List;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
                }
            }
            catch (Exception ex)
            {
                // The catch covers serialization, the POST, the body read, parsing and every
                // ToObject conversion in the try above.
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }        

        /// <summary>
        /// Sends a SetTenderStatusRequestArgs to Tender/SetTenderStatus and returns only the
        /// outcome fields, with ExpectedObject null.
        /// </summary>
        public async Task<RestResponseModel> SetTenderStatus(SetTenderStatusRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/SetTenderStatus", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    // Success is read here for the branch and read again below for the result;
                    // both reads use the same parsed object, so they give the same value.
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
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
        /// Posts a GetSupplierSamplesRequestArgs and, on Success, reads the Samples array with the
        /// same key and element type that GetSamples uses.
        /// </summary>
        public async Task<RestResponseModel> GetSamplesForSupplier(GetSupplierSamplesRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/GetSamplesForSupplier", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        // For example, a reply of Success true, Status 0, StatusDesc "OK" and a
                        // Samples array of two objects yields a two-element
                        // List<InvestingSamplesModel> in ExpectedObject, together with those three
                        // values.
                        var List = json1.GetValue("Samples").ToObject<List<InvestingSamplesModel>>();
                        oRes.ExpectedObject = List;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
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
        /// Sends an AddOrEditProductTestRequestArgs to Tender/AddOrEditProductTest. The reply
        /// carries only outcome fields, so callers learn whether the add or edit was accepted and
        /// get no saved record back.
        /// </summary>
        public async Task<RestResponseModel> AddOrEditProductTest(AddOrEditProductTestRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/AddOrEditProductTest", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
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
        /// Reads one StockModel from the singular Product key. GetProductsForTest reads a list of
        /// the same type from the plural Products key.
        /// </summary>
        public async Task<RestResponseModel> GetProductForTest(GetTestProductRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/GetProductForTest", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        // ToObject maps the JSON fields onto StockModel by property name; reply
                        // fields that StockModel lacks are skipped, and missing ones keep their
                        // default values.
                        var Product = json1.GetValue("Product").ToObject<StockModel>();
                        oRes.ExpectedObject = Product;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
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
        /// Posts a GetTestProductsRequestArgs and, on Success, puts a List&lt;StockModel&gt; from
        /// the Products key into ExpectedObject.
        /// </summary>
        public async Task<RestResponseModel> GetProductsForTest(GetTestProductsRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/GetProductsForTest", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        // The Products key here holds StockModel items, while GetTenderProducts
                        // reads the same key name as InvestingProductModel items, so the element
                        // type depends on the endpoint and not on the key.
                        var List = json1.GetValue("Products").ToObject<List<StockModel>>();
                        oRes.ExpectedObject = List;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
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
        /// Posts a GetTestRequestArgs to Tender/GetTests and, on Success, converts the Tests array
        /// to a List&lt;InvestingSampleProductTestModel&gt;.
        /// </summary>
        public async Task<RestResponseModel> GetTests(GetTestRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/GetTests", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        var List = json1.GetValue("Tests").ToObject<List<InvestingSampleProductTestModel>>();
                        oRes.ExpectedObject = List;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
                }
            }
            catch (Exception ex)
            {
                // Because the catch leaves ExpectedObject as it was, the list from the Success
                // branch can remain set even after a failure here; the Success flag is the field
                // to test.
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        /// <summary>
        /// Marks a samples shipment as received by posting a SetShipmentReceivedRequestArgs; only
        /// outcome fields come back.
        /// </summary>
        public async Task<RestResponseModel> SetSamplesShipmentReceived(SetShipmentReceivedRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/SetSamplesShipmentReceived", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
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
        /// Posts an AddOrEditSampleShipmentRequestArgs to Tender/AddOrEditSamplesShipment; like the
        /// other write calls, the reply's outcome fields are all the caller gets.
        /// </summary>
        public async Task<RestResponseModel> AddOrEditSamplesShipment(AddOrEditSampleShipmentRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/AddOrEditSamplesShipment", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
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
        /// Reads one sample from the singular Sample key as an InvestingSamplesModel, the same type
        /// as each element that GetSamples and GetSamplesForSupplier return.
        /// </summary>
        public async Task<RestResponseModel> GetSampleDetails(GetSampleDetailRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/GetSampleDetails", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        // If the Sample key is absent while Success is true, GetValue returns
                        // null, the ToObject call throws, and the catch reports Status -1.
                        var Item = json1.GetValue("Sample").ToObject<InvestingSamplesModel>();
                        oRes.ExpectedObject = Item;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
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
        /// Posts a GetSamplesRequestArgs to Tender/GetSamples and, on Success, stores the Samples
        /// array as a List&lt;InvestingSamplesModel&gt;.
        /// </summary>
        public async Task<RestResponseModel> GetSamples(GetSamplesRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/GetSamples", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        var Samples = json1.GetValue("Samples").ToObject<List<InvestingSamplesModel>>();
                        oRes.ExpectedObject = Samples;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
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
        /// Sends an AddSampleRequestRequesArgs to Tender/AddSampleRequest; the result carries only
        /// Success, Status and StatusDesc.
        /// </summary>
        public async Task<RestResponseModel> AddSampleRequest(AddSampleRequestRequesArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/AddSampleRequest", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        oRes.ExpectedObject = null;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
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
        /// Reads one offer from the Offer key and converts it to an InvestingOffersModel, which
        /// becomes ExpectedObject on Success.
        /// </summary>
        public async Task<RestResponseModel> GetOfferDetails(GetOfferDetailsRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/GetOfferDetails", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        var Tender = json1.GetValue("Offer").ToObject<InvestingOffersModel>();
                        oRes.ExpectedObject = Tender;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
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
        /// Reads the Tender key as an InvestingModel, the same type as each element of the list
        /// that GetTenders returns.
        /// </summary>
        public async Task<RestResponseModel> GetTenderDetails(GetTenderDetailsRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/GetTenderDetails", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        var Tender = json1.GetValue("Tender").ToObject<InvestingModel>();
                        oRes.ExpectedObject = Tender;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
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
        /// Posts to the GenerateQRCodes path, which has no Admin prefix, and on Success reads
        /// GeneratedBarcodes as a list of plain strings.
        /// </summary>
        public async Task<RestResponseModel> AdminGenerateQRCodes(GenerateQRCodesRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/GenerateQRCodes", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        // Each array element must be a JSON string or a value that converts to
                        // one. An element such as an object makes ToObject throw, and the call
                        // ends with Status -1.
                        var Tender = json1.GetValue("GeneratedBarcodes").ToObject<List<string>>();
                        oRes.ExpectedObject = Tender;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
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
        /// Posts a GetTendersRequestArgs to Tender/GetTenders and, on Success, converts the Tenders
        /// array to a List&lt;InvestingModel&gt;.
        /// </summary>
        public async Task<RestResponseModel> GetTenders(GetTendersRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/GetTenders", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        var List = json1.GetValue("Tenders").ToObject<List<InvestingModel>>();
                        oRes.ExpectedObject = List;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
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
        /// Takes the same GetTenderDetailsRequestArgs type as GetTenderDetails, so one args object
        /// can drive both calls. It reads the Products array as a
        /// List&lt;InvestingProductModel&gt;.
        /// </summary>
        public async Task<RestResponseModel> GetTenderProducts(GetTenderDetailsRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();

            var uri = new Uri(string.Format(Statics.ApiUri + $"/api/Tender/GetTenderProducts", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    string str = await response.Content.ReadAsStringAsync();
                    JObject json1 = JObject.Parse(str);
                    if (json1.GetValue("Success").ToObject<bool>())
                    {
                        var List = json1.GetValue("Products").ToObject<List<InvestingProductModel>>();
                        oRes.ExpectedObject = List;
                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    oRes.Success = json1.GetValue("Success").ToObject<bool>();
                    oRes.Status = json1.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = json1.GetValue("StatusDesc").ToObject<string>();
                }
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            // Like every method here, this returns the model instead of throwing for anything
            // inside the try; callers check Success before casting ExpectedObject.
            return oRes;
        }
    }
}
