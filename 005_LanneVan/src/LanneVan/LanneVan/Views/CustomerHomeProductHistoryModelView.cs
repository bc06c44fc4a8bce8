/*
 * Lists the products the logged-in account has viewed. The request is keyed by
 * App.LoggedUser.AccountID, which must be set before loading.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class CustomerHomeProductHistoryModelView : ListModelView<ProductModel>
    {
        public CustomerHomeProductHistoryModelView(bool editable)
        {
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetProductViewHistory(new AccountDetailsRequestArgs { AccountID = App.LoggedUser.AccountID });
        }
    }
}
