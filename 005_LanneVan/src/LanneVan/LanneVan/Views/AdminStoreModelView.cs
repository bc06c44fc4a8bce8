/*
 * Store list for admin screens. Fetch sends an empty request and ignores the page.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class AdminStoreModelView : ListModelView<StoreModel>
    {
        public AdminStoreModelView(bool editable)
        {
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.AdminGetStores(new GetStoreListRequestArgs());
        }
    }
}
