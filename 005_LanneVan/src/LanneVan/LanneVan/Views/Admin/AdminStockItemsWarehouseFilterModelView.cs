/*
 * Gets warehouse filter options for one product of the current account in one request; set
 * ProductID before refreshing.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views.Admin
{
    public class AdminStockItemsWarehouseFilterModelView : ListModelView<StockManagementProductFilterModel>
    {
        public int ProductID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetStockItemsWarehouseFilters(new GetStockItemsRequestArgs { ProductID = ProductID, CompanyID = App.AccountID });
        }
    }
}
