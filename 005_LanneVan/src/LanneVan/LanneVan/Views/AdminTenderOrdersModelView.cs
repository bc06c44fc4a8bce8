/*
 * Tender orders list filtered by status.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class AdminTenderOrdersModelView : ListModelView<InvestingOrdersModel>
    {
        public AdminTenderOrdersModelView(bool editable)
        {
        }

        public TenderOrderStatus OrderStatus { get; set; }

        public TenderOrderStatus OrderStatus2 { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            // OrderStatus2 wins unless it is All, in which case OrderStatus is sent. The page
            // number is not used.
            return App.RestBridge.GetTenderOrders(new GetTenderOrdersRequestArgs { StatusID = (int)(OrderStatus2 != TenderOrderStatus.All ? OrderStatus2 : OrderStatus) });
        }
    }
}
