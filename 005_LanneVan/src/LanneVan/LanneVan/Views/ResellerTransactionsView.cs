/*
 * Loads the transactions of the account in CompanyAccountID into a list view, optionally starting
 * the first refresh from the constructor.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class ResellerTransactionsView : ListModelView<TransactionsModel>
    {
        public ResellerTransactionsView(bool load)
        {
            if (load)
                _ = LoadAfterInit();
        }

        private async Task LoadAfterInit()
        {
            // Lets the constructor return before RefreshData runs, so an object initializer can
            // set CompanyAccountID first.
            await Task.Yield();
            await RefreshData();
        }

        public int CompanyAccountID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetTransactions(new GetAccountTransactionsRequestArgs { AccountID = CompanyAccountID });
        }
    }
}
