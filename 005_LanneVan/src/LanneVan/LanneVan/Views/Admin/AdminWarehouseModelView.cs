/*
 * Gets all warehouses of the current account in one request whatever the page requested.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views.Admin
{
    public class AdminWarehouseModelView : ListModelView<WarehouseModel>
    {
        public AdminWarehouseModelView(bool editable)
        {
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.AdminGetWarehouse(new GetWarehouseRequestArgs { AccountID = App.AccountID });
        }
    }
}
