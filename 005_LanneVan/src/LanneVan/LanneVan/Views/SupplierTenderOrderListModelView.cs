/*
 * Lists a supplier's tender orders. The request carries only the SupplierID set on the view.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class SupplierTenderOrderListModelView : ListModelView<InvestingOrdersModel>
    {
        public SupplierTenderOrderListModelView(bool small)
        {
        }

        public int SupplierID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetTenderOrdersForSupplier(new GetSupplierTenderOrderRequestArgs { SupplierID = SupplierID });
        }
    }
}
