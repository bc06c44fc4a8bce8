/*
 * Lists stock items for one product in one warehouse, one page at a time. The request adds
 * App.AccountID as the company, along with the current sort order and filter. Read takes the rows
 * from the "StockItems" part of each page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views
{
    public class ProductStocksModelView : ListModelView<StockModel>
    {
        public int ProductID { get; set; }

        public int WarehouseID { get; set; }

        public SortRequest SortData { get; set; }

        public StockFilterModel Filter { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetStockItemsByProductID(new GetStockItemsRequestArgs { ProductID = ProductID, WarehouseID = WarehouseID, CompanyID = App.AccountID, SortData = SortData, Filter = Filter, CurrentPage = page, PageSize = PageSize });
        }

        protected override IEnumerable<StockModel> Read(JToken data)
        {
            return ReadPage(data, "StockItems");
        }
    }
}
