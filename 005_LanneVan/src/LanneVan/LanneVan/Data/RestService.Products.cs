/*
 * Wraps the backend's employee, login and product endpoints as async methods that each return a
 * RestResponseModel. Most methods serialize a request object to JSON, POST it to Statics.ApiUri
 * plus an /api/ route through the shared client, and copy the reply's Success, Status and
 * StatusDesc fields into the model. The fetch methods also lift one named payload field into
 * ExpectedObject when Success is true. GetProducts and GetProductReferences send a GET with no
 * body instead. Any exception inside a try, whether from the network or from parsing, becomes
 * Success false, Status -1 and the exception message, so callers inspect the model rather than
 * catch; some methods hand the whole round trip to CallApiWithResponse or CallApiWithoutResponse.
 */
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Models.Response;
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

        #region "Personel Rest calls"
        /// <summary>
        /// Posts the request to Employees/GetEmployeeDetails. When the server reports Success, its
        /// Employee field is deserialized into an EmployeeModel and placed in ExpectedObject. On a
        /// non-2xx HTTP status nothing is read, and the freshly constructed model comes back
        /// carrying only the defaults RestResponseModel gives it.
        /// </summary>
        public async Task<RestResponseModel> GetEmployeeDetails(GetEmployeeDetailsRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            // The Uri is built before the try block, so a malformed Statics.ApiUri throws out of
            // this method instead of becoming a -1 result. string.Format has no placeholder here,
            // so the concatenated address passes through unchanged.
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Employees/GetEmployeeDetails", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                // StringContent with these arguments sends the body with a Content-Type of
                // application/json and a utf-8 charset.
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                // The same client instance is used by every call in this class, so its default
                // headers and base settings apply to each request.
                response = await client.PostAsync(uri, content);
                // Only 2xx replies are parsed; any other status goes straight to the return with
                // the model left as constructed.
                if (response.IsSuccessStatusCode)
                {
                    // JObject.Parse needs the body to be a JSON object. An array, an empty body or
                    // non-JSON text throws here and is reported through the catch as Status -1.
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    // GetValue returns null for an absent key, and calling ToObject on that null
                    // throws. A reply missing Success, Status or StatusDesc therefore ends in the
                    // catch, which overwrites all three fields, rather than leaving a half-filled
                    // model.
                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    // Status is read as a short, so a number outside -32768 to 32767 fails the
                    // conversion and is reported as -1 instead.
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
                    // The payload key is only looked up on success, so a failing reply does not
                    // need to carry an Employee field at all.
                    if (result.GetValue("Success").ToObject<bool>())
                    {
                        var Employee = result.GetValue("Employee").ToObject<EmployeeModel>();
                        oRes.ExpectedObject = Employee;

                    }
                    else
                    {
                        // Clearing ExpectedObject explicitly lets callers test it for null to tell
                        // a server-side refusal apart from a returned employee.
                        oRes.ExpectedObject = null;
                    }


                }
            }
            catch (Exception ex)
            {
                // Every exception in the try collapses into the same shape: a network failure, a
                // parse error or a missing key. For example, an unreachable host gives Success
                // false, Status -1 and the HttpRequestException message, while ExpectedObject
                // keeps whatever it already held.
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            // The same instance is returned on every path: filled from the reply, filled by the
            // catch, or untouched after a non-2xx status.
            return oRes;
        }

        /// <summary>
        /// Follows the same request and reply flow as GetEmployeeDetails, against
        /// Employees/GetCompanyPermissions. On success the CompanyPages array becomes a List of
        /// MobilePagesModel in ExpectedObject.
        /// </summary>
        public async Task<RestResponseModel> GetCompanyPermissions(GetCompanyPermissionsRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Employees/GetCompanyPermissions", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
                    if (result.GetValue("Success").ToObject<bool>())
                    {
                        // An empty CompanyPages array yields an empty list, not null. A null in
                        // ExpectedObject therefore means either a reported failure or a JSON null
                        // sent for this key.
                        var AllCompanyPermissions = result.GetValue("CompanyPages").ToObject<List<MobilePagesModel>>();
                        oRes.ExpectedObject = AllCompanyPermissions;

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
        /// Posts to Employees/GetEmployeePermissions. On success it maps the single Permissions
        /// object, not a list, into an EmployeePermissionModel.
        /// </summary>
        public async Task<RestResponseModel> GetEmployeePermissions(GetEmployeePermissionsRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Employees/GetEmployeePermissions", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
                    if (result.GetValue("Success").ToObject<bool>())
                    {
                        var EmployeePermissions = result.GetValue("Permissions").ToObject<EmployeePermissionModel>();
                        oRes.ExpectedObject = EmployeePermissions;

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
        /// Sends the edited permissions to Employees/EditEmployeePermissions; no payload is read
        /// from the reply.
        /// </summary>
        public async Task<RestResponseModel> EditEmployeePermissions(EditPermissionsRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Employees/EditEmployeePermissions", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
                    // Only the failure branch touches ExpectedObject. On success it is left as the
                    // constructor set it, so callers should rely on Success here rather than on
                    // ExpectedObject.
                    if (!result.GetValue("Success").ToObject<bool>())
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
        /// Passes the route below /api/ and the request object to CallApiWithoutResponse. This
        /// method adds no handling of its own and returns that helper's model as is.
        /// </summary>
        public async Task<RestResponseModel> EditEmployeeWarehouses(EditEmployeeWarehousesRequestArgs ItemData)
        {
            return await CallApiWithoutResponse("Employees/EditEmployeeWarehouses", ItemData);
        }

        #endregion


        #region "Login Rest calls"

        public async Task<RestResponseModel> LoginUser(LoginRequestArgs LoginRequest)
        {
            // The third argument, UserData, names the reply field that CallApiWithResponse is
            // asked to extract for this login.
            return await CallApiWithResponse("Login/LoginUser", LoginRequest, "UserData");
        }

        public async Task<RestResponseModel> LoginGuest(LoginRequestArgs LoginRequest)
        {
            // Same shape as LoginUser, but against Login/LoginGuest, with the same
            // LoginRequestArgs type and UserData key.
            return await CallApiWithResponse("Login/LoginGuest", LoginRequest, "UserData");
        }

        public async Task<RestResponseModel> LoginWithSocial(SocialLoginRequestArgs LoginRequest)
        {
            // Social sign-in takes its own request type but passes the same UserData key. As a
            // result, all four login-style calls request the same reply field.
            return await CallApiWithResponse("Login/LoginWithSocial", LoginRequest, "UserData");
        }

        public async Task<RestResponseModel> SignupAccount(SingupAccountRequestArgs LoginRequest)
        {
            // Account creation also goes through the Login route and asks for UserData back, even
            // though its argument type is the signup request.
            return await CallApiWithResponse("Login/SignupAccount", LoginRequest, "UserData");
        }

        /// <summary>
        /// A status-only call: it posts to Login/ResetPassword and copies Success, Status and
        /// StatusDesc. ExpectedObject is never assigned, so StatusDesc is the only text the server
        /// can hand back to the caller.
        /// </summary>
        public async Task<RestResponseModel> ResetPassword(ResetPasswordRequestArgs ResetRequest)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Login/ResetPassword", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ResetRequest);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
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
        /// Posts to Account/ChangePassword, the only route here under Account. Its handling matches
        /// ResetPassword, with no payload read.
        /// </summary>
        public async Task<RestResponseModel> ChangePassword(PasswordChangeRequest ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Account/ChangePassword", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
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

        #region "Product Rest calls"
        /// <summary>
        /// Posts to Products/CheckIfBarcodeExists and, when Success is true, returns the matching
        /// BarcodesModel in ExpectedObject.
        /// </summary>
        public async Task<RestResponseModel> CheckIfBarcodeExists(CheckBarcodeExistsRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/CheckIfBarcodeExists", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());
                    // Unlike the other fetch methods, this one reads the payload before the status
                    // fields. If Barcode is missing or fails to deserialize, the exception skips
                    // the three assignments below, and the catch fills them with false, -1 and the
                    // message instead.
                    if (result.GetValue("Success").ToObject<bool>())
                    {
                        var Barcode = result.GetValue("Barcode").ToObject<BarcodesModel>();
                        oRes.ExpectedObject = Barcode;

                    }
                    else
                    {
                        oRes.ExpectedObject = null;
                    }

                    // Because the status fields are set after ExpectedObject, a false Success
                    // leaves the caller with a null payload alongside the server's own Status and
                    // StatusDesc.
                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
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
        /// Takes a bare reference id and wraps it in a request object, so the body is a JSON object
        /// rather than a raw number. For id 42 the body carries "ReferenceID":42. The route is
        /// Products/GetProductsOfReference, and on success the Products array becomes a List of
        /// ProductModel.
        /// </summary>
        public async Task<RestResponseModel> GetProductOfReferences(int ReferenceID)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/GetProductsOfReference", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(new GetProdutsOfReferenceRequest() { ReferenceID = ReferenceID });
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
                    if (result.GetValue("Success").ToObject<bool>())
                    {
                        var products = result.GetValue("Products").ToObject<List<ProductModel>>();
                        oRes.ExpectedObject = products;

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

        public async Task<RestResponseModel> GetProducts()
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/GetProducts", string.Empty));
            try
            {
                HttpResponseMessage response = null;
                // GetAsync sends no body or query string, so nothing in the request narrows the
                // result; the whole list comes from the server as it chooses.
                response = await client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
                    if (result.GetValue("Success").ToObject<bool>())
                    {
                        // Uses the same key and element type as GetProductOfReferences, so both
                        // methods yield a List of ProductModel in ExpectedObject.
                        var products = result.GetValue("Products").ToObject<List<ProductModel>>();
                        oRes.ExpectedObject = products;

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
        /// One route covers both adding and editing a product reference. Only the status fields
        /// come back, so this method returns no identifier for a newly added reference.
        /// </summary>
        public async Task<RestResponseModel> AddOrEditProductReference(AddOrEditProductReferanceRequest RefData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/AddOrEditProductReference", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(RefData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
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
        /// Sends a GET to Products/GetProductsReferences. On success the list sits under the
        /// ProductsReferences key and becomes a List of ProductReferenceModel.
        /// </summary>
        public async Task<RestResponseModel> GetProductReferences()
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/GetProductsReferences", string.Empty));
            try
            {
                HttpResponseMessage response = null;
                response = await client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
                    if (result.GetValue("Success").ToObject<bool>())
                    {
                        var ProductReferences = result.GetValue("ProductsReferences").ToObject<List<ProductReferenceModel>>();
                        oRes.ExpectedObject = ProductReferences;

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
        /// Posts the check request to Products/CheckProductsForNew. The Products array is read as
        /// NewProductBaseModel rather than ProductModel, so the same JSON key yields a different
        /// element type here than in GetProducts.
        /// </summary>
        public async Task<RestResponseModel> CheckProductsForNew(NewProductCheckRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/CheckProductsForNew", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
                    if (result.GetValue("Success").ToObject<bool>())
                    {
                        var ProductReferences = result.GetValue("Products").ToObject<List<NewProductBaseModel>>();
                        oRes.ExpectedObject = ProductReferences;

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
        /// Sends the AdminEditProductPackingInfoRequestArgs body to
        /// Products/AdminEditProductDimensions; only the status fields come back.
        /// </summary>
        public async Task<RestResponseModel> AdminEditProductDimensions(AdminEditProductPackingInfoRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/AdminEditProductDimensions", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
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
        /// A single route handles both editing and deleting an image. This method adds no flag of
        /// its own, so the contents of ItemData are all that distinguish the two, and the reply
        /// carries status only.
        /// </summary>
        public async Task<RestResponseModel> EditOrDeleteProductImage(EditOrDeleteProductImageArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/EditOrDeleteProductImage", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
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
        /// Uses the same request type as DeleteProduct, so one AdminProductDeleteRequestArgs object
        /// can be sent first here and then to DeleteProduct.
        /// </summary>
        public async Task<RestResponseModel> CheckProductDeleteable(AdminProductDeleteRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/CheckProductDeleteable", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
                    if (result.GetValue("Success").ToObject<bool>())
                    {
                        // ExpectedObject holds a boxed bool on success and null on failure, so a
                        // caller must check for null before unboxing. A value of false means the
                        // check ran and the answer was no.
                        var CanDeleteable = result.GetValue("CanDeleteable").ToObject<bool>();
                        oRes.ExpectedObject = CanDeleteable;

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
        /// Posts to Products/DeleteProduct and reads only the status fields. This method does not
        /// call CheckProductDeleteable itself, so any ordering between the two is left to the
        /// caller.
        /// </summary>
        public async Task<RestResponseModel> DeleteProduct(AdminProductDeleteRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/DeleteProduct", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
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
        /// Returns status only. A Status of -1 means the request never completed or its reply could
        /// not be read; any other value was sent by the server.
        /// </summary>
        public async Task<RestResponseModel> ApproveProduct(AdminProductApproveRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/ApproveProduct", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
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
        /// Same status-only pattern against Products/FeatureProduct, with an
        /// AdminProductFeaturedRequestArgs body.
        /// </summary>
        public async Task<RestResponseModel> FeatureProduct(AdminProductFeaturedRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/FeatureProduct", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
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
        /// Same pattern against Products/PublishProduct. Approving, featuring and publishing are
        /// three separate calls, each with its own request type and route.
        /// </summary>
        public async Task<RestResponseModel> PublishProduct(AdminProductPublishRequestArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/PublishProduct", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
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
        /// Posts tag edits to Products/EditProductTags. A non-2xx status leaves the new instance
        /// unmodified, which differs from the Status -1 produced when an exception is caught.
        /// </summary>
        public async Task<RestResponseModel> EditProductTags(AdminProductsTagsEditArgs ItemData)
        {
            RestResponseModel oRes = new RestResponseModel();
            var uri = new Uri(string.Format(Statics.ApiUri + "/api/Products/EditProductTags", string.Empty));
            try
            {
                var json = JsonConvert.SerializeObject(ItemData);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                HttpResponseMessage response = null;
                response = await client.PostAsync(uri, content);
                if (response.IsSuccessStatusCode)
                {
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());

                    oRes.Success = result.GetValue("Success").ToObject<bool>();
                    oRes.Status = result.GetValue("Status").ToObject<short>();
                    oRes.StatusDesc = result.GetValue("StatusDesc").ToObject<string>();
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
