using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class AdminTransactionsModelView : ListModelView<TransactionsModel>
    {
        public AdminTransactionsModelView(bool load)
        {
            if (load)
                _ = RefreshData();
        }

        public int AccountID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetTransactions(new GetAccountTransactionsRequestArgs { AccountID = AccountID });
        }
    }
}
