/*
 * Lists store locations with one server call that takes no arguments.
 */
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class StoreListModelView : ListModelView<StoreLocationModel>
    {
        public StoreListModelView(bool editable)
        {
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetStoreLocations();
        }
    }
}
