/*
 * Lists payment types in one request whatever the page. load=true starts a refresh from the
 * constructor that is not awaited.
 */
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views.Admin
{
    public class AdminPaymentTypesModelView : ListModelView<PaymentTypesModel>
    {
        public AdminPaymentTypesModelView(bool load)
        {
            if (load)
                _ = RefreshData();
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.AdminGetPaymentTypes();
        }
    }
}
