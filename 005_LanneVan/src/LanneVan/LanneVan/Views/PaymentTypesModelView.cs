/*
 * Lists payment types with one server call that takes no arguments.
 */
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class PaymentTypesModelView : ListModelView<PaymentTypesModel>
    {
        public PaymentTypesModelView(bool editable)
        {
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetPaymentTypes();
        }
    }
}
