/*
 * Pages through one warehouse's stock transfer packages, sending WarehouseID, SortData and Filter
 * with each page. Set them before calling RefreshData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views.Admin
{
    public class AdminStockTransferListModelView : ListModelView<StockTransportPackDetailModel>
    {
        public int WarehouseID { get; set; }

        public SortRequest SortData { get; set; }

        public StockTransportPackFilterModel Filter { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetStockTransportPackFilterDetail(new StockTransportPackFilterDetailRequestArgs { CompanyID = App.AccountID, WarehouseID = WarehouseID, SortData = SortData, Filter = Filter, CurrentPage = page, PageSize = PageSize });
        }

        protected override IEnumerable<StockTransportPackDetailModel> Read(JToken data)
        {
            // Accepts a bare array, or an object whose total is ItemsCount and whose packages are
            // under "StockTransportPackages".
            return ReadPage(data, "StockTransportPackages");
        }
    }
}
