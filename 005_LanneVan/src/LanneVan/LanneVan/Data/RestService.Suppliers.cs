using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Data
{
    public partial class RestService
    {
        public async Task<RestResponseModel> GetSupplierProducts(SupplierProductsRequest ItemData)
        {
            return await CallApiWithResponse("Supplier/GetSupplierProducts", ItemData, "Products");
        }

        public async Task<RestResponseModel> AddSupplierSelfProductOffer(NewSupplierSPORequestArgs ItemData)
        {
            return await CallApiWithoutResponse("Supplier/AddSupplierSelfProductOffer", ItemData);
        }

        public async Task<RestResponseModel> GetSupplierSOPs(GetSupplierSOPsRequestArgs ItemData)
        {
            return await CallApiWithResponse("Supplier/GetSupplierSOPs", ItemData, "SOPs");
        }
    }
}
