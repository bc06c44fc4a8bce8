/*
 * Currency list for exchange rates. Passing true starts a refresh from the constructor without
 * awaiting it.
 */
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class AdminExchangeRatesListView : ListModelView<CurrencyModel>
    {
        public AdminExchangeRatesListView(bool load)
        {
            if (load)
                _ = RefreshData();
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetCurrencies();
        }
    }
}
