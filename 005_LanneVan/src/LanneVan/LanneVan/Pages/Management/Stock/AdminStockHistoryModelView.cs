/*
 * Pages through the history of one stock item. Fetch asks the REST bridge for one page of
 * StockID's history, using the base class's PageSize. Read takes the items out of the response's
 * "StockHistory" element.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;

namespace LanneVan.Pages.Management.Stock
{
    public class AdminStockHistoryModelView : ListModelView<StockModel>
    {
        public int StockID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetStockHistory(new GetStockRequestArgs { StockID = StockID, CurrentPage = page, PageSize = PageSize });
        }

        protected override IEnumerable<StockModel> Read(JToken data)
        {
            return ReadPage(data, "StockHistory");
        }
    }
}
