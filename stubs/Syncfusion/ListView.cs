// Stand-in for Syncfusion SfListView: rows realised from ItemTemplate over its DataSource, selection and taps (headless).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Syncfusion.DataSource;

namespace Syncfusion.ListView.XForms
{
	public enum SelectionMode { None, Single, SingleDeselect, Multiple }
	public enum TouchGesture { Tap, DoubleTap, Hold }
	public enum AutoFitMode { None, Height, DynamicHeight }
	public enum Orientation { Vertical, Horizontal }
	public enum LoadMoreOption { None, Manual, Auto, AutoOnScroll }
	public enum ItemType { Record, GroupHeader, Header, Footer, LoadMore }
	public enum ListViewRefreshMode { None, Manual, PullDown }

	public class ItemTappedEventArgs : EventArgs
	{
		public object ItemData { get; set; }
		public ItemType ItemType { get; set; }
		public Point Position { get; set; }
		public bool Handled { get; set; }
	}

	public class ItemDoubleTappedEventArgs : ItemTappedEventArgs { }

	public class ItemHoldingEventArgs : ItemTappedEventArgs { }

	public class ItemSelectionChangingEventArgs : EventArgs
	{
		public IList<object> AddedItems { get; set; } = new List<object>();
		public IList<object> RemovedItems { get; set; } = new List<object>();
		public bool Cancel { get; set; }
	}

	public class ItemSelectionChangedEventArgs : EventArgs
	{
		public IList<object> AddedItems { get; set; } = new List<object>();
		public IList<object> RemovedItems { get; set; } = new List<object>();
		public object CurrentSelection => AddedItems.Count > 0 ? AddedItems[AddedItems.Count - 1] : RemovedItems.LastOrDefault();
	}

	public class ListViewLoadedEventArgs : EventArgs { }

	public abstract class LayoutBase : BindableObject
	{
		public SfListView ListView { get; internal set; }
	}

	public class LinearLayout : LayoutBase
	{
		public void ScrollToRowIndex(int rowIndex, bool disableAnimation = false) => ListView?.ScrollToIndex(rowIndex);
	}

	public class GridLayout : LayoutBase
	{
		public static readonly BindableProperty SpanCountProperty = BindableProperty.Create(nameof(SpanCount), typeof(int), typeof(GridLayout), 1);
		public int SpanCount { get => (int)GetValue(SpanCountProperty); set => SetValue(SpanCountProperty, value); }
		public void ScrollToRowIndex(int rowIndex, bool disableAnimation = false) => ListView?.ScrollToIndex(rowIndex * Math.Max(1, SpanCount));
	}

	public class LoadMoreIndicator : View
	{
		public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(LoadMoreIndicator), false);
		public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(LoadMoreIndicator), Color.Default);
		public bool IsRunning { get => (bool)GetValue(IsRunningProperty); set => SetValue(IsRunningProperty, value); }
		public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
	}

	public class SfListView : View
	{
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
			propertyChanged: (b, o, n) => { if (((SfListView)b).DataSource is DataSource.DataSource ds) ds.Source = (IEnumerable)n; });
		public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(DataSource.DataSource), typeof(SfListView), null,
			propertyChanged: (b, o, n) => ((SfListView)b).OnDataSourceChanged((DataSource.DataSource)o, (DataSource.DataSource)n));
		public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
			propertyChanged: (b, o, n) => ((SfListView)b).RefreshView());
		public static readonly BindableProperty SelectedItemTemplateProperty = BindableProperty.Create(nameof(SelectedItemTemplate), typeof(DataTemplate), typeof(SfListView), null,
			propertyChanged: (b, o, n) => ((SfListView)b).RefreshView());
		public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(SfListView), null,
			propertyChanged: (b, o, n) => ((SfListView)b).RefreshView());
		public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfListView), null,
			propertyChanged: (b, o, n) => ((SfListView)b).OnDecorationChanged(ref ((SfListView)b).headerView, (DataTemplate)n, 0));
		public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(SfListView), null,
			propertyChanged: (b, o, n) => ((SfListView)b).OnDecorationChanged(ref ((SfListView)b).footerView, (DataTemplate)n, -1));
		public static readonly BindableProperty LoadMoreTemplateProperty = BindableProperty.Create(nameof(LoadMoreTemplate), typeof(DataTemplate), typeof(SfListView), null);
		public static readonly BindableProperty LoadMoreIndicatorTemplateProperty = BindableProperty.Create(nameof(LoadMoreIndicatorTemplate), typeof(DataTemplate), typeof(SfListView), null);
		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((SfListView)b).OnSelectedItemChanged(n));
		public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(ObservableCollection<object>), typeof(SfListView), null,
			propertyChanged: (b, o, n) => ((SfListView)b).OnSelectedItemsChanged((ObservableCollection<object>)o, (ObservableCollection<object>)n));
		public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.Single);
		public static readonly BindableProperty SelectionGestureProperty = BindableProperty.Create(nameof(SelectionGesture), typeof(TouchGesture), typeof(SfListView), TouchGesture.Tap);
		public static readonly BindableProperty SelectionBackgroundColorProperty = BindableProperty.Create(nameof(SelectionBackgroundColor), typeof(Color), typeof(SfListView), Color.Default);
		/// <summary>
		/// ItemSize and the size, spacing, orientation and appearance properties near it are only
		/// stored in this stub and drive no layout or rendering; ItemSize is read only by ScrollTo.
		/// </summary>
		public static readonly BindableProperty ItemSizeProperty = BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfListView), 40d);
		public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(Thickness), typeof(SfListView), default(Thickness));
		public static readonly BindableProperty HeaderSizeProperty = BindableProperty.Create(nameof(HeaderSize), typeof(double), typeof(SfListView), 40d);
		public static readonly BindableProperty FooterSizeProperty = BindableProperty.Create(nameof(FooterSize), typeof(double), typeof(SfListView), 40d);
		public static readonly BindableProperty GroupHeaderSizeProperty = BindableProperty.Create(nameof(GroupHeaderSize), typeof(double), typeof(SfListView), 40d);
		public static readonly BindableProperty IsStickyFooterProperty = BindableProperty.Create(nameof(IsStickyFooter), typeof(bool), typeof(SfListView), false);
		public static readonly BindableProperty AutoFitModeProperty = BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.None);
		public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(Orientation), typeof(SfListView), Orientation.Vertical);
		public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(SfListView), default(Thickness));
		public static readonly BindableProperty IsScrollBarVisibleProperty = BindableProperty.Create(nameof(IsScrollBarVisible), typeof(bool), typeof(SfListView), true);
		public static readonly BindableProperty AllowSwipingProperty = BindableProperty.Create(nameof(AllowSwiping), typeof(bool), typeof(SfListView), false);
		public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility), typeof(SfListView), SeparatorVisibility.Default);
		public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(SfListView), false);
		public static readonly BindableProperty IsLoadingMoreProperty = BindableProperty.Create(nameof(IsLoadingMore), typeof(bool), typeof(SfListView), false);
		public static readonly BindableProperty IsLoadMoreItemsExistProperty = BindableProperty.Create(nameof(IsLoadMoreItemsExist), typeof(bool), typeof(SfListView), true);
		public static readonly BindableProperty LoadMoreOptionProperty = BindableProperty.Create(nameof(LoadMoreOption), typeof(LoadMoreOption), typeof(SfListView), LoadMoreOption.None);
		public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(SfListView), null);
		public static readonly BindableProperty LoadMoreCommandParameterProperty = BindableProperty.Create(nameof(LoadMoreCommandParameter), typeof(object), typeof(SfListView), null);
		public static readonly BindableProperty LayoutManagerProperty = BindableProperty.Create(nameof(LayoutManager), typeof(LayoutBase), typeof(SfListView), null,
			propertyChanged: (b, o, n) => { if (n is LayoutBase l) l.ListView = (SfListView)b; },
			defaultValueCreator: b => new LinearLayout { ListView = (SfListView)b });

		readonly List<View> realizedItems = new List<View>();
		readonly List<object> realizedData = new List<object>();
		Dictionary<object, (View view, DataTemplate template)> viewCache = new Dictionary<object, (View, DataTemplate)>(ReferenceComparer.Instance);
		View headerView, footerView;
		bool syncingSelection, loaded;

		public SfListView()
		{
			DataSource = new DataSource.DataSource();
			SelectedItems = new ObservableCollection<object>();
		}

		public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
		public DataSource.DataSource DataSource { get => (DataSource.DataSource)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
		public SortDescriptorCollection SortDescriptors => DataSource.SortDescriptors;
		public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
		public DataTemplate SelectedItemTemplate { get => (DataTemplate)GetValue(SelectedItemTemplateProperty); set => SetValue(SelectedItemTemplateProperty, value); }
		public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
		public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
		public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
		public DataTemplate LoadMoreTemplate { get => (DataTemplate)GetValue(LoadMoreTemplateProperty); set => SetValue(LoadMoreTemplateProperty, value); }
		public DataTemplate LoadMoreIndicatorTemplate { get => (DataTemplate)GetValue(LoadMoreIndicatorTemplateProperty); set => SetValue(LoadMoreIndicatorTemplateProperty, value); }
		public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
		public ObservableCollection<object> SelectedItems { get => (ObservableCollection<object>)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }
		public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
		public TouchGesture SelectionGesture { get => (TouchGesture)GetValue(SelectionGestureProperty); set => SetValue(SelectionGestureProperty, value); }
		public Color SelectionBackgroundColor { get => (Color)GetValue(SelectionBackgroundColorProperty); set => SetValue(SelectionBackgroundColorProperty, value); }
		public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
		public Thickness ItemSpacing { get => (Thickness)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
		public double HeaderSize { get => (double)GetValue(HeaderSizeProperty); set => SetValue(HeaderSizeProperty, value); }
		public double FooterSize { get => (double)GetValue(FooterSizeProperty); set => SetValue(FooterSizeProperty, value); }
		public double GroupHeaderSize { get => (double)GetValue(GroupHeaderSizeProperty); set => SetValue(GroupHeaderSizeProperty, value); }
		public bool IsStickyFooter { get => (bool)GetValue(IsStickyFooterProperty); set => SetValue(IsStickyFooterProperty, value); }
		public AutoFitMode AutoFitMode { get => (AutoFitMode)GetValue(AutoFitModeProperty); set => SetValue(AutoFitModeProperty, value); }
		public Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
		public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
		public bool IsScrollBarVisible { get => (bool)GetValue(IsScrollBarVisibleProperty); set => SetValue(IsScrollBarVisibleProperty, value); }
		public bool AllowSwiping { get => (bool)GetValue(AllowSwipingProperty); set => SetValue(AllowSwipingProperty, value); }
		public SeparatorVisibility SeparatorVisibility { get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); set => SetValue(SeparatorVisibilityProperty, value); }
		public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
		public bool IsLoadingMore { get => (bool)GetValue(IsLoadingMoreProperty); set => SetValue(IsLoadingMoreProperty, value); }
		public bool IsLoadMoreItemsExist { get => (bool)GetValue(IsLoadMoreItemsExistProperty); set => SetValue(IsLoadMoreItemsExistProperty, value); }
		public LoadMoreOption LoadMoreOption { get => (LoadMoreOption)GetValue(LoadMoreOptionProperty); set => SetValue(LoadMoreOptionProperty, value); }
		public ICommand LoadMoreCommand { get => (ICommand)GetValue(LoadMoreCommandProperty); set => SetValue(LoadMoreCommandProperty, value); }
		public object LoadMoreCommandParameter { get => GetValue(LoadMoreCommandParameterProperty); set => SetValue(LoadMoreCommandParameterProperty, value); }
		public LayoutBase LayoutManager { get => (LayoutBase)GetValue(LayoutManagerProperty); set => SetValue(LayoutManagerProperty, value); }

		public IReadOnlyList<View> RealizedItems => realizedItems;
		public IReadOnlyList<object> RealizedData => realizedData;
		public int ScrolledIndex { get; private set; }

		public event EventHandler<ItemTappedEventArgs> ItemTapped;
		public event EventHandler<ItemDoubleTappedEventArgs> ItemDoubleTapped;
		public event EventHandler<ItemHoldingEventArgs> ItemHolding;
		public event EventHandler<ItemSelectionChangingEventArgs> SelectionChanging;
		public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;
		public event EventHandler<ListViewLoadedEventArgs> Loaded;
		public event EventHandler Refreshing;
		public event EventHandler LoadMore;
		public ListViewRefreshMode RefreshMode { get; set; }
		public DataTemplate RefreshHeaderTemplate { get; set; }
		public DataTemplate RefreshContentTemplate { get; set; }

		/// <summary>
		/// This stub has no touch handling: taps, double taps and holds reach the control only
		/// through these Send methods, each taking an index into RealizedData, unlike the library,
		/// where they come from the user's touch.
		/// </summary>
		public void SendItemTapped(int index)
		{
			if (!IsEnabled) return;
			var item = realizedData[index];
			var args = new ItemTappedEventArgs { ItemData = item, ItemType = TypeOf(item) };
			ItemTapped?.Invoke(this, args);
			if (!args.Handled && SelectionGesture == TouchGesture.Tap) SelectByGesture(item);
		}

		public void SendItemDoubleTapped(int index)
		{
			var item = realizedData[index];
			ItemDoubleTapped?.Invoke(this, new ItemDoubleTappedEventArgs { ItemData = item, ItemType = TypeOf(item) });
			if (SelectionGesture == TouchGesture.DoubleTap) SelectByGesture(item);
		}

		public void SendItemHolding(int index)
		{
			var item = realizedData[index];
			ItemHolding?.Invoke(this, new ItemHoldingEventArgs { ItemData = item, ItemType = TypeOf(item) });
			if (SelectionGesture == TouchGesture.Hold) SelectByGesture(item);
		}

		/// <summary>
		/// Load more fires only when this method is called; unlike the library, nothing here
		/// triggers it from scrolling to the end.
		/// </summary>
		public void SendLoadMore()
		{
			if (LoadMoreOption == LoadMoreOption.None || IsBusy) return;
			LoadMore?.Invoke(this, EventArgs.Empty);
			var cmd = LoadMoreCommand;
			if (cmd != null && cmd.CanExecute(LoadMoreCommandParameter)) cmd.Execute(LoadMoreCommandParameter);
		}

		public IComparer<object> SortComparer { get; set; }
		public void Refresh() => RefreshView();
		public void RefreshView()
		{
			viewCache.Clear();
			DataSource?.Refresh();
			Realize();
		}

		public void SelectAll()
		{
			if (SelectionMode != SelectionMode.Multiple) return;
			foreach (var item in DataSource.Items.Where(i => !SelectedItems.Contains(i)).ToList()) SelectedItems.Add(item);
		}

		public void ExpandGroup(int groupIndex) => SetGroupExpanded(groupIndex, true);

		/// <summary>
		/// Nothing scrolls in this stub: every ScrollTo overload only records an index in
		/// ScrolledIndex, and position and disableAnimation are ignored; for example an offset of
		/// 130 with ItemSize 40 gives index 3.
		/// </summary>
		public void ScrollTo(double offset, bool disableAnimation = false) => ScrolledIndex = ItemSize > 0 ? (int)(offset / ItemSize) : 0;
		public void ScrollTo(double x, double y, bool disableAnimation) => ScrollTo(Orientation == Orientation.Horizontal ? x : y, disableAnimation);
		public void ScrollTo(object item, ScrollToPosition position, bool disableAnimation = false) => ScrollToIndex(Math.Max(0, realizedData.IndexOf(item)));
		public void ScrollToIndex(int index, ScrollToPosition position = ScrollToPosition.MakeVisible, bool disableAnimation = false)
			=> ScrolledIndex = Math.Max(0, Math.Min(index, realizedData.Count - 1));

		void SetGroupExpanded(int groupIndex, bool expanded)
		{
			var groups = DataSource.GroupResults.Collection;
			if (groupIndex < 0 || groupIndex >= groups.Count || groups[groupIndex].IsExpanded == expanded) return;
			groups[groupIndex].IsExpanded = expanded;
			DataSource.Refresh();
		}

		ItemType TypeOf(object item) => item is GroupResult ? ItemType.GroupHeader : ItemType.Record;

		void SelectByGesture(object item)
		{
			if (item is GroupResult g)
			{
				SetGroupExpanded(DataSource.GroupResults.Collection.IndexOf(g), !g.IsExpanded);
				return;
			}
			var added = new List<object>();
			var removed = new List<object>();
			bool selected = SelectedItems.Contains(item);
			switch (SelectionMode)
			{
				case SelectionMode.None: return;
				case SelectionMode.Single:
					if (selected) return;
					removed.AddRange(SelectedItems); added.Add(item);
					break;
				case SelectionMode.SingleDeselect:
					if (selected) removed.Add(item);
					else { removed.AddRange(SelectedItems); added.Add(item); }
					break;
				case SelectionMode.Multiple:
					if (selected) removed.Add(item); else added.Add(item);
					break;
			}
			var changing = new ItemSelectionChangingEventArgs { AddedItems = added, RemovedItems = removed };
			SelectionChanging?.Invoke(this, changing);
			if (changing.Cancel) return;
			foreach (var r in removed) SelectedItems.Remove(r);
			foreach (var a in added) SelectedItems.Add(a);
			SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs { AddedItems = added, RemovedItems = removed });
		}

		void OnSelectedItemChanged(object item)
		{
			if (syncingSelection) return;
			syncingSelection = true;
			try
			{
				if (item == null) SelectedItems.Clear();
				else if (SelectionMode == SelectionMode.Multiple) { if (!SelectedItems.Contains(item)) SelectedItems.Add(item); }
				else if (SelectedItems.Count != 1 || !Equals(SelectedItems[0], item))
				{
					SelectedItems.Clear();
					SelectedItems.Add(item);
				}
			}
			finally { syncingSelection = false; }
			Realize();
		}

		void OnSelectedItemsChanged(ObservableCollection<object> oldValue, ObservableCollection<object> newValue)
		{
			if (oldValue != null) oldValue.CollectionChanged -= OnSelectedItemsCollectionChanged;
			if (newValue != null) newValue.CollectionChanged += OnSelectedItemsCollectionChanged;
			OnSelectedItemsCollectionChanged(newValue, null);
		}

		void OnSelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (!syncingSelection)
			{
				syncingSelection = true;
				try
				{
					var items = SelectedItems;
					var current = SelectedItem;
					if (items == null || items.Count == 0) SelectedItem = null;
					else if (current == null || !items.Contains(current)) SelectedItem = items[items.Count - 1];
				}
				finally { syncingSelection = false; }
			}
			Realize();
		}

		void OnDataSourceChanged(DataSource.DataSource oldValue, DataSource.DataSource newValue)
		{
			if (oldValue != null) oldValue.DisplayItemsChanged -= OnDisplayItemsChanged;
			if (newValue != null)
			{
				newValue.DisplayItemsChanged += OnDisplayItemsChanged;
				if (newValue.Source == null && ItemsSource != null) newValue.Source = ItemsSource;
			}
			Realize();
		}

		void OnDisplayItemsChanged(object sender, EventArgs e) => Realize();

		/// <summary>
		/// Creates a view for every display item, while the library virtualises and realises only
		/// the rows in view; here a view is reused by item reference when its template is
		/// unchanged.
		/// </summary>
		void Realize()
		{
			var display = DataSource?.DisplayItems ?? (IList<object>)Array.Empty<object>();
			var selected = SelectedItems;
			var next = new List<View>(display.Count);
			var cache = new Dictionary<object, (View view, DataTemplate template)>(ReferenceComparer.Instance);
			foreach (var item in display)
			{
				var template = item is GroupResult ? GroupHeaderTemplate
					: (SelectedItemTemplate != null && selected != null && selected.Contains(item) ? SelectedItemTemplate : ItemTemplate);
				if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, this);
				var key = item ?? NullKey;
				bool first = !cache.ContainsKey(key);
				if (!first || !viewCache.TryGetValue(key, out var entry) || entry.template != template)
					entry = (CreateView(template, item), template);
				if (first) cache[key] = entry;
				next.Add(entry.view);
			}
			viewCache = cache;
			var nextSet = new HashSet<View>(next);
			var kept = realizedItems.Where(nextSet.Contains).ToList();
			if (!kept.SequenceEqual(next.Where(v => kept.Contains(v)))) kept.Clear();
			foreach (var v in realizedItems.Except(kept).ToList()) RemoveLogicalChild(v);
			var present = new HashSet<View>(kept);
			realizedItems.Clear();
			realizedItems.AddRange(next);
			realizedData.Clear();
			realizedData.AddRange(display);
			int offset = headerView != null ? 1 : 0;
			for (int i = 0; i < next.Count; i++)
				if (!present.Contains(next[i])) InsertLogicalChild(offset + i, next[i]);
		}

		View CreateView(DataTemplate template, object item)
		{
			View view;
			if (template == null) view = new Label { Text = item?.ToString() };
			else
			{
				var content = template.CreateContent();
				view = content as View ?? (content as ViewCell)?.View;
				if (view == null) throw new InvalidOperationException($"SfListView template returned non-view content: '{content}'.");
			}
			view.BindingContext = item;
			return view;
		}

		void OnDecorationChanged(ref View view, DataTemplate template, int position)
		{
			if (view != null) RemoveLogicalChild(view);
			view = template?.CreateContent() is object content ? content as View ?? (content as ViewCell)?.View : null;
			if (view == null) return;
			if (position == 0) InsertLogicalChild(0, view);
			else AddLogicalChild(view);
		}

		/// <summary>
		/// Loaded is raised once, when a parent is first set, since nothing is rendered in this
		/// stub; the library raises it after the list has been loaded on screen.
		/// </summary>
		protected override void OnParentSet()
		{
			base.OnParentSet();
			if (Parent == null || loaded) return;
			loaded = true;
			Loaded?.Invoke(this, new ListViewLoadedEventArgs());
		}

		static readonly object NullKey = new object();

		sealed class ReferenceComparer : IEqualityComparer<object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();
			public new bool Equals(object x, object y) => ReferenceEquals(x, y);
			public int GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
		}
	}
}
