/*
 * Lists suppliers and resellers in one request. load=true starts a refresh from the constructor
 * that is not awaited.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using Xamarin.Forms;

namespace LanneVan.Views.Admin
{
    public class AdminSupplierAndResellerListModelView : ListModelView<AccountModel>
    {
        public AdminSupplierAndResellerListModelView(bool load)
        {
            if (load)
                _ = RefreshData();
        }

        public async Task<int> RefreshDataAsync()
        {
            // Runs the refresh on the main thread and waits for it, so the count returned is the
            // count after loading.
            await Device.InvokeOnMainThreadAsync(() => RefreshData());
            return Items.Count;
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetSuppliersAndResellers();
        }
    }
}
