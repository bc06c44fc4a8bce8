/*
 * Pages through the history of one transfer pack. Fetch sends PackID as the package ID with the
 * requested page and the base class's PageSize. Read takes the items from the response's
 * "PackHistory" element.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;

namespace LanneVan.Pages.Management.Stock
{
    public class AdminTransferPackHistoryModelView : ListModelView<StockTransportPackModel>
    {
        public int PackID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetStockTransferPackHistory(new GetStockTransportPackRequestArgs { PackageID = PackID, CurrentPage = page, PageSize = PageSize });
        }

        protected override IEnumerable<StockTransportPackModel> Read(JToken data)
        {
            return ReadPage(data, "PackHistory");
        }
    }
}
