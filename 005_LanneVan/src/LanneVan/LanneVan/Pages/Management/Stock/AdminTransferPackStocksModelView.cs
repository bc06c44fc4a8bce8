/*
 * Pages through the stock items of one transfer pack that belong to one product. Fetch sends
 * PackID, ProductID, SortData and Filter together with the page number and PageSize. Read takes
 * the items from the response's "StockItems" element.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;

namespace LanneVan.Pages.Management.Stock
{
    public class AdminTransferPackStocksModelView : ListModelView<StockModel>
    {
        public int PackID { get; set; }

        public int ProductID { get; set; }

        public SortRequest SortData { get; set; }

        /// <summary>
        /// Like the other properties, it is read again on every Fetch, so changes apply from the
        /// next request.
        /// </summary>
        public StockFilterModel Filter { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetTransferPackStocks(new GetStockTransportPackRequestArgs { PackageID = PackID, ProductID = ProductID, SortData = SortData, Filter = Filter, CurrentPage = page, PageSize = PageSize });
        }

        protected override IEnumerable<StockModel> Read(JToken data)
        {
            return ReadPage(data, "StockItems");
        }
    }
}
