/*
 * Checks and adds products for a supplier, using one request type for both calls. The check turns
 * its JSON result into a list of NewProductBaseModel in place through As, while the add call
 * returns no result object.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Data
{
    public partial class RestService
    {
        public async Task<RestResponseModel> CheckProductsForSupplier(NewSupplierProductRequest ItemData)
        {
            return As<List<NewProductBaseModel>>(await CallApiWithResponse("Supplier/CheckProductsForSupplier", ItemData, "Products"));
        }

        public async Task<RestResponseModel> AddProductsToSupplier(NewSupplierProductRequest ItemData)
        {
            return await CallApiWithoutResponse("Supplier/AddProductsToSupplier", ItemData);
        }
    }
}
