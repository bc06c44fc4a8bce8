/*
 * Loads the logged-in user's search history together with discovery suggestions from a single
 * response. The history goes into Items, exposed as HistoryItems, while Read refills
 * DiscoveryItems as a side effect.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views
{
    public class SearchHistoryModelView : ListModelView<SearchHistoryModel>
    {
        public SearchHistoryModelView(bool editable)
        {
        }

        public ObservableCollection<SearchHistoryModel> HistoryItems => Items;

        public ObservableCollection<SearchDiscoveryModel> DiscoveryItems { get; } = new ObservableCollection<SearchDiscoveryModel>();

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetSearchHistory(new SearchHistoryRequestArgs { UserID = App.LoggedUser.AccountID });
        }

        protected override IEnumerable<SearchHistoryModel> Read(JToken data)
        {
            // Both lists come from the same response object, so each load refreshes them together.
            SearchResponseModel response = data.ToObject<SearchResponseModel>();
            DiscoveryItems.Clear();
            // A missing discovery part leaves DiscoveryItems empty.
            foreach (SearchDiscoveryModel item in response.Discovery ?? new List<SearchDiscoveryModel>())
                DiscoveryItems.Add(item);
            return response.History ?? new List<SearchHistoryModel>();
        }
    }
}
