/*
 * Gets the current account's stock management product filters in one request, parsed as a list by
 * the base Read.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views.Admin
{
    public class AdminStockManagementProductFilterModelView : ListModelView<StockManagementProductFilterModel>
    {
        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetStockManagementProductFilters(new GetWithCompanyIDRequestArgs { AccountID = App.AccountID });
        }
    }
}
