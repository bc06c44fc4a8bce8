/*
 * Shows an account's stream page by page, requesting each page on behalf of ViewerID. Items is an
 * infinite-scroll collection. It asks for more items while fewer are loaded than ItemsCount
 * reports. Loading more calls RefreshData(true) and returns an empty array, so new entries reach
 * Items only through that refresh, not through the returned batch.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;
using Xamarin.Forms.Extended;

namespace LanneVan.Pages.HomeStream.ContentViews
{
    public class MyStreamView : ListModelView<StreamModel>
    {
        public int AccountID { get; set; }

        public int ViewerID { get; set; }

        /// <summary>
        /// Replaces the base collection. For example, with 20 items loaded and ItemsCount at 45,
        /// OnCanLoadMore stays true until the count reaches 45.
        /// </summary>
        protected override ObservableCollection<StreamModel> CreateItems() => new InfiniteScrollCollection<StreamModel>
        {
            OnCanLoadMore = () => Items.Count < ItemsCount,
            OnLoadMore = async () => { await RefreshData(true); return new StreamModel[0]; }
        };

        /// <summary>
        /// Both AccountID and ViewerID are sent with each request, so both must be set before the
        /// first fetch.
        /// </summary>
        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetAccountStream(new GetAccountStreamRequestArgs { AccountID = AccountID, ViewerAccountID = ViewerID, CurrentPage = page, PageSize = PageSize });
        }

        /// <summary>
        /// Stream entries are taken from the "Stream" key of the response.
        /// </summary>
        protected override IEnumerable<StreamModel> Read(JToken data)
        {
            return ReadPage(data, "Stream");
        }
    }
}
