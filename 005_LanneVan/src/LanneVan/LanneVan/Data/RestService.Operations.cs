/*
 * Fetches multi-language variant data for a product and returns the untyped response under the
 * result name "MLData".
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Data
{
    public partial class RestService
    {
        public async Task<RestResponseModel> GetMLVariantData(GetMultiLangVariantDataRequest ItemData)
        {
            return await CallApiWithResponse("Products/GetMLVariantData", ItemData, "MLData");
        }
    }
}
