/*
 * Stock packing status list. Each fetch requests all statuses, ignoring the page.
 */
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class AdminStockPackingstatuses : ListModelView<StockPackingStatusModel>
    {
        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetStockPackingStatuses();
        }
    }
}
