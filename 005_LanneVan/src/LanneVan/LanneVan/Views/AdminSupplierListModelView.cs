/*
 * Supplier list. LoadData runs a full refresh, and Fetch does not use the page number.
 */
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class AdminSupplierListModelView : ListModelView<AccountModel>
    {
        public AdminSupplierListModelView(bool editable)
        {
        }

        public Task LoadData() => RefreshData();

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetSuppliers();
        }
    }
}
