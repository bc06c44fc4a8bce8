/*
 * Lists tender invitations for a supplier. The request sends SupplierID and StatusID as they are
 * set when the fetch runs.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class SupplierTenderInviteListModelView : ListModelView<InvestingModel>
    {
        public SupplierTenderInviteListModelView(bool small)
        {
        }

        public int SupplierID { get; set; }

        public int StatusID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetTenderInvitationsForSupplier(new GetTenderInvitationsRequestArgs { SupplierID = SupplierID, StatusID = StatusID });
        }
    }
}
