/*
 * Account group list. Passing true starts a refresh from the constructor without waiting for it to
 * finish.
 */
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class AdminAccountGroupListView : ListModelView<AccountGroupModel>
    {
        public AdminAccountGroupListView(bool load)
        {
            if (load)
                _ = RefreshData();
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetAccountGroups();
        }
    }
}
