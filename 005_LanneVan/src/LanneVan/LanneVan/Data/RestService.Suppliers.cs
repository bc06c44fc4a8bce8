/*
 * Wraps supplier, product offer and bazaar endpoints. Calls made through As return the same
 * response object with a JSON result replaced by the typed model, so callers can cast
 * ExpectedObject directly; the others return it as JSON or, for the no-response calls, without a
 * result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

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

        public async Task<RestResponseModel> GetBazaars()
        {
            // Callers receive a List<BazaarModel> in ExpectedObject, not a JToken.
            return As<List<BazaarModel>>(await CallApiWithResponse("Supplier/GetBazaars", null, "Bazaars"));
        }

        public async Task<RestResponseModel> AddOrEditBazaar(AddOrEditBazaarRequest ItemData)
        {
            return await CallApiWithoutResponse("Supplier/AddOrEditBazaar", ItemData);
        }

        public async Task<RestResponseModel> GetSupplierTypes()
        {
            return As<List<SupplierTypeModel>>(await CallApiWithResponse("Supplier/GetSupplierTypes", null, "SupplierTypes"));
        }

        public async Task<RestResponseModel> CheckIfSupplierExists(CheckSupplierExistsRequestArgs ItemData)
        {
            // The result is a list even for a single check, so callers test its count and not null
            // alone.
            return As<List<AccountModel>>(await CallApiWithResponse("Supplier/CheckIfSupplierExists", ItemData, "Suppliers"));
        }

        public async Task<RestResponseModel> AddSupplier(NewSupplierRequest ItemData)
        {
            return As<AccountModel>(await CallApiWithResponse("Supplier/AddSupplier", ItemData, "Supplier"));
        }

        public async Task<RestResponseModel> AdminEditSupplierAccount(SupplierUpdateRequest ItemData)
        {
            return await CallApiWithoutResponse("Supplier/AdminEditSupplierAccount", ItemData);
        }

        public async Task<RestResponseModel> DeleteProductOfSupplier(SupplierProductDeleteRequest ItemData)
        {
            return await CallApiWithoutResponse("Supplier/DeleteProductOfSupplier", ItemData);
        }

        /// <summary>
        /// Changes the given response in place and returns the same object. A result that is not
        /// JSON, such as null or an already typed model, is left as it is, so calling it twice does
        /// no harm.
        /// </summary>
        static RestResponseModel As<T>(RestResponseModel res)
        {
            if (res.ExpectedObject is JToken token)
                res.ExpectedObject = token.ToObject<T>();
            return res;
        }
    }
}
