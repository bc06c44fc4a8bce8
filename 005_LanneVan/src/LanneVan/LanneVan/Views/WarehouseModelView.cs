using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class WarehouseModelView : ListModelView<WarehouseModel>
    {
        public WarehouseModelView(bool editable)
        {
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetWarehouse(new GetWarehouseRequestArgs { AccountID = App.AccountID });
        }
    }
}
