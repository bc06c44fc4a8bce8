/*
 * Saves the account's chosen interests through CallApiWithoutResponse and returns its response.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Data
{
    public partial class RestService
    {
        public async Task<RestResponseModel> SetAccountInterests(SetAccountInterestsRequestArgs ItemData)
        {
            return await CallApiWithoutResponse("Account/SetAccountInterests", ItemData);
        }
    }
}
