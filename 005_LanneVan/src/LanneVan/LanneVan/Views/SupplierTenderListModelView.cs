/*
 * Lists a supplier's tenders. It reuses the invitation request type and sets only SupplierID on
 * it.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class SupplierTenderListModelView : ListModelView<InvestingModel>
    {
        public SupplierTenderListModelView(bool small)
        {
        }

        public int SupplierID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetTendersForSupplier(new GetTenderInvitationsRequestArgs { SupplierID = SupplierID });
        }
    }
}
