/*
 * Wraps the account group and currency endpoints; each returns the untyped response from
 * CallApiWithResponse unchanged.
 */
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Data
{
    public partial class RestService
    {
        public async Task<RestResponseModel> GetAccountGroups()
        {
            return await CallApiWithResponse("Account/GetAccountGroups", null, "AccountGroups");
        }

        /// <summary>
        /// The request type is written with its full namespace even though only LanneVan.Models is
        /// imported.
        /// </summary>
        public async Task<RestResponseModel> AddOrEditCurrency(Models.Request.AddOrEditCurrencyRequestArgs ItemData)
        {
            return await CallApiWithResponse("Settings/AddOrEditCurrency", ItemData, "Currency");
        }

        public async Task<RestResponseModel> AddOrEditGroup(Models.Request.AddOrEditGroupRequestArgs ItemData)
        {
            return await CallApiWithResponse("Account/AddOrEditGroup", ItemData, "Group");
        }
    }
}
