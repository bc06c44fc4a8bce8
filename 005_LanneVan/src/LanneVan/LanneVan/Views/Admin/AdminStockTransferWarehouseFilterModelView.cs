/*
 * Gets the warehouse filter options for stock transfer packages of the current account in one
 * request.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views.Admin
{
    public class AdminStockTransferWarehouseFilterModelView : ListModelView<StockTransferWarehouseFilterModel>
    {
        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetStockTransferPackageWHFilter(new GetWithCompanyIDRequestArgs { AccountID = App.AccountID });
        }
    }
}
