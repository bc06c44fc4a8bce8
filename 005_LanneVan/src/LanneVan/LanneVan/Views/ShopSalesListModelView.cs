/*
 * Lists the orders GetStoreSalesList returns for account CompanyID on today's date, optionally
 * refreshing once the constructor has returned.
 */
using System;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class ShopSalesListModelView : ListModelView<OrderModel>
    {
        public int CompanyID { get; set; }

        public ShopSalesListModelView(bool LoadData = true)
        {
            if (LoadData)
                _ = RefreshAfterInit();
        }

        private async Task RefreshAfterInit()
        {
            // Defers RefreshData past the constructor so an object initializer can set CompanyID
            // before the request is built.
            await Task.Yield();
            await RefreshData();
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetStoreSalesList(new GetStoreSalesRequestsArg() { AccountID = CompanyID, ReportDate = DateTime.Today });
        }
    }
}
