/*
 * Pages through one warehouse's product details for the current company. Each fetch reads
 * WarehouseID and SortData again, so changes take effect on the next RefreshData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views.Admin
{
    public class AdminStockManagementProductsModelView : ListModelView<StockManagementProductDetailModel>
    {
        public int WarehouseID { get; set; }

        public SortRequest SortData { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetStockManagementProductFilterDetail(new StockManagementProductFilterDetailRequestArgs { CompanyID = App.AccountID, WarehouseID = WarehouseID, SortData = SortData, CurrentPage = page, PageSize = PageSize });
        }

        protected override IEnumerable<StockManagementProductDetailModel> Read(JToken data)
        {
            // Accepts a bare array, or an object with ItemsCount and a "Product" list.
            return ReadPage(data, "Product");
        }
    }
}
