/*
 * List view model for a customer's addresses. Fetch ignores the page number and requests the
 * addresses for AccountID, so AccountID must be set before refreshing.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class AccountAddressModelView : ListModelView<AccountAddresModel>
    {
        public AccountAddressModelView(bool editable)
        {
        }

        public int AccountID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetAccountAddresses(new GetAccountAddressRequest { CustomerID = AccountID });
        }
    }
}
