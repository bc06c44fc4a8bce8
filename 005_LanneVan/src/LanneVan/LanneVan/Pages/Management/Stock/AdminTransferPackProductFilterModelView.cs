/*
 * Pages through the products of one transfer pack. Fetch sends PackID as the package ID, along
 * with the current SortData and the paging values. Read takes the items from the response's
 * "Product" element.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;

namespace LanneVan.Pages.Management.Stock
{
    public class AdminTransferPackProductFilterModelView : ListModelView<StockManagementProductDetailModel>
    {
        public int PackID { get; set; }

        /// <summary>
        /// Read on every Fetch, so a change takes effect on the next page loaded or the next
        /// refresh.
        /// </summary>
        public SortRequest SortData { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetStockTransferPackProducts(new GetStockTransportPackRequestArgs { PackageID = PackID, SortData = SortData, CurrentPage = page, PageSize = PageSize });
        }

        protected override IEnumerable<StockManagementProductDetailModel> Read(JToken data)
        {
            return ReadPage(data, "Product");
        }
    }
}
