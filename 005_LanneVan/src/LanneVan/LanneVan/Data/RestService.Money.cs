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
    }
}
