/*
 * Wraps two account and settings endpoints; each passes its route, the request (null when none)
 * and a result name to CallApiWithResponse and returns the response as it comes.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Data
{
    public partial class RestService
    {
        public async Task<RestResponseModel> CurrencyUpdate(CurrencyUpdateRequest ItemData)
        {
            return await CallApiWithResponse("Account/CurrencyUpdate", ItemData, "Currency");
        }

        public async Task<RestResponseModel> GetLanguages()
        {
            return await CallApiWithResponse("Settings/GetLanguages", null, "LangModel");
        }
    }
}
