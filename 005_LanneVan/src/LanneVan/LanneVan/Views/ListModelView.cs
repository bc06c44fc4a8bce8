/*
 * Base for list view models with load-more paging. Subclasses supply Fetch for one page and may
 * override Read to turn the response into items. RefreshData either reloads from page 1 and
 * replaces Items, or, with isLoadMore, appends the next page. LoadMoreItemsCommand runs the second
 * form. loadVersion lets a newer load make an older load-more result stale.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using LanneVan.Models;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace LanneVan.Views
{
    public abstract class ListModelView<T> : INotifyPropertyChanged
    {
        /// <summary>
        /// Sent by paged subclasses as the page size.
        /// </summary>
        protected const int PageSize = 20;

        bool isBusy;
        int currentPage;
        int itemsCount;
        /// <summary>
        /// Total reported by ReadPage during the current Read; null when the response carries none.
        /// </summary>
        int? pageTotal;
        int loadVersion;
        bool isLoading;

        protected ListModelView()
        {
            Items = CreateItems();
            // Enabled only while fewer items are loaded than ItemsCount.
            LoadMoreItemsCommand = new Command(async () => await RefreshData(true), () => Items.Count < ItemsCount);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<T> Items { get; set; }

        protected virtual ObservableCollection<T> CreateItems() => new ObservableCollection<T>();

        /// <summary>
        /// Same collection as Items under a second name.
        /// </summary>
        public ObservableCollection<T> ItemsMore => Items;

        public ICommand LoadMoreItemsCommand { get; }

        public int ItemsCount
        {
            get => itemsCount;
            private set { itemsCount = value; OnPropertyChanged(nameof(ItemsCount)); }
        }

        public bool IsBusy
        {
            get => isBusy;
            set { isBusy = value; OnPropertyChanged(nameof(IsBusy)); OnPropertyChanged(nameof(IsRefreshing)); }
        }

        public bool IsRefreshing
        {
            get => IsBusy;
            set => IsBusy = value;
        }

        public async Task RefreshData(bool isLoadMore = false)
        {
            // A load-more is skipped while any load runs or once every item is loaded; a full
            // refresh always proceeds.
            if (isLoadMore && (isLoading || Items.Count >= ItemsCount))
                return;
            // Each call gets a newer version, so the checks below can tell whether a later load
            // started meanwhile.
            int version = ++loadVersion;
            isLoading = true;
            IsBusy = true;
            try
            {
                int page = isLoadMore ? currentPage + 1 : 1;
                RestResponseModel res = await Fetch(page);
                // A load-more whose result arrives after a newer load started is dropped; a full
                // refresh always applies its result.
                if (isLoadMore && version != loadVersion)
                    return;
                if (!isLoadMore)
                    Items.Clear();
                // Reset so a total from an earlier response cannot carry over.
                pageTotal = null;
                if (res.Success && res.ExpectedObject != null)
                {
                    // ExpectedObject may already be a JToken; anything else is turned into one
                    // first.
                    foreach (T item in Read(res.ExpectedObject as JToken ?? JToken.FromObject(res.ExpectedObject)))
                        Items.Add(item);
                    // The page advances only on a successful read, so a failed load-more asks for
                    // the same page next time.
                    currentPage = page;
                }
                // With 20 items read and a reported total of 45, ItemsCount is 45 and load-more
                // stays enabled. Without a total it equals Items.Count, which stops load-more.
                ItemsCount = Math.Max(pageTotal ?? 0, Items.Count);
            }
            finally
            {
                // Only the newest load clears the busy flags, so an older call ending late does
                // not hide a newer load's spinner.
                if (version == loadVersion)
                {
                    isLoading = false;
                    IsBusy = false;
                }
            }
        }

        protected abstract Task<RestResponseModel> Fetch(int page);

        protected virtual IEnumerable<T> Read(JToken data)
        {
            // Default: the whole response is a JSON list of T.
            return data.ToObject<List<T>>();
        }

        protected IEnumerable<T> ReadPage(JToken data, string listKey)
        {
            // A bare array has no total, so pageTotal stays null.
            if (data is JArray)
                return data.ToObject<List<T>>();
            pageTotal = data.Value<int?>("ItemsCount");
            // A missing total gives null and a missing list key gives no items.
            return data[listKey]?.ToObject<List<T>>() ?? new List<T>();
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
