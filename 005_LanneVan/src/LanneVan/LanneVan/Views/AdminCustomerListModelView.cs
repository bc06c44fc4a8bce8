/*
 * Customer list for admin screens. Fetch sends an empty request and does not use the page number.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class AdminCustomerListModelView : ListModelView<CustomerModel>
    {
        public AdminCustomerListModelView(bool editable)
        {
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetCustomers(new GetCustomerListRequestArgs());
        }
    }
}
