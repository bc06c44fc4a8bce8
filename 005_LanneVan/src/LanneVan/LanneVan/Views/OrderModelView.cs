/*
 * Loads one order's details and lists its products. The response is a whole order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views
{
    public class OrderModelView : ListModelView<CartProductModel>
    {
        public OrderModelView(bool editable)
        {
        }

        public int OrderID { get; set; }

        public OrderModel Order { get; private set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetOrderDetails(new GetOrderDetailsRequestArgs { OrderID = OrderID });
        }

        protected override IEnumerable<CartProductModel> Read(JToken data)
        {
            // As a side effect, Read keeps the full order in Order. An order without a product
            // list yields no items.
            Order = data.ToObject<OrderModel>();
            return Order.ProductList ?? new List<CartProductModel>();
        }
    }
}
