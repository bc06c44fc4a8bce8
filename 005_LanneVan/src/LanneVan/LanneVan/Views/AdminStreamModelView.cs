/*
 * AdminStreamModelView loads admin log entries as a single first page whose size is TopCount. It
 * also owns an AdminStreamPostsView, whose items, busy flag and load-more command it exposes as
 * its own. AdminStreamPostsView pages the account stream and can reorder each fetched page by date
 * or status in the client. Sorting happens per page, so rows across appended pages are not ordered
 * as a whole.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class AdminStreamModelView
    {
        int topCount;

        public AdminStreamModelView(bool load)
        {
            if (load)
                _ = LoadLogs();
        }

        public int AdminAccountID { get; set; }

        public int TopCount
        {
            get => topCount;
            // Every assignment starts a new log load without awaiting it, so quick successive sets
            // send several requests.
            set { topCount = value; _ = LoadLogs(); }
        }

        public ObservableCollection<AdminLogsModel> Items { get; } = new ObservableCollection<AdminLogsModel>();

        public AdminStreamPostsView StreamModels { get; } = new AdminStreamPostsView();

        public ObservableCollection<StreamModel> ItemsMore => StreamModels.Items;

        public bool IsBusy
        {
            get => StreamModels.IsBusy;
            set => StreamModels.IsBusy = value;
        }

        public ICommand LoadMoreItemsCommand => StreamModels.LoadMoreItemsCommand;

        public async Task LoadLogs()
        {
            // Items is cleared after the response arrives, even on failure, so a failed load
            // leaves the list empty.
            RestResponseModel res = await App.RestBridge.GetAdminStream(new GetAdminStreamRequestArgs { CurrentPage = 1, PageSize = TopCount });
            Items.Clear();
            if (res.Success && res.ExpectedObject != null)
                foreach (var item in Newtonsoft.Json.Linq.JToken.FromObject(res.ExpectedObject).ToObject<List<AdminLogsModel>>())
                    Items.Add(item);
        }
    }

    public class AdminStreamPostsView : ListModelView<StreamModel>
    {
        string sortColumn;
        int sortDirection;

        public async Task BindRemoteData(AppConstants.mode mode)
        {
            // Asks RefreshData to append only in append mode when items already exist; otherwise a
            // full refresh is requested.
            await RefreshData(mode == AppConstants.mode.append && Items.Count > 0);
            // Stores today's date as a short date string after each refresh.
            Xamarin.Essentials.Preferences.Set("LastStreamRefresh", System.DateTime.Now.ToShortDateString());
        }

        public async Task SortData(string column, int direction, AppConstants.mode mode)
        {
            // The stored column and direction are applied by Read to every page fetched from now
            // on.
            sortColumn = column;
            sortDirection = direction;
            await BindRemoteData(mode);
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetAccountStream(new GetAccountStreamRequestArgs { CurrentPage = page, PageSize = PageSize });
        }

        protected override IEnumerable<StreamModel> Read(Newtonsoft.Json.Linq.JToken data)
        {
            var items = ReadPage(data, "Stream");
            // "date" orders by ID and "status_id" by StreamTypeID. A direction of 1 sorts
            // descending and any other value ascending. Any other column keeps server order.
            if (sortColumn == "date")
                items = sortDirection == 1 ? items.OrderByDescending(x => x.ID) : items.OrderBy(x => x.ID);
            else if (sortColumn == "status_id")
                items = sortDirection == 1 ? items.OrderByDescending(x => x.StreamTypeID) : items.OrderBy(x => x.StreamTypeID);
            return items;
        }
    }
}
