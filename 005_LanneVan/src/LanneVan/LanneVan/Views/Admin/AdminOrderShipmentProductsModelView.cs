/*
 * Pages through the stock items of one order. OrderID must be set before a refresh, each request
 * sends the page and PageSize, and the page's items are read from "OrderStocks".
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views.Admin
{
    public class AdminOrderShipmentProductsModelView : ListModelView<StockModel>
    {
        public int OrderID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetStockItemsByOrderID(new GetStockItemsByOrderIDRequestArgs { OrderID = OrderID, CurrentPage = page, PageSize = PageSize });
        }

        protected override IEnumerable<StockModel> Read(JToken data)
        {
            return ReadPage(data, "OrderStocks");
        }
    }
}
