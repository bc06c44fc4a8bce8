/*
 * Holds the HttpClient that the endpoint wrappers share, builds per-call account and culture
 * details, and provides the POST helpers. PostApi sends JSON, can add Accept-Language, and throws
 * on a non-success HTTP status. ReadStatus copies the status triple, and CallApiWithResponseAt
 * also pulls out one keyed payload. Both Call helpers report any exception as Status -1 with its
 * message.
 */
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace LanneVan.Data
{
    /// <summary>
    /// Snapshot of the logged-in account id and culture, rebuilt on every read of AuthDetails.
    /// </summary>
    public class RestAuthDetails
    {
        public int AccountID { get; set; }
        public CultureInfo Culture { get; set; }
    }

    public partial class RestService
    {
        public RestService()
        {
            client = new HttpClient();
            client.Timeout = TimeSpan.FromSeconds(100);
        }

        public RestAuthDetails AuthDetails
        {
            get
            {
                var user = App.LoggedUser;
                string culture = user?.Currency?.CultureInfo;
                if (string.IsNullOrEmpty(culture))
                    culture = App.DefaultCulture;
                // With no logged-in user the id is 0. The culture falls back from the user's
                // currency to App.DefaultCulture and then to InvariantCulture, and an unknown
                // culture name makes GetCultureInfo throw.
                return new RestAuthDetails()
                {
                    AccountID = user != null ? user.AccountID : 0,
                    Culture = string.IsNullOrEmpty(culture) ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(culture)
                };
            }
        }

        async Task<JObject> PostApi(string BaseUri, string Action, object ItemData, bool IsLocalized)
        {
            var uri = new Uri(BaseUri + "/api/" + Action);
            var request = new HttpRequestMessage(HttpMethod.Post, uri);
            request.Content = new StringContent(JsonConvert.SerializeObject(ItemData), Encoding.UTF8, "application/json");
            string culture = App.LoggedUser?.Language?.Culture;
            // The header is added only when IsLocalized is true and the user has a language
            // culture; every call in the Commerce methods passes false.
            if (IsLocalized && !string.IsNullOrEmpty(culture))
                request.Headers.AcceptLanguage.ParseAdd(culture);

            HttpResponseMessage response = await client.SendAsync(request);
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException("HTTP " + (int)response.StatusCode + " " + response.ReasonPhrase);
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        static void ReadStatus(JObject result, RestResponseModel oRes)
        {
            oRes.Success = result.GetValue("Success").ToObject<bool>();
            oRes.Status = result.GetValue("Status").ToObject<short>();
            // An absent StatusDesc becomes null, while a missing Success or Status throws and ends
            // in the caller's catch.
            oRes.StatusDesc = result.GetValue("StatusDesc")?.ToObject<string>();
        }

        async Task<RestResponseModel> CallApiWithResponse(string Action, object ItemData, string ResponseKey, bool IsLocalized = true)
        {
            return await CallApiWithResponseAt(Statics.ApiUri, Action, ItemData, ResponseKey, IsLocalized);
        }

        async Task<RestResponseModel> CallApiWithResponseAt(string BaseUri, string Action, object ItemData, string ResponseKey, bool IsLocalized = true)
        {
            RestResponseModel oRes = new RestResponseModel();
            try
            {
                JObject result = await PostApi(BaseUri, Action, ItemData, IsLocalized);
                ReadStatus(result, oRes);
                JToken value = oRes.Success && !string.IsNullOrEmpty(ResponseKey) ? result.GetValue(ResponseKey) : null;
                // A primitive payload is unwrapped, so an integer arrives as a long and a string
                // as a string. Objects and arrays stay JToken, and an empty key or a failed reply
                // yields null.
                oRes.ExpectedObject = value is JValue ? ((JValue)value).Value : value;
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        async Task<RestResponseModel> CallApiWithoutResponse(string Action, object ItemData, bool IsLocalized = true)
        {
            RestResponseModel oRes = new RestResponseModel();
            try
            {
                ReadStatus(await PostApi(Statics.ApiUri, Action, ItemData, IsLocalized), oRes);
            }
            catch (Exception ex)
            {
                oRes.Success = false;
                oRes.Status = -1;
                oRes.StatusDesc = ex.Message;
            }
            return oRes;
        }

        public async Task<RestResponseModel> GetAppSettingsWithCustomUri(string Uri)
        {
            // Trimming the trailing slash keeps the URI from containing "//api/" when the given
            // base ends with a slash.
            return await CallApiWithResponseAt(Uri.TrimEnd('/'), "Settings/GetAppSettings", new AppSettingsRequest(), "Settings");
        }

        public async Task<RestResponseModel> GetAppSettingsV2(AppSettingsRequest ItemData)
        {
            return await CallApiWithResponse("Settings/GetAppSettingsV2", ItemData, "SettingsV2");
        }

        public async Task<RestResponseModel> GetLanguage(AppSettingsRequest ItemData)
        {
            return await CallApiWithResponse("Settings/GetLanguage", ItemData, "LangModel");
        }

        public async Task<RestResponseModel> GetLanguageData(AppSettingsRequest ItemData)
        {
            return await CallApiWithResponse("Settings/GetLanguageData", ItemData, "LangData");
        }

        public async Task<RestResponseModel> GetCurrencies()
        {
            return await CallApiWithResponse("Settings/GetCurrencies", null, "Currencies");
        }

        public async Task<RestResponseModel> AccountUpdate(AccountUpdateRequestArgs ItemData)
        {
            return await CallApiWithoutResponse("Account/AccountUpdate", ItemData);
        }
    }
}
