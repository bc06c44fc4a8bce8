/*
 * Thin wrappers over account, settings, customer service, supplier and store endpoints. Each
 * passes its route, the request and a result name to CallApiWithResponse and returns the untyped
 * response without changing it; AcceptInvitation instead uses CallApiWithoutResponse and gives no
 * result name.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Data
{
    public partial class RestService
    {
        public async Task<RestResponseModel> GetAccountAddresses(GetAccountAddressRequest ItemData)
        {
            return await CallApiWithResponse("Account/GetAccountAddresses", ItemData, "Addresses");
        }

        public async Task<RestResponseModel> GetAccountInterests(AccountDetailsRequestArgs ItemData)
        {
            return await CallApiWithResponse("Account/GetAccountInterests", ItemData, "Interests");
        }

        /// <summary>
        /// The lookup calls with no request pass null as the body.
        /// </summary>
        public async Task<RestResponseModel> GetCountries()
        {
            return await CallApiWithResponse("Settings/GetCountries", null, "Countries");
        }

        public async Task<RestResponseModel> GetProvinces(ProvienceRequest ItemData)
        {
            // The result name is spelled "Proviences", as in the request type name, and must stay
            // exactly as written.
            return await CallApiWithResponse("Settings/GetProvinces", ItemData, "Proviences");
        }

        public async Task<RestResponseModel> GetCities(CityRequest ItemData)
        {
            return await CallApiWithResponse("Settings/GetCities", ItemData, "Cities");
        }

        public async Task<RestResponseModel> GetFeedbackTypes()
        {
            return await CallApiWithResponse("CustomerService/GetFeedbackTypes", null, "FeedbackTypes");
        }

        public async Task<RestResponseModel> GetSuppliers()
        {
            return await CallApiWithResponse("Supplier/GetSuppliers", null, "Suppliers");
        }

        public async Task<RestResponseModel> GetStoreLocations()
        {
            return await CallApiWithResponse("Store/GetStoreLocations", null, "Stores");
        }

        /// <summary>
        /// The method name is spelled "AddOredit" while the route is "AddOrEditAccountAddress";
        /// callers use the method name as it stands.
        /// </summary>
        public async Task<RestResponseModel> AddOreditAccountAddress(AddOrEditAccountAddressRequest ItemData)
        {
            return await CallApiWithResponse("Account/AddOrEditAccountAddress", ItemData, "Address");
        }

        public async Task<RestResponseModel> AddPhotoAccount(AddPhotoToAccountRequestArgs ItemData)
        {
            return await CallApiWithResponse("Account/AddPhotoAccount", ItemData, "ImagePath");
        }

        public async Task<RestResponseModel> AcceptInvitation(InvitationAcceptRequestArgs ItemData)
        {
            return await CallApiWithoutResponse("Account/AcceptInvitation", ItemData);
        }
    }
}
