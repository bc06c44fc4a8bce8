/*
 * Paged admin order list. Each fetch sends the page number, PageSize, sort data and a status ID.
 * Read takes each page's rows from the "Orders" field of the response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views
{
    public class AdminOrderListModelView : ListModelView<OrderModel>
    {
        public AdminOrderListModelView(bool editable)
        {
        }

        public OrderStatus OrderStatus { get; set; }

        public OrderFilterModel Filter { get; set; }

        public SortRequest SortData { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            // A non-null Filter supplies the status ID, and OrderStatus is used only when no
            // filter is set.
            return App.RestBridge.GetOrdersForAdmin(new GetOrdersRequestArgs
            {
                StatusID = Filter != null ? Filter.StatusID : (int)OrderStatus,
                SortData = SortData,
                PageSize = PageSize,
                CurrentPage = page
            });
        }

        /// <summary>
        /// Rows come from the "Orders" field, not from the response root.
        /// </summary>
        protected override IEnumerable<OrderModel> Read(JToken data)
        {
            return ReadPage(data, "Orders");
        }
    }
}
