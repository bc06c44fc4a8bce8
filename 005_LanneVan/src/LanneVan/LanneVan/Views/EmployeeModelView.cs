/*
 * Lists the employees of one account and provides the fields they can be sorted by. Fetch sends
 * only AccountID. GetSortData builds its list locally from the model type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Tellenex.Xam.Dialogs;

namespace LanneVan.Views
{
    public partial class EmployeeModelView : ListModelView<EmployeeModel>
    {
        public EmployeeModelView(bool editable)
        {
        }

        public int AccountID { get; set; }

        public List<SortItem> SortList { get; private set; } = new List<SortItem>();

        public Task LoadItemsAsync()
        {
            return RefreshData();
        }

        public Task GetSortData()
        {
            // Built from the EmployeeModel type without a server call, so the returned task is
            // already complete.
            SortList = Utils.GetSortableFields(typeof(EmployeeModel));
            return Task.CompletedTask;
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetEmployees(new EmployeeListRequest() { AccountID = AccountID });
        }
    }
}
