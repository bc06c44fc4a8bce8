/*
 * Lists the transactions of one account and exposes two totals computed over the loaded rows. Both
 * totals are recalculated on every read.
 */
using System.Linq;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class AdminTransactionsModelView : ListModelView<TransactionsModel>
    {
        public AdminTransactionsModelView(bool load)
        {
            // Incoming and OutGoing are derived from Items, so every collection change
            // re-announces both of them to bindings.
            Items.CollectionChanged += (s, e) => { OnPropertyChanged(nameof(Incoming)); OnPropertyChanged(nameof(OutGoing)); };
            if (load)
                _ = RefreshData();
        }

        public int AccountID { get; set; }

        /// <summary>
        /// Example: debits of 10 and 5 on ordinary rows and 7 on a tender order give Incoming 15
        /// and OutGoing 7.
        /// </summary>
        public decimal Incoming => Items.Where(x => !x.IsTenderOrder).Sum(x => x.Debit);

        public decimal OutGoing => Items.Where(x => x.IsTenderOrder).Sum(x => x.Debit);

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetTransactions(new GetAccountTransactionsRequestArgs { AccountID = AccountID });
        }
    }
}
