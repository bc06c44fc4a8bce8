/*
 * Stock type list. Each fetch requests all types, ignoring the page.
 */
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class AdminStockTypesModelView : ListModelView<StockTypesModel>
    {
        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetStockTypes();
        }
    }
}
