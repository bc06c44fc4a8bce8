// Stand-in for Xamarin.Forms.Extended.InfiniteScrolling: InfiniteScrollCollection and InfiniteScrollBehavior (headless: rows appear when the host shows them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Xamarin.Forms.Extended
{
    public interface IInfiniteScrollLoader
    {
        bool CanLoadMore { get; }

        Task LoadMoreAsync();
    }

    public interface IInfiniteScrollLoading
    {
        bool IsLoadingMore { get; }

        event EventHandler<LoadingMoreEventArgs> LoadingMore;
    }

    public class LoadingMoreEventArgs : EventArgs
    {
        public LoadingMoreEventArgs(bool isLoadingMore)
        {
            IsLoadingMore = isLoadingMore;
        }

        public bool IsLoadingMore { get; }
    }

    public class InfiniteScrollCollection<T> : ObservableCollection<T>, IInfiniteScrollLoader, IInfiniteScrollLoading
    {
        bool isLoadingMore;

        public InfiniteScrollCollection()
        {
        }

        public InfiniteScrollCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        public Func<bool> OnCanLoadMore { get; set; }

        public Func<Task<IEnumerable<T>>> OnLoadMore { get; set; }

        public virtual bool CanLoadMore => OnCanLoadMore?.Invoke() ?? true;

        public bool IsLoadingMore
        {
            get => isLoadingMore;
            private set
            {
                if (isLoadingMore == value)
                    return;
                isLoadingMore = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsLoadingMore)));
                LoadingMore?.Invoke(this, new LoadingMoreEventArgs(value));
            }
        }

        public event EventHandler<LoadingMoreEventArgs> LoadingMore;

        public async Task LoadMoreAsync()
        {
            try
            {
                IsLoadingMore = true;
                var result = OnLoadMore == null ? null : await OnLoadMore();
                if (result != null)
                    foreach (var item in result)
                        Add(item);
            }
            finally
            {
                IsLoadingMore = false;
            }
        }
    }

    public class InfiniteScrollBehavior : Behavior<ListView>
    {
        public static readonly BindableProperty IsLoadingMoreProperty = BindableProperty.Create(nameof(IsLoadingMore), typeof(bool), typeof(InfiniteScrollBehavior), false, BindingMode.OneWayToSource);

        ListView listView;
        IInfiniteScrollLoading loading;

        public bool IsLoadingMore
        {
            get => (bool)GetValue(IsLoadingMoreProperty);
            private set => SetValue(IsLoadingMoreProperty, value);
        }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            listView = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnListViewBindingContextChanged;
            bindable.PropertyChanged += OnListViewPropertyChanged;
            bindable.ItemAppearing += OnListViewItemAppearing;
            Watch(bindable.ItemsSource as IInfiniteScrollLoading);
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.BindingContextChanged -= OnListViewBindingContextChanged;
            bindable.PropertyChanged -= OnListViewPropertyChanged;
            bindable.ItemAppearing -= OnListViewItemAppearing;
            Watch(null);
            listView = null;
            base.OnDetachingFrom(bindable);
        }

        void OnListViewBindingContextChanged(object sender, EventArgs e) => BindingContext = listView.BindingContext;

        void OnListViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ListView.ItemsSource))
                Watch(listView.ItemsSource as IInfiniteScrollLoading);
        }

        void Watch(IInfiniteScrollLoading source)
        {
            if (loading != null)
                loading.LoadingMore -= OnLoadingMore;
            loading = source;
            if (loading != null)
                loading.LoadingMore += OnLoadingMore;
            IsLoadingMore = loading?.IsLoadingMore ?? false;
        }

        void OnLoadingMore(object sender, LoadingMoreEventArgs e) => IsLoadingMore = e.IsLoadingMore;

        /// <summary>
        /// With no list on screen, ItemAppearing fires only when the host raises it for a row. A
        /// load then starts when no load is running and either that row is the last item of an
        /// IList ItemsSource or that list is empty.
        /// </summary>
        async void OnListViewItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (IsLoadingMore || !(listView?.ItemsSource is IInfiniteScrollLoader loader) || !loader.CanLoadMore || !IsLastItem(e.Item))
                return;
            IsLoadingMore = true;
            try
            {
                await loader.LoadMoreAsync();
            }
            finally
            {
                IsLoadingMore = false;
            }
        }

        bool IsLastItem(object item)
        {
            if (!(listView.ItemsSource is IList list))
                return false;
            if (list.Count == 0)
                return true;
            var last = list[list.Count - 1];
            return Equals(last, item);
        }
    }
}
