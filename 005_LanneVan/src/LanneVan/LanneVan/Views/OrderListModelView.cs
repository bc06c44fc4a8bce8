/*
 * Lists the logged-in customer's orders with one status, one page at a time. Read takes the rows
 * from the "Orders" part of each page.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views
{
    public class OrderListModelView : ListModelView<OrderModel>
    {
        public OrderListModelView(bool editable)
        {
        }

        public OrderStatus OrderStatus { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetOrdersForCustomer(new GetOrdersRequestArgs
            {
                CustomerID = App.LoggedUser.AccountID,
                StatusID = (int)OrderStatus,
                CurrentPage = page,
                PageSize = PageSize
            });
        }

        protected override IEnumerable<OrderModel> Read(JToken data)
        {
            return ReadPage(data, "Orders");
        }
    }
}
