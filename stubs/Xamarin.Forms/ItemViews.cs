// Stand-in for Xamarin.Forms: templates, cells, ListView, CollectionView and OnPlatform/OnIdiom (headless).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public class ElementTemplate : IDataTemplate
	{
		Func<object> loadTemplate;

		internal ElementTemplate() { }

		internal ElementTemplate(Type type) : this(() => Activator.CreateInstance(type))
		{
			if (type == null) throw new ArgumentNullException(nameof(type));
		}

		internal ElementTemplate(Func<object> loadTemplate)
		{
			this.loadTemplate = loadTemplate ?? throw new ArgumentNullException(nameof(loadTemplate));
		}

		Func<object> IDataTemplate.LoadTemplate { get => loadTemplate; set => loadTemplate = value; }

		public object CreateContent()
		{
			if (loadTemplate == null) throw new InvalidOperationException("LoadTemplate should not be null");
			if (this is DataTemplateSelector) throw new InvalidOperationException("Cannot call CreateContent directly on a DataTemplateSelector");
			var item = loadTemplate();
			SetupContent(item);
			return item;
		}

		internal virtual void SetupContent(object item) { }
	}

	public class DataTemplate : ElementTemplate
	{
		public DataTemplate() { }
		public DataTemplate(Type type) : base(type) { }
		public DataTemplate(Func<object> loadTemplate) : base(loadTemplate) { }

		public IDictionary<BindableProperty, BindingBase> Bindings { get; } = new Dictionary<BindableProperty, BindingBase>();
		public IDictionary<BindableProperty, object> Values { get; } = new Dictionary<BindableProperty, object>();

		public void SetBinding(BindableProperty property, BindingBase binding)
		{
			if (property == null) throw new ArgumentNullException(nameof(property));
			if (binding == null) throw new ArgumentNullException(nameof(binding));
			Values.Remove(property);
			Bindings[property] = binding;
		}

		public void SetValue(BindableProperty property, object value)
		{
			if (property == null) throw new ArgumentNullException(nameof(property));
			Bindings.Remove(property);
			Values[property] = value;
		}

		internal override void SetupContent(object item)
		{
			if (!(item is BindableObject bindable)) return;
			foreach (var kv in Values) bindable.SetValue(kv.Key, kv.Value);
			foreach (var kv in Bindings) bindable.SetBinding(kv.Key, kv.Value);
		}
	}

	public abstract class DataTemplateSelector : DataTemplate
	{
		public DataTemplate SelectTemplate(object item, BindableObject container)
		{
			var template = OnSelectTemplate(item, container);
			if (template is DataTemplateSelector) throw new NotSupportedException("DataTemplateSelector.OnSelectTemplate must not return another DataTemplateSelector");
			return template;
		}

		protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
	}

	public class ControlTemplate : ElementTemplate
	{
		public ControlTemplate() { }
		public ControlTemplate(Type type) : base(type) { }
		public ControlTemplate(Func<object> createTemplate) : base(createTemplate) { }
	}

	/// <summary>
	/// Only IsEnabled and Tapped are modeled here. The Xamarin.Forms Cell also has ContextActions,
	/// Height, and Appearing and Disappearing events.
	/// </summary>
	public abstract class Cell : Element
	{
		public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(Cell), true);

		public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }

		public event EventHandler Tapped;

		protected internal virtual void OnTapped() => Tapped?.Invoke(this, EventArgs.Empty);
	}

	[ContentProperty(nameof(View))]
	public class ViewCell : Cell
	{
		View view;

		public View View
		{
			get => view;
			set
			{
				if (view == value) return;
				OnPropertyChanging();
				if (view != null) RemoveLogicalChild(view);
				view = value;
				if (view != null) AddLogicalChild(view);
				OnPropertyChanged();
			}
		}
	}

	public class TextCell : Cell
	{
		public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(TextCell), default(string));
		public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(TextCell), default(string));

		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
		public string Detail { get => (string)GetValue(DetailProperty); set => SetValue(DetailProperty, value); }
	}

	sealed class ItemRealizer<T> where T : Element
	{
		readonly Func<object, T> create;
		readonly Action<T> remove;
		readonly Action<int, T> insert;
		IEnumerable source;

		public ItemRealizer(Func<object, T> create, Action<int, T> insert, Action<T> remove)
		{
			this.create = create; this.insert = insert; this.remove = remove;
		}

		public List<T> Items { get; } = new List<T>();
		public List<object> Data { get; } = new List<object>();
		public event EventHandler Changed;

		public void SetSource(IEnumerable value)
		{
			if (source is INotifyCollectionChanged o) o.CollectionChanged -= OnCollectionChanged;
			source = value;
			if (source is INotifyCollectionChanged n) n.CollectionChanged += OnCollectionChanged;
			Rebuild();
		}

		void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (Device.IsInvokeRequired) Device.BeginInvokeOnMainThread(() => Apply(e));
			else Apply(e);
		}

		void Apply(NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0 && e.NewStartingIndex <= Items.Count && e.NewItems != null)
			{
				int i = e.NewStartingIndex;
				foreach (var item in e.NewItems)
				{
					var v = create(item);
					Items.Insert(i, v);
					Data.Insert(i, item);
					insert(i, v);
					i++;
				}
				Changed?.Invoke(this, EventArgs.Empty);
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0 && e.OldItems != null && e.OldStartingIndex + e.OldItems.Count <= Items.Count)
			{
				for (int k = 0; k < e.OldItems.Count; k++)
				{
					var v = Items[e.OldStartingIndex];
					Items.RemoveAt(e.OldStartingIndex);
					Data.RemoveAt(e.OldStartingIndex);
					remove(v);
				}
				Changed?.Invoke(this, EventArgs.Empty);
			}
			else Rebuild();
		}

		/// <summary>
		/// Every item in the source is built at once as a logical child of the view. In
		/// Xamarin.Forms, ListView and CollectionView create cells and views only for the rows the
		/// platform shows.
		/// </summary>
		public void Rebuild()
		{
			foreach (var v in Items) remove(v);
			Items.Clear();
			Data.Clear();
			if (source != null)
				foreach (var item in source.Cast<object>().ToList())
				{
					var v = create(item);
					Items.Add(v);
					Data.Add(item);
					insert(Items.Count - 1, v);
				}
			Changed?.Invoke(this, EventArgs.Empty);
		}
	}

	public abstract class ItemsView<TVisual> : View where TVisual : BindableObject
	{
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView<TVisual>), null,
			propertyChanged: (b, o, n) => ((ItemsView<TVisual>)b).OnItemsSourceChanged((IEnumerable)n));
		public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView<TVisual>), null,
			propertyChanged: (b, o, n) => ((ItemsView<TVisual>)b).OnItemTemplateChanged());

		internal ItemsView() { }

		public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
		public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

		protected abstract TVisual CreateDefault(object item);
		protected virtual void SetupContent(TVisual content, int index) { }
		protected virtual void UnhookContent(TVisual content) { }
		internal virtual void OnItemsSourceChanged(IEnumerable value) { }
		internal virtual void OnItemTemplateChanged() { }
	}

	public class SelectedItemChangedEventArgs : EventArgs
	{
		public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex) { SelectedItem = selectedItem; SelectedItemIndex = selectedItemIndex; }
		public object SelectedItem { get; }
		public int SelectedItemIndex { get; }
	}

	public class ItemTappedEventArgs : EventArgs
	{
		public ItemTappedEventArgs(object group, object item, int itemIndex) { Group = group; Item = item; ItemIndex = itemIndex; }
		public object Group { get; }
		public object Item { get; }
		public int ItemIndex { get; }
	}

	public sealed class ItemVisibilityEventArgs : EventArgs
	{
		public ItemVisibilityEventArgs(object item, int itemIndex) { Item = item; ItemIndex = itemIndex; }
		public object Item { get; }
		public int ItemIndex { get; }
	}

	public class ListView : ItemsView<Cell>
	{
		public static readonly BindableProperty IsPullToRefreshEnabledProperty = BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(ListView), false);
		public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(ListView), false, BindingMode.TwoWay);
		public static readonly BindableProperty RefreshCommandProperty = BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(ListView), null);
		public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(ListView), null,
			propertyChanged: (b, o, n) => ((ListView)b).OnDecorationChanged(o, n));
		public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(ListView), null);
		public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(ListView), null,
			propertyChanged: (b, o, n) => ((ListView)b).OnDecorationChanged(o, n));
		public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(ListView), null);
		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource,
			propertyChanged: (b, o, n) => ((ListView)b).OnSelectedItemChanged(n));
		public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(ListViewSelectionMode), typeof(ListView), ListViewSelectionMode.Single);
		public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create(nameof(HasUnevenRows), typeof(bool), typeof(ListView), false);
		public static readonly BindableProperty RowHeightProperty = BindableProperty.Create(nameof(RowHeight), typeof(int), typeof(ListView), -1);
		public static readonly BindableProperty SeparatorVisibilityProperty = BindableProperty.Create(nameof(SeparatorVisibility), typeof(SeparatorVisibility), typeof(ListView), SeparatorVisibility.Default);
		public static readonly BindableProperty SeparatorColorProperty = BindableProperty.Create(nameof(SeparatorColor), typeof(Color), typeof(ListView), Color.Default);

		readonly ItemRealizer<Cell> realizer;

		public ListView() : this(ListViewCachingStrategy.RetainElement) { }

		public ListView([Parameter("CachingStrategy")] ListViewCachingStrategy cachingStrategy)
		{
			CachingStrategy = cachingStrategy;
			realizer = new ItemRealizer<Cell>(CreateCell, (i, c) => InsertLogicalChild(HeaderOffset + i, c), c => RemoveLogicalChild(c));
		}

		int HeaderOffset => Header is Element h && LogicalChildren.Contains(h) ? 1 : 0;

		/// <summary>
		/// The strategy is stored but never read, so every item gets its own cell even with
		/// RecycleElement. In Xamarin.Forms, RecycleElement reuses cells and rebinds them to new
		/// items.
		/// </summary>
		public ListViewCachingStrategy CachingStrategy { get; private set; }
		public IReadOnlyList<Cell> RealizedCells => realizer.Items;
		public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }
		public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
		public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
		public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
		public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
		public bool IsPullToRefreshEnabled { get => (bool)GetValue(IsPullToRefreshEnabledProperty); set => SetValue(IsPullToRefreshEnabledProperty, value); }
		public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
		public ICommand RefreshCommand { get => (ICommand)GetValue(RefreshCommandProperty); set => SetValue(RefreshCommandProperty, value); }
		public int RowHeight { get => (int)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty, value); }
		public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
		public ListViewSelectionMode SelectionMode { get => (ListViewSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
		public Color SeparatorColor { get => (Color)GetValue(SeparatorColorProperty); set => SetValue(SeparatorColorProperty, value); }
		public SeparatorVisibility SeparatorVisibility { get => (SeparatorVisibility)GetValue(SeparatorVisibilityProperty); set => SetValue(SeparatorVisibilityProperty, value); }

		public event EventHandler<ItemVisibilityEventArgs> ItemAppearing;
		public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
		public event EventHandler<ItemTappedEventArgs> ItemTapped;
		public event EventHandler Refreshing;

		public void BeginRefresh() => SetValue(IsRefreshingProperty, true);
		public void EndRefresh() => SetValue(IsRefreshingProperty, false);

		public void SendRefreshing()
		{
			if (!IsPullToRefreshEnabled || IsRefreshing) return;
			var cmd = RefreshCommand;
			if (cmd != null && !cmd.CanExecute(null)) return;
			IsRefreshing = true;
			cmd?.Execute(null);
			Refreshing?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Nothing scrolls here. Position and animated are ignored, and the only effect is
		/// ItemAppearing for an item already in the source. In Xamarin.Forms the request goes to
		/// the platform renderer, and ItemAppearing is raised when a cell actually comes into view.
		/// </summary>
		public void ScrollTo(object item, ScrollToPosition position, bool animated)
		{
			int index = realizer.Data.IndexOf(item);
			if (index >= 0) ItemAppearing?.Invoke(this, new ItemVisibilityEventArgs(item, index));
		}

		public void NotifyRowTapped(int index)
		{
			if (index < 0 || index >= realizer.Items.Count) throw new ArgumentOutOfRangeException(nameof(index));
			var cell = realizer.Items[index];
			var item = realizer.Data[index];
			if (SelectionMode != ListViewSelectionMode.None) SelectedItem = item;
			cell.OnTapped();
			ItemTapped?.Invoke(this, new ItemTappedEventArgs(ItemsSource, item, index));
		}

		void OnSelectedItemChanged(object item)
		{
			int index = item == null ? -1 : realizer.Data.IndexOf(item);
			ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item, index));
		}

		void OnDecorationChanged(object oldValue, object newValue)
		{
			if (oldValue is Element oe) RemoveLogicalChild(oe);
			if (newValue is View nv)
			{
				if (ReferenceEquals(newValue, Header)) InsertLogicalChild(0, nv);
				else AddLogicalChild(nv);
			}
		}

		internal override void OnItemsSourceChanged(IEnumerable value) => realizer.SetSource(value);
		internal override void OnItemTemplateChanged() => realizer.Rebuild();

		protected override Cell CreateDefault(object item) => new TextCell { Text = item?.ToString() };

		Cell CreateCell(object item)
		{
			var template = ItemTemplate;
			if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, this);
			Cell cell;
			if (template == null) cell = CreateDefault(item);
			else
			{
				var content = template.CreateContent();
				cell = content as Cell ?? (content is View v ? new ViewCell { View = v } : null);
				if (cell == null) throw new InvalidOperationException($"DataTemplate returned non-view content: '{content}'.");
			}
			cell.BindingContext = item;
			return cell;
		}
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class ParameterAttribute : Attribute
	{
		public ParameterAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	public interface IItemsLayout : System.ComponentModel.INotifyPropertyChanged { }

	public enum ItemsLayoutOrientation { Vertical, Horizontal }

	[TypeConverter(typeof(ItemsLayoutTypeConverter))]
	public abstract class ItemsLayout : BindableObject, IItemsLayout
	{
		protected ItemsLayout([Parameter("Orientation")] ItemsLayoutOrientation orientation) { Orientation = orientation; }
		public ItemsLayoutOrientation Orientation { get; }
	}

	public class LinearItemsLayout : ItemsLayout
	{
		public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(LinearItemsLayout), 0d);
		public LinearItemsLayout([Parameter("Orientation")] ItemsLayoutOrientation orientation) : base(orientation) { }
		public static readonly IItemsLayout Vertical = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
		public static readonly IItemsLayout Horizontal = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
		public double ItemSpacing { get => (double)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
	}

	public class GridItemsLayout : ItemsLayout
	{
		public static readonly BindableProperty SpanProperty = BindableProperty.Create(nameof(Span), typeof(int), typeof(GridItemsLayout), 1, validateValue: (b, v) => (int)v >= 1);
		public static readonly BindableProperty VerticalItemSpacingProperty = BindableProperty.Create(nameof(VerticalItemSpacing), typeof(double), typeof(GridItemsLayout), 0d);
		public static readonly BindableProperty HorizontalItemSpacingProperty = BindableProperty.Create(nameof(HorizontalItemSpacing), typeof(double), typeof(GridItemsLayout), 0d);
		public GridItemsLayout([Parameter("Orientation")] ItemsLayoutOrientation orientation) : base(orientation) { }
		public GridItemsLayout(int span, [Parameter("Orientation")] ItemsLayoutOrientation orientation) : base(orientation) { Span = span; }
		public int Span { get => (int)GetValue(SpanProperty); set => SetValue(SpanProperty, value); }
		public double VerticalItemSpacing { get => (double)GetValue(VerticalItemSpacingProperty); set => SetValue(VerticalItemSpacingProperty, value); }
		public double HorizontalItemSpacing { get => (double)GetValue(HorizontalItemSpacingProperty); set => SetValue(HorizontalItemSpacingProperty, value); }
	}

	public class ItemsLayoutTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			value = value?.Trim();
			if (value == "VerticalList") return LinearItemsLayout.Vertical;
			if (value == "HorizontalList") return LinearItemsLayout.Horizontal;
			if (value != null && (value.StartsWith("VerticalGrid") || value.StartsWith("HorizontalGrid")))
			{
				var orientation = value.StartsWith("Vertical") ? ItemsLayoutOrientation.Vertical : ItemsLayoutOrientation.Horizontal;
				var parts = value.Split(',');
				return parts.Length == 2 ? new GridItemsLayout(int.Parse(parts[1].Trim()), orientation) : new GridItemsLayout(orientation);
			}
			throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(IItemsLayout)}");
		}
	}

	public class ItemsViewScrolledEventArgs : EventArgs
	{
		public double HorizontalDelta { get; set; }
		public double VerticalDelta { get; set; }
		public double HorizontalOffset { get; set; }
		public double VerticalOffset { get; set; }
		public int FirstVisibleItemIndex { get; set; }
		public int CenterItemIndex { get; set; }
		public int LastVisibleItemIndex { get; set; }
	}

	public abstract class ItemsView : View
	{
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView), null,
			propertyChanged: (b, o, n) => ((ItemsView)b).realizer.SetSource((IEnumerable)n));
		public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ItemsView), null,
			propertyChanged: (b, o, n) => ((ItemsView)b).realizer.Rebuild());
		public static readonly BindableProperty EmptyViewProperty = BindableProperty.Create(nameof(EmptyView), typeof(object), typeof(ItemsView), null,
			propertyChanged: (b, o, n) => { if (o is View ov) ((ItemsView)b).RemoveLogicalChild(ov); ((ItemsView)b).UpdateEmptyView(); });
		public static readonly BindableProperty RemainingItemsThresholdProperty = BindableProperty.Create(nameof(RemainingItemsThreshold), typeof(int), typeof(ItemsView), -1,
			validateValue: (b, v) => (int)v >= -1);
		public static readonly BindableProperty RemainingItemsThresholdReachedCommandProperty = BindableProperty.Create(nameof(RemainingItemsThresholdReachedCommand), typeof(ICommand), typeof(ItemsView), null);
		public static readonly BindableProperty RemainingItemsThresholdReachedCommandParameterProperty = BindableProperty.Create(nameof(RemainingItemsThresholdReachedCommandParameter), typeof(object), typeof(ItemsView), default(object));

		readonly ItemRealizer<View> realizer;

		protected internal ItemsView()
		{
			realizer = new ItemRealizer<View>(CreateItemView, (i, v) => InsertLogicalChild(i, v), v => RemoveLogicalChild(v));
			realizer.Changed += (s, e) => UpdateEmptyView();
		}

		void UpdateEmptyView()
		{
			var empty = EmptyView as View;
			if (empty == null) return;
			bool show = realizer.Items.Count == 0;
			if (show && !LogicalChildren.Contains(empty)) AddLogicalChild(empty);
			else if (!show) RemoveLogicalChild(empty);
		}

		public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
		public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
		public object EmptyView { get => GetValue(EmptyViewProperty); set => SetValue(EmptyViewProperty, value); }
		public int RemainingItemsThreshold { get => (int)GetValue(RemainingItemsThresholdProperty); set => SetValue(RemainingItemsThresholdProperty, value); }
		public ICommand RemainingItemsThresholdReachedCommand { get => (ICommand)GetValue(RemainingItemsThresholdReachedCommandProperty); set => SetValue(RemainingItemsThresholdReachedCommandProperty, value); }
		public object RemainingItemsThresholdReachedCommandParameter { get => GetValue(RemainingItemsThresholdReachedCommandParameterProperty); set => SetValue(RemainingItemsThresholdReachedCommandParameterProperty, value); }

		public IReadOnlyList<View> RealizedViews => realizer.Items;
		internal IReadOnlyList<object> RealizedItems => realizer.Data;

		public event EventHandler<ItemsViewScrolledEventArgs> Scrolled;
		public event EventHandler RemainingItemsThresholdReached;

		/// <summary>
		/// Nothing scrolls here. groupIndex, position and animate are ignored, and the index is
		/// passed straight to SendScrolled as the first, center and last visible item. In
		/// Xamarin.Forms the platform renderer moves the view and reports Scrolled itself. For
		/// example, with 10 items and RemainingItemsThreshold 2, ScrollTo(7) gives 10 - 1 - 7 = 2,
		/// so RemainingItemsThresholdReached also fires.
		/// </summary>
		public void ScrollTo(int index, int groupIndex = -1, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true)
			=> SendScrolled(new ItemsViewScrolledEventArgs { FirstVisibleItemIndex = index, CenterItemIndex = index, LastVisibleItemIndex = index });

		public void ScrollTo(object item, object group = null, ScrollToPosition position = ScrollToPosition.MakeVisible, bool animate = true)
			=> ScrollTo(realizer.Data.IndexOf(item), -1, position, animate);

		public void SendScrolled(ItemsViewScrolledEventArgs e)
		{
			Scrolled?.Invoke(this, e);
			if (RemainingItemsThreshold >= 0 && realizer.Data.Count - 1 - e.LastVisibleItemIndex <= RemainingItemsThreshold)
				SendRemainingItemsThresholdReached();
		}

		public void SendRemainingItemsThresholdReached()
		{
			RemainingItemsThresholdReached?.Invoke(this, EventArgs.Empty);
			var cmd = RemainingItemsThresholdReachedCommand;
			if (cmd != null && cmd.CanExecute(RemainingItemsThresholdReachedCommandParameter)) cmd.Execute(RemainingItemsThresholdReachedCommandParameter);
		}

		View CreateItemView(object item)
		{
			var template = ItemTemplate;
			if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, this);
			View view;
			if (template == null) view = new Label { Text = item?.ToString() };
			else
			{
				var content = template.CreateContent();
				view = content as View ?? (content as ViewCell)?.View;
				if (view == null) throw new InvalidOperationException($"ItemTemplate returned non-view content: '{content}'.");
			}
			view.BindingContext = item;
			return view;
		}
	}

	public class StructuredItemsView : ItemsView
	{
		public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(object), typeof(StructuredItemsView), null);
		public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(StructuredItemsView), null);
		public static readonly BindableProperty FooterProperty = BindableProperty.Create(nameof(Footer), typeof(object), typeof(StructuredItemsView), null);
		public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(StructuredItemsView), null);
		public static readonly BindableProperty ItemsLayoutProperty = BindableProperty.Create(nameof(ItemsLayout), typeof(IItemsLayout), typeof(StructuredItemsView), LinearItemsLayout.Vertical);

		public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
		public DataTemplate HeaderTemplate { get => (DataTemplate)GetValue(HeaderTemplateProperty); set => SetValue(HeaderTemplateProperty, value); }
		public object Footer { get => GetValue(FooterProperty); set => SetValue(FooterProperty, value); }
		public DataTemplate FooterTemplate { get => (DataTemplate)GetValue(FooterTemplateProperty); set => SetValue(FooterTemplateProperty, value); }
		[TypeConverter(typeof(ItemsLayoutTypeConverter))]
		public IItemsLayout ItemsLayout { get => (IItemsLayout)GetValue(ItemsLayoutProperty); set => SetValue(ItemsLayoutProperty, value); }
	}

	public class SelectionChangedEventArgs : EventArgs
	{
		static readonly IReadOnlyList<object> Empty = new List<object>(0);

		internal SelectionChangedEventArgs(object previousSelection, object currentSelection)
		{
			PreviousSelection = previousSelection != null ? new List<object> { previousSelection } : Empty;
			CurrentSelection = currentSelection != null ? new List<object> { currentSelection } : Empty;
		}

		internal SelectionChangedEventArgs(IList<object> previousSelection, IList<object> currentSelection)
		{
			PreviousSelection = previousSelection.ToList();
			CurrentSelection = currentSelection.ToList();
		}

		public IReadOnlyList<object> PreviousSelection { get; }
		public IReadOnlyList<object> CurrentSelection { get; }
	}

	public class SelectableItemsView : StructuredItemsView
	{
		public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SelectableItemsView), SelectionMode.None);
		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableItemsView), default(object), BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((SelectableItemsView)b).SelectedItemChanged(o, n));
		public static readonly BindableProperty SelectedItemsProperty = BindableProperty.Create(nameof(SelectedItems), typeof(IList<object>), typeof(SelectableItemsView), null, BindingMode.OneWay,
			propertyChanged: (b, o, n) => ((SelectableItemsView)b).SelectedItemsChanged((IList<object>)o, (IList<object>)n),
			defaultValueCreator: b => ((SelectableItemsView)b).CreateSelectionList());
		public static readonly BindableProperty SelectionChangedCommandProperty = BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SelectableItemsView));
		public static readonly BindableProperty SelectionChangedCommandParameterProperty = BindableProperty.Create(nameof(SelectionChangedCommandParameter), typeof(object), typeof(SelectableItemsView));

		List<object> lastSelection = new List<object>();

		public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
		public IList<object> SelectedItems { get => (IList<object>)GetValue(SelectedItemsProperty); set => SetValue(SelectedItemsProperty, value); }
		public ICommand SelectionChangedCommand { get => (ICommand)GetValue(SelectionChangedCommandProperty); set => SetValue(SelectionChangedCommandProperty, value); }
		public object SelectionChangedCommandParameter { get => GetValue(SelectionChangedCommandParameterProperty); set => SetValue(SelectionChangedCommandParameterProperty, value); }
		public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }

		public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

		public void NotifyItemTapped(int index)
		{
			var item = RealizedItems[index];
			switch (SelectionMode)
			{
				case SelectionMode.Single: SelectedItem = item; break;
				case SelectionMode.Multiple:
					if (SelectedItems.Contains(item)) SelectedItems.Remove(item);
					else SelectedItems.Add(item);
					break;
			}
		}

		IList<object> CreateSelectionList()
		{
			var list = new ObservableCollection<object>();
			list.CollectionChanged += OnSelectionListChanged;
			return list;
		}

		void OnSelectionListChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			var previous = lastSelection;
			lastSelection = SelectedItems.ToList();
			RaiseSelectionChanged(new SelectionChangedEventArgs(previous, lastSelection));
		}

		void SelectedItemsChanged(IList<object> oldValue, IList<object> newValue)
		{
			if (oldValue is INotifyCollectionChanged o) o.CollectionChanged -= OnSelectionListChanged;
			if (newValue is INotifyCollectionChanged n) n.CollectionChanged += OnSelectionListChanged;
			var previous = lastSelection;
			lastSelection = newValue?.ToList() ?? new List<object>();
			RaiseSelectionChanged(new SelectionChangedEventArgs(previous, lastSelection));
		}

		void SelectedItemChanged(object oldValue, object newValue)
		{
			if (SelectionMode == SelectionMode.Multiple) return;
			RaiseSelectionChanged(new SelectionChangedEventArgs(oldValue, newValue));
		}

		void RaiseSelectionChanged(SelectionChangedEventArgs args)
		{
			var cmd = SelectionChangedCommand;
			if (cmd != null && cmd.CanExecute(SelectionChangedCommandParameter)) cmd.Execute(SelectionChangedCommandParameter);
			SelectionChanged?.Invoke(this, args);
		}
	}

	/// <summary>
	/// The body is empty in this stub. The Xamarin.Forms GroupableItemsView adds IsGrouped,
	/// GroupHeaderTemplate and GroupFooterTemplate, so grouped sources are not modeled here.
	/// </summary>
	public class GroupableItemsView : SelectableItemsView { }

	public class CollectionView : GroupableItemsView { }

	public class ListStringTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			if (value == null) return null;
			return value.Split(',').Select(v => v.Trim()).ToList();
		}
	}

	[ContentProperty(nameof(Value))]
	public class On
	{
		[TypeConverter(typeof(ListStringTypeConverter))]
		public IList<string> Platform { get; set; }
		public object Value { get; set; }
	}

	[ContentProperty(nameof(Platforms))]
	public class OnPlatform<T>
	{
		bool hasDefault, useLegacyFallback;
		T @default, android, ios, winPhone;

		public OnPlatform() { Platforms = new List<On>(); }

		[Obsolete] public T Android { get => android; set { useLegacyFallback = true; android = value; } }
		[Obsolete] public T iOS { get => ios; set { useLegacyFallback = true; ios = value; } }
		[Obsolete] public T WinPhone { get => winPhone; set { useLegacyFallback = true; winPhone = value; } }
		public T Default { get => @default; set { hasDefault = true; @default = value; } }
		public IList<On> Platforms { get; private set; }

		public static implicit operator T(OnPlatform<T> onPlatform)
		{
			foreach (var on in onPlatform.Platforms)
			{
				if (on.Platform == null || !on.Platform.Contains(Device.RuntimePlatform)) continue;
				object v = on.Value;
				if (ValueConversion.TryConvert(ref v, typeof(T))) return (T)v;
			}
			if (!onPlatform.useLegacyFallback) return onPlatform.hasDefault ? onPlatform.@default : default(T);
			switch (Device.RuntimePlatform)
			{
				case Device.Android: return onPlatform.android;
				case Device.iOS: return onPlatform.ios;
				default: return onPlatform.winPhone;
			}
		}
	}

	public class OnIdiom<T>
	{
		bool hasDefault;
		T @default;

		public T Phone { get; set; }
		public T Tablet { get; set; }
		public T Desktop { get; set; }
		public T TV { get; set; }
		public T Watch { get; set; }
		public T Default { get => @default; set { hasDefault = true; @default = value; } }

		public static implicit operator T(OnIdiom<T> onIdiom)
		{
			switch (Device.Idiom)
			{
				case TargetIdiom.Phone: return onIdiom.Phone;
				case TargetIdiom.Tablet: return onIdiom.Tablet;
				case TargetIdiom.Desktop: return onIdiom.Desktop;
				case TargetIdiom.TV: return onIdiom.TV;
				case TargetIdiom.Watch: return onIdiom.Watch;
				default: return onIdiom.hasDefault ? onIdiom.@default : default(T);
			}
		}
	}
}
