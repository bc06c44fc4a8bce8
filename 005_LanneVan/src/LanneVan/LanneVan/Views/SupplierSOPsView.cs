/*
 * Lists self-offered products for the supplier in SupplierAccountID. The IsAdmin flag is sent
 * along with that ID.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class SupplierSOPsView : ListModelView<SupplierSOProductsModel>
    {
        public bool IsAdmin { get; set; }

        public int SupplierAccountID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetSupplierSOPs(new GetSupplierSOPsRequestArgs { IsAdmin = IsAdmin, SupplierAccountID = SupplierAccountID });
        }
    }
}
