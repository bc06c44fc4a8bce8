// Stand-in for Xamarin.Forms: layouts, content views, Grid, ScrollView and BindableLayout (headless, no measuring).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
	/// <summary>
	/// Layouts here keep their children as logical children and hold their settings as bindable and
	/// attached properties. The Children collections of Layout&lt;T&gt;, Grid and AbsoluteLayout
	/// all forward to the logical child list, while ContentView and BindableLayout swap or rebuild
	/// children when their properties change. No code here positions views from spacing, padding,
	/// row or column definitions, or bounds.
	/// </summary>
	public abstract class Layout : View
	{
		public static readonly BindableProperty IsClippedToBoundsProperty = BindableProperty.Create(nameof(IsClippedToBounds), typeof(bool), typeof(Layout), false);
		public static readonly BindableProperty CascadeInputTransparentProperty = BindableProperty.Create(nameof(CascadeInputTransparent), typeof(bool), typeof(Layout), true);
		public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Layout), default(Thickness),
			defaultValueCreator: b => ((Layout)b).CreateDefaultPadding());

		internal virtual Thickness CreateDefaultPadding() => default(Thickness);

		protected Layout() { }

		public bool IsClippedToBounds { get => (bool)GetValue(IsClippedToBoundsProperty); set => SetValue(IsClippedToBoundsProperty, value); }
		public bool CascadeInputTransparent { get => (bool)GetValue(CascadeInputTransparentProperty); set => SetValue(CascadeInputTransparentProperty, value); }
		public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

		public IReadOnlyList<Element> Children => LogicalChildren;

		internal void SetContentChild(View oldContent, View newContent)
		{
			if (oldContent != null) RemoveLogicalChild(oldContent);
			if (newContent != null) AddLogicalChild(newContent);
		}
	}

	[ContentProperty(nameof(Children))]
	public abstract class Layout<T> : Layout where T : View
	{
		readonly ChildList children;

		protected Layout() { children = new ChildList(this); }

		public new IList<T> Children => children;

		protected virtual void OnAdded(T view) { }
		protected virtual void OnRemoved(T view) { }

		internal void ChildInserted(int index, T view) { InsertLogicalChild(index, view); OnAdded(view); }
		internal void ChildRemovedAt(T view) { RemoveLogicalChild(view); OnRemoved(view); }

		internal class ChildList : ObservableCollection<T>
		{
			readonly Layout<T> owner;
			public ChildList(Layout<T> owner) { this.owner = owner; }

			protected override void InsertItem(int index, T item)
			{
				if (item == null) throw new ArgumentNullException(nameof(item));
				base.InsertItem(index, item);
				owner.ChildInserted(index, item);
			}

			protected override void RemoveItem(int index)
			{
				var item = this[index];
				base.RemoveItem(index);
				owner.ChildRemovedAt(item);
			}

			protected override void SetItem(int index, T item)
			{
				var old = this[index];
				base.SetItem(index, item);
				owner.ChildRemovedAt(old);
				owner.ChildInserted(index, item);
			}

			protected override void ClearItems()
			{
				var old = this.ToList();
				base.ClearItems();
				foreach (var item in old) owner.ChildRemovedAt(item);
			}

			protected override void MoveItem(int oldIndex, int newIndex)
			{
				base.MoveItem(oldIndex, newIndex);
				owner.ChildInserted(newIndex, this[newIndex]);
			}
		}
	}

	public class StackLayout : Layout<View>
	{
		public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);
		public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(StackLayout), 6d);

		public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
		public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
	}

	public interface IDefinition
	{
		event EventHandler SizeChanged;
	}

	public sealed class RowDefinition : BindableObject, IDefinition
	{
		public static readonly BindableProperty HeightProperty = BindableProperty.Create(nameof(Height), typeof(GridLength), typeof(RowDefinition), new GridLength(1, GridUnitType.Star),
			propertyChanged: (b, o, n) => ((RowDefinition)b).SizeChanged?.Invoke(b, EventArgs.Empty));

		[TypeConverter(typeof(GridLengthTypeConverter))]
		public GridLength Height { get => (GridLength)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }

		public event EventHandler SizeChanged;
	}

	public sealed class ColumnDefinition : BindableObject, IDefinition
	{
		public static readonly BindableProperty WidthProperty = BindableProperty.Create(nameof(Width), typeof(GridLength), typeof(ColumnDefinition), new GridLength(1, GridUnitType.Star),
			propertyChanged: (b, o, n) => ((ColumnDefinition)b).SizeChanged?.Invoke(b, EventArgs.Empty));

		[TypeConverter(typeof(GridLengthTypeConverter))]
		public GridLength Width { get => (GridLength)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }

		public event EventHandler SizeChanged;
	}

	public class DefinitionCollection<T> : IList<T>, ICollection<T> where T : IDefinition
	{
		readonly List<T> internalList = new List<T>();

		internal DefinitionCollection() { }

		/// <summary>
		/// Raised only when the list itself changes. Xamarin.Forms also subscribes to each item's
		/// SizeChanged, but this stub does not, so editing a RowDefinition's Height or a
		/// ColumnDefinition's Width after adding it does not raise this event.
		/// </summary>
		public event EventHandler ItemSizeChanged;

		public void Add(T item) { internalList.Add(item); OnChanged(); }
		public void Clear() { internalList.Clear(); OnChanged(); }
		public bool Contains(T item) => internalList.Contains(item);
		public void CopyTo(T[] array, int arrayIndex) => internalList.CopyTo(array, arrayIndex);
		public int Count => internalList.Count;
		public bool IsReadOnly => false;
		public bool Remove(T item) { var r = internalList.Remove(item); OnChanged(); return r; }
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
		public IEnumerator<T> GetEnumerator() => internalList.GetEnumerator();
		public int IndexOf(T item) => internalList.IndexOf(item);
		public void Insert(int index, T item) { internalList.Insert(index, item); OnChanged(); }
		public T this[int index] { get => internalList[index]; set { internalList[index] = value; OnChanged(); } }
		public void RemoveAt(int index) { internalList.RemoveAt(index); OnChanged(); }

		void OnChanged() => ItemSizeChanged?.Invoke(this, EventArgs.Empty);
	}

	[TypeConverter(typeof(RowDefinitionCollectionTypeConverter))]
	public sealed class RowDefinitionCollection : DefinitionCollection<RowDefinition> { }

	[TypeConverter(typeof(ColumnDefinitionCollectionTypeConverter))]
	public sealed class ColumnDefinitionCollection : DefinitionCollection<ColumnDefinition> { }

	public class Grid : Layout<View>, IGridController
	{
		public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0, validateValue: (b, v) => (int)v >= 0);
		public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1, validateValue: (b, v) => (int)v >= 1);
		public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0, validateValue: (b, v) => (int)v >= 0);
		public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1, validateValue: (b, v) => (int)v >= 1);
		public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create(nameof(RowSpacing), typeof(double), typeof(Grid), 6d);
		public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create(nameof(ColumnSpacing), typeof(double), typeof(Grid), 6d);
		public static readonly BindableProperty ColumnDefinitionsProperty = BindableProperty.Create(nameof(ColumnDefinitions), typeof(ColumnDefinitionCollection), typeof(Grid), null,
			validateValue: (b, v) => v != null, defaultValueCreator: b => new ColumnDefinitionCollection());
		public static readonly BindableProperty RowDefinitionsProperty = BindableProperty.Create(nameof(RowDefinitions), typeof(RowDefinitionCollection), typeof(Grid), null,
			validateValue: (b, v) => v != null, defaultValueCreator: b => new RowDefinitionCollection());

		readonly GridElementCollection children;

		public Grid() { children = new GridElementCollection(base.Children); }

		public new IGridList<View> Children => children;

		[TypeConverter(typeof(ColumnDefinitionCollectionTypeConverter))]
		public ColumnDefinitionCollection ColumnDefinitions { get => (ColumnDefinitionCollection)GetValue(ColumnDefinitionsProperty); set => SetValue(ColumnDefinitionsProperty, value); }

		[TypeConverter(typeof(RowDefinitionCollectionTypeConverter))]
		public RowDefinitionCollection RowDefinitions { get => (RowDefinitionCollection)GetValue(RowDefinitionsProperty); set => SetValue(RowDefinitionsProperty, value); }

		public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty, value); }
		public double RowSpacing { get => (double)GetValue(RowSpacingProperty); set => SetValue(RowSpacingProperty, value); }

		public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);
		public static int GetColumnSpan(BindableObject bindable) => (int)bindable.GetValue(ColumnSpanProperty);
		public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);
		public static int GetRowSpan(BindableObject bindable) => (int)bindable.GetValue(RowSpanProperty);
		public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
		public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);
		public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
		public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);

		public interface IGridList<T> : IList<T> where T : View
		{
			void Add(View view, int left, int top);
			void Add(View view, int left, int right, int top, int bottom);
			void AddHorizontal(IEnumerable<View> views);
			void AddHorizontal(View view);
			void AddVertical(IEnumerable<View> views);
			void AddVertical(View view);
		}

		class GridElementCollection : IGridList<View>
		{
			readonly IList<View> inner;
			public GridElementCollection(IList<View> inner) { this.inner = inner; }

			public void Add(View view, int left, int top)
			{
				if (left < 0) throw new ArgumentOutOfRangeException(nameof(left));
				if (top < 0) throw new ArgumentOutOfRangeException(nameof(top));
				Add(view, left, left + 1, top, top + 1);
			}

			public void Add(View view, int left, int right, int top, int bottom)
			{
				if (left < 0) throw new ArgumentOutOfRangeException(nameof(left));
				if (top < 0) throw new ArgumentOutOfRangeException(nameof(top));
				if (left >= right) throw new ArgumentOutOfRangeException(nameof(right));
				if (top >= bottom) throw new ArgumentOutOfRangeException(nameof(bottom));
				SetRow(view, top);
				SetRowSpan(view, bottom - top);
				SetColumn(view, left);
				SetColumnSpan(view, right - left);
				inner.Add(view);
			}

			public void AddHorizontal(IEnumerable<View> views) { foreach (var v in views.ToList()) AddHorizontal(v); }
			public void AddHorizontal(View view)
			{
				int col = inner.Count == 0 ? 0 : inner.Max(w => GetColumn(w) + GetColumnSpan(w));
				Add(view, col, 0);
			}
			public void AddVertical(IEnumerable<View> views) { foreach (var v in views.ToList()) AddVertical(v); }
			public void AddVertical(View view)
			{
				int row = inner.Count == 0 ? 0 : inner.Max(w => GetRow(w) + GetRowSpan(w));
				Add(view, 0, row);
			}

			public void Add(View item) => inner.Add(item);
			public void Clear() => inner.Clear();
			public bool Contains(View item) => inner.Contains(item);
			public void CopyTo(View[] array, int arrayIndex) => inner.CopyTo(array, arrayIndex);
			public bool Remove(View item) => inner.Remove(item);
			public int Count => inner.Count;
			public bool IsReadOnly => false;
			public int IndexOf(View item) => inner.IndexOf(item);
			public void Insert(int index, View item) => inner.Insert(index, item);
			public void RemoveAt(int index) => inner.RemoveAt(index);
			public View this[int index] { get => inner[index]; set => inner[index] = value; }
			public IEnumerator<View> GetEnumerator() => inner.GetEnumerator();
			IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
		}
	}

	public interface IGridController { }

	public class AbsoluteLayout : Layout<View>
	{
		public static readonly BindableProperty LayoutFlagsProperty = BindableProperty.CreateAttached("LayoutFlags", typeof(AbsoluteLayoutFlags), typeof(AbsoluteLayout), AbsoluteLayoutFlags.None);
		public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rectangle), typeof(AbsoluteLayout), new Rectangle(0, 0, AutoSize, AutoSize));

		public static double AutoSize => -1;

		readonly AbsoluteElementCollection children;
		public AbsoluteLayout() { children = new AbsoluteElementCollection(base.Children); }

		public new IAbsoluteList<View> Children => children;

		[TypeConverter(typeof(BoundsTypeConverter))]
		public static Rectangle GetLayoutBounds(BindableObject bindable) => (Rectangle)bindable.GetValue(LayoutBoundsProperty);
		public static AbsoluteLayoutFlags GetLayoutFlags(BindableObject bindable) => (AbsoluteLayoutFlags)bindable.GetValue(LayoutFlagsProperty);
		public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
		public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.SetValue(LayoutFlagsProperty, flags);

		public interface IAbsoluteList<T> : IList<T> where T : View
		{
			void Add(View view, Rectangle bounds, AbsoluteLayoutFlags flags = AbsoluteLayoutFlags.None);
			void Add(View view, Point position);
		}

		class AbsoluteElementCollection : Collection<View>, IAbsoluteList<View>
		{
			public AbsoluteElementCollection(IList<View> inner) : base(inner) { }

			public void Add(View view, Rectangle bounds, AbsoluteLayoutFlags flags = AbsoluteLayoutFlags.None)
			{
				SetLayoutBounds(view, bounds);
				SetLayoutFlags(view, flags);
				Add(view);
			}

			public void Add(View view, Point position)
			{
				SetLayoutBounds(view, new Rectangle(position.X, position.Y, AutoSize, AutoSize));
				Add(view);
			}
		}
	}

	public enum FlexDirection { Column, ColumnReverse, Row, RowReverse }
	public enum FlexWrap { NoWrap, Wrap, Reverse }
	public enum FlexJustify { Start = 1, Center, End, SpaceBetween, SpaceAround, SpaceEvenly }
	public enum FlexAlignItems { Stretch, Center, Start, End }
	public enum FlexAlignContent { Stretch, Center, Start, End, SpaceBetween, SpaceAround, SpaceEvenly }
	public enum FlexPosition { Relative, Absolute }

	public class FlexLayout : Layout<View>
	{
		public static readonly BindableProperty DirectionProperty = BindableProperty.Create(nameof(Direction), typeof(FlexDirection), typeof(FlexLayout), FlexDirection.Row);
		public static readonly BindableProperty JustifyContentProperty = BindableProperty.Create(nameof(JustifyContent), typeof(FlexJustify), typeof(FlexLayout), FlexJustify.Start);
		public static readonly BindableProperty AlignContentProperty = BindableProperty.Create(nameof(AlignContent), typeof(FlexAlignContent), typeof(FlexLayout), FlexAlignContent.Stretch);
		public static readonly BindableProperty AlignItemsProperty = BindableProperty.Create(nameof(AlignItems), typeof(FlexAlignItems), typeof(FlexLayout), FlexAlignItems.Stretch);
		public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(FlexPosition), typeof(FlexLayout), FlexPosition.Relative);
		public static readonly BindableProperty WrapProperty = BindableProperty.Create(nameof(Wrap), typeof(FlexWrap), typeof(FlexLayout), FlexWrap.NoWrap);

		public FlexDirection Direction { get => (FlexDirection)GetValue(DirectionProperty); set => SetValue(DirectionProperty, value); }
		public FlexJustify JustifyContent { get => (FlexJustify)GetValue(JustifyContentProperty); set => SetValue(JustifyContentProperty, value); }
		public FlexAlignContent AlignContent { get => (FlexAlignContent)GetValue(AlignContentProperty); set => SetValue(AlignContentProperty, value); }
		public FlexAlignItems AlignItems { get => (FlexAlignItems)GetValue(AlignItemsProperty); set => SetValue(AlignItemsProperty, value); }
		public FlexPosition Position { get => (FlexPosition)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }
		public FlexWrap Wrap { get => (FlexWrap)GetValue(WrapProperty); set => SetValue(WrapProperty, value); }
	}

	public class TemplatedView : Layout
	{
		public static readonly BindableProperty ControlTemplateProperty = BindableProperty.Create(nameof(ControlTemplate), typeof(ControlTemplate), typeof(TemplatedView), null,
			propertyChanged: (b, o, n) => ((TemplatedView)b).OnControlTemplateChanged((ControlTemplate)o, (ControlTemplate)n));

		public ControlTemplate ControlTemplate { get => (ControlTemplate)GetValue(ControlTemplateProperty); set => SetValue(ControlTemplateProperty, value); }

		internal View TemplateRoot { get; private set; }

		internal virtual void OnControlTemplateChanged(ControlTemplate oldValue, ControlTemplate newValue)
		{
			ClearLogicalChildren();
			TemplateRoot = newValue?.CreateContent() as View;
			if (TemplateRoot != null)
			{
				TemplateRoot.TemplateOwner = this;
				AddLogicalChild(TemplateRoot);
			}
		}
	}

	[ContentProperty(nameof(Content))]
	public class ContentView : TemplatedView
	{
		public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentView), null,
			propertyChanged: (b, o, n) => ((ContentView)b).OnContentChanged((View)o, (View)n));

		public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

		void OnContentChanged(View oldValue, View newValue)
		{
			if (ControlTemplate != null) return;
			SetContentChild(oldValue, newValue);
		}

		internal override void OnControlTemplateChanged(ControlTemplate oldValue, ControlTemplate newValue)
		{
			base.OnControlTemplateChanged(oldValue, newValue);
			if (newValue == null && Content != null) AddLogicalChild(Content);
		}
	}

	[ContentProperty(nameof(Content))]
	public class ContentPresenter : Layout
	{
		public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPresenter), null,
			propertyChanged: (b, o, n) => ((ContentPresenter)b).SetContentChild((View)o, (View)n));

		public ContentPresenter() { SetBinding(ContentProperty, new TemplateBinding(nameof(ContentView.Content))); }

		public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
	}

	public class Frame : ContentView
	{
		public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Frame), Color.Default);
		public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(Frame), true);
		public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(Frame), -1.0f,
			validateValue: (b, v) => (float)v == -1f || (float)v >= 0f);

		internal override Thickness CreateDefaultPadding() => new Thickness(20);

		public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
		public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
		public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
	}

	public class ScrolledEventArgs : EventArgs
	{
		public ScrolledEventArgs(double x, double y) { ScrollX = x; ScrollY = y; }
		public double ScrollX { get; }
		public double ScrollY { get; }
	}

	[ContentProperty(nameof(Content))]
	public class ScrollView : Layout
	{
		public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(ScrollOrientation), typeof(ScrollView), ScrollOrientation.Vertical);
		public static readonly BindableProperty HorizontalScrollBarVisibilityProperty = BindableProperty.Create(nameof(HorizontalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);
		public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);
		static readonly BindablePropertyKey ScrollXPropertyKey = BindableProperty.CreateReadOnly(nameof(ScrollX), typeof(double), typeof(ScrollView), 0d);
		public static readonly BindableProperty ScrollXProperty = ScrollXPropertyKey.BindableProperty;
		static readonly BindablePropertyKey ScrollYPropertyKey = BindableProperty.CreateReadOnly(nameof(ScrollY), typeof(double), typeof(ScrollView), 0d);
		public static readonly BindableProperty ScrollYProperty = ScrollYPropertyKey.BindableProperty;

		View content;

		public View Content
		{
			get => content;
			set
			{
				if (content == value) return;
				OnPropertyChanging();
				var old = content;
				content = value;
				SetContentChild(old, value);
				OnPropertyChanged();
			}
		}

		public ScrollOrientation Orientation { get => (ScrollOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
		public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
		public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }
		public double ScrollX => (double)GetValue(ScrollXProperty);
		public double ScrollY => (double)GetValue(ScrollYProperty);

		public event EventHandler<ScrolledEventArgs> Scrolled;

		/// <summary>
		/// In Xamarin.Forms the platform renderer performs the scroll and the task completes when
		/// it finishes. This stub sets ScrollX and ScrollY at once, raises Scrolled synchronously,
		/// ignores animated and returns a completed task. The values are stored as given, so
		/// ScrollToAsync(0, 500, true) leaves ScrollY at 500.
		/// </summary>
		public Task ScrollToAsync(double x, double y, bool animated)
		{
			SetValue(ScrollXPropertyKey, x);
			SetValue(ScrollYPropertyKey, y);
			Scrolled?.Invoke(this, new ScrolledEventArgs(x, y));
			return Task.CompletedTask;
		}

		/// <summary>
		/// Xamarin.Forms computes the target from the element's bounds and the requested
		/// ScrollToPosition, and rejects an element that is not inside this ScrollView. This stub
		/// ignores position, makes no such check and scrolls to the element's own X and Y, or to
		/// 0,0 for an element that is not a VisualElement.
		/// </summary>
		public Task ScrollToAsync(Element element, ScrollToPosition position, bool animated)
		{
			var v = element as VisualElement;
			return ScrollToAsync(v?.X ?? 0, v?.Y ?? 0, animated);
		}
	}

	public static class BindableLayout
	{
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.CreateAttached("ItemsSource", typeof(IEnumerable), typeof(Layout<View>), default(IEnumerable),
			propertyChanged: (b, o, n) => GetController(b).SetItemsSource((IEnumerable)n));
		public static readonly BindableProperty ItemTemplateProperty = BindableProperty.CreateAttached("ItemTemplate", typeof(DataTemplate), typeof(Layout<View>), default(DataTemplate),
			propertyChanged: (b, o, n) => GetController(b).Refresh());
		public static readonly BindableProperty ItemTemplateSelectorProperty = BindableProperty.CreateAttached("ItemTemplateSelector", typeof(DataTemplateSelector), typeof(Layout<View>), default(DataTemplateSelector),
			propertyChanged: (b, o, n) => GetController(b).Refresh());
		public static readonly BindableProperty EmptyViewProperty = BindableProperty.CreateAttached("EmptyView", typeof(object), typeof(Layout<View>), null,
			propertyChanged: (b, o, n) => GetController(b).Refresh());
		static readonly BindableProperty ControllerProperty = BindableProperty.CreateAttached("BindableLayoutController", typeof(Controller), typeof(Layout<View>), null,
			defaultValueCreator: b => new Controller((Layout<View>)b));

		public static void SetItemsSource(BindableObject b, IEnumerable value) => b.SetValue(ItemsSourceProperty, value);
		public static IEnumerable GetItemsSource(BindableObject b) => (IEnumerable)b.GetValue(ItemsSourceProperty);
		public static void SetItemTemplate(BindableObject b, DataTemplate value) => b.SetValue(ItemTemplateProperty, value);
		public static DataTemplate GetItemTemplate(BindableObject b) => (DataTemplate)b.GetValue(ItemTemplateProperty);
		public static void SetItemTemplateSelector(BindableObject b, DataTemplateSelector value) => b.SetValue(ItemTemplateSelectorProperty, value);
		public static DataTemplateSelector GetItemTemplateSelector(BindableObject b) => (DataTemplateSelector)b.GetValue(ItemTemplateSelectorProperty);
		public static void SetEmptyView(BindableObject b, object value) => b.SetValue(EmptyViewProperty, value);
		public static object GetEmptyView(BindableObject b) => b.GetValue(EmptyViewProperty);

		static Controller GetController(BindableObject b) => (Controller)b.GetValue(ControllerProperty);

		sealed class Controller
		{
			readonly Layout<View> layout;
			IEnumerable source;
			public Controller(Layout<View> layout) { this.layout = layout; }

			public void SetItemsSource(IEnumerable value)
			{
				if (source is INotifyCollectionChanged o) o.CollectionChanged -= OnChanged;
				source = value;
				if (source is INotifyCollectionChanged n) n.CollectionChanged += OnChanged;
				Refresh();
			}

			void OnChanged(object sender, NotifyCollectionChangedEventArgs e)
			{
				if (Device.IsInvokeRequired) Device.BeginInvokeOnMainThread(Refresh);
				else Refresh();
			}

			/// <summary>
			/// Each call clears and rebuilds every child, and OnChanged calls it for any collection
			/// change. Xamarin.Forms instead applies adds, removes and moves to the matching
			/// children, so in this stub the views for unchanged items are recreated and lose any
			/// state they held.
			/// </summary>
			public void Refresh()
			{
				layout.Children.Clear();
				var items = source?.Cast<object>().ToList() ?? new List<object>();
				if (items.Count == 0)
				{
					var empty = GetEmptyView(layout);
					if (empty is View ev) layout.Children.Add(ev);
					else if (empty != null) layout.Children.Add(new Label { Text = empty.ToString() });
					return;
				}
				foreach (var item in items)
				{
					var template = GetItemTemplate(layout);
					var selector = GetItemTemplateSelector(layout);
					if (template is DataTemplateSelector ts) template = ts.SelectTemplate(item, layout);
					else if (template == null && selector != null) template = selector.SelectTemplate(item, layout);
					View view;
					if (template == null) view = new Label { Text = item?.ToString() };
					else
					{
						var content = template.CreateContent();
						view = content as View ?? (content as ViewCell)?.View;
						if (view == null) throw new InvalidOperationException("BindableLayout ItemTemplate must return a View");
					}
					view.BindingContext = item;
					layout.Children.Add(view);
				}
			}
		}
	}
}
