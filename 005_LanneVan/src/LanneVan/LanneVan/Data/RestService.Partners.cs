/*
 * Wraps employee, invitation and reseller endpoints and adds typed views over customer, order and
 * cart responses. The simple wrappers return the untyped response as it comes; GetResellerDetails
 * turns a JSON result into an AccountModel in place. The typed methods pass responses through
 * Typed, which copies the status fields into a new generic response and turns the JSON into T.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Data
{
    public partial class RestService
    {
        public async Task<RestResponseModel> GetEmployees(EmployeeListRequest ItemData)
        {
            return await CallApiWithResponse("Employees/GetEmployees", ItemData, "Employees");
        }

        public async Task<RestResponseModel> AddOrEditEmployee(AddOrEditEmployeeRequest ItemData)
        {
            return await CallApiWithResponse("Employees/AddOrEditEmployee", ItemData, "Employee");
        }

        public async Task<RestResponseModel> CheckInvitationEmailAddress(CheckInvitationEmailRequest ItemData)
        {
            return await CallApiWithResponse("Employees/CheckInvitationEmailAddress", ItemData, "EmailCheck");
        }

        public async Task<RestResponseModel> InviteSomeone(InviteSomeoneRequestArgs ItemData)
        {
            return await CallApiWithResponse("Employees/InviteSomeone", ItemData, "InvitationCode");
        }

        public async Task<RestResponseModel> SendLanneVanInvitation(SupplierIniviationRequestArgs ItemData)
        {
            return await CallApiWithResponse("Account/SendLanneVanInvitation", ItemData, "InvitationCode");
        }

        public async Task<RestResponseModel> SetGroupsOfAccount(SetGroupsOfAccountRequestArgs ItemData)
        {
            return await CallApiWithResponse("Account/SetGroupsOfAccount", ItemData, "Account");
        }

        public async Task<RestResponseModel> GetResellerDetails(AccountDetailsRequestArgs ItemData)
        {
            var res = await CallApiWithResponse("Reseller/GetResellerDetails", ItemData, "Account");
            // Converts only when the result is still JSON; any other value, null included, is
            // returned as it is.
            if (res.ExpectedObject is JToken token)
                res.ExpectedObject = token.ToObject<AccountModel>();
            return res;
        }

        public async Task<RestResponseModel<List<CustomerModel>>> GetCustomersList()
        {
            // No list key is given, so the whole result must be the customer array.
            return Typed<List<CustomerModel>>(await GetCustomers(new GetCustomerListRequestArgs()));
        }

        public async Task<RestResponseModel<List<OrderModel>>> GetOrders()
        {
            // The orders result comes as an object whose "Orders" member holds the list, so Typed
            // reads that member.
            return Typed<List<OrderModel>>(await GetOrdersForAdmin(new GetOrdersRequestArgs()), "Orders");
        }

        public async Task<RestResponseModel<CustomerCartModel>> GetCustomerCart(int CustomerID)
        {
            var res = Typed<OrderModel>(await GetCartForCustomer(new GetCartItemsRequestArgs() { CustomerID = CustomerID }));
            var cart = new CustomerCartModel();
            // A missing order leaves the cart with no order added. A null product list gives an
            // empty line list; each product maps ID to ProductID, Name to Name and CartCount to
            // Quantity.
            if (res.Data != null)
                cart.Orders.Add(new CustomerCartOrderModel() { ID = res.Data.ID, CartLines = (res.Data.ProductList ?? new List<CartProductModel>()).Select(x => new CustomerCartLineModel() { ProductID = x.ID, Name = x.Name, Quantity = x.CartCount }).ToList() });
            return new RestResponseModel<CustomerCartModel>() { Success = res.Success, Status = res.Status, StatusDesc = res.StatusDesc, Message = res.Message, Data = cart };
        }

        /// <summary>
        /// Never changes the incoming response. Example: with listKey "Orders" and a result of the
        /// form {"Orders":[...]}, the array becomes Data; a result that is not a JSON object is
        /// converted whole. A missing token, a missing member or a JSON null gives default(T),
        /// which is null for the list and model types used here.
        /// </summary>
        static RestResponseModel<T> Typed<T>(RestResponseModel res, string listKey = null)
        {
            var token = res.ExpectedObject as JToken;
            if (listKey != null && token is JObject page)
                token = page[listKey];
            return new RestResponseModel<T>()
            {
                Success = res.Success,
                Status = res.Status,
                StatusDesc = res.StatusDesc,
                Message = res.StatusDesc,
                ExpectedObject = res.ExpectedObject,
                Data = token == null || token.Type == JTokenType.Null ? default(T) : token.ToObject<T>()
            };
        }
    }
}
