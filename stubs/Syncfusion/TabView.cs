// Stand-in for Syncfusion SfTabView: tab headers as tappable buttons, the selected tab's content shown (headless).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
	public enum TabDisplayMode { Text, Image, ImageWithText, NoHeader }
	public enum TabHeaderPosition { Top, Bottom }

	public class TabSelectionChangedEventArgs : EventArgs
	{
		public int Index { get; set; }
		public string Name { get; set; }
	}

	public class SelectionChangedEventArgs : TabSelectionChangedEventArgs { }

	[ContentProperty(nameof(Content))]
	public class SfTabItem : BindableObject
	{
		public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(SfTabItem), string.Empty);
		public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(SfTabItem), null,
			propertyChanged: (b, o, n) => { if (n is View v) SetInheritedBindingContext(v, b.BindingContext); });
		public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(SfTabItem), null);
		public static readonly BindableProperty TitleFontSizeProperty = BindableProperty.Create(nameof(TitleFontSize), typeof(double), typeof(SfTabItem), 14d);
		public static readonly BindableProperty TitleFontColorProperty = BindableProperty.Create(nameof(TitleFontColor), typeof(Color), typeof(SfTabItem), Color.Default);
		public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(SfTabItem), false);

		public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
		public string Text { get => Title; set => Title = value; }
		public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
		public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
		public double TitleFontSize { get => (double)GetValue(TitleFontSizeProperty); set => SetValue(TitleFontSizeProperty, value); }
		public Color TitleFontColor { get => (Color)GetValue(TitleFontColorProperty); set => SetValue(TitleFontColorProperty, value); }
		public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			if (Content != null) SetInheritedBindingContext(Content, BindingContext);
			if (Header != null) SetInheritedBindingContext(Header, BindingContext);
		}
	}

	public class TabItemCollection : ObservableCollection<SfTabItem> { }

	/// <summary>
	/// Nothing is drawn by this stub: headers become Buttons or tap-hooked header views, and the
	/// selected tab's content is only attached as a logical child with no layout, whereas the real
	/// SfTabView renders and lays out its own header strip and content area.
	/// </summary>
	[ContentProperty(nameof(Items))]
	public class SfTabView : View
	{
		public static readonly BindableProperty ItemsProperty = BindableProperty.Create(nameof(Items), typeof(TabItemCollection), typeof(SfTabView), null,
			propertyChanged: (b, o, n) => ((SfTabView)b).OnItemsChanged((TabItemCollection)o, (TabItemCollection)n));
		public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((SfTabView)b).OnSelectedIndexChanged());
		public static readonly BindableProperty DisplayModeProperty = BindableProperty.Create(nameof(DisplayMode), typeof(TabDisplayMode), typeof(SfTabView), TabDisplayMode.Text,
			propertyChanged: (b, o, n) => ((SfTabView)b).Rebuild());
		/// <summary>
		/// This property and those after it are only stored; nothing in this stub reads them,
		/// unlike the real control, which uses them to place, style, scroll and swipe its header
		/// strip and selection indicator.
		/// </summary>
		public static readonly BindableProperty TabHeaderPositionProperty = BindableProperty.Create(nameof(TabHeaderPosition), typeof(TabHeaderPosition), typeof(SfTabView), TabHeaderPosition.Top);
		public static readonly BindableProperty VisibleHeaderCountProperty = BindableProperty.Create(nameof(VisibleHeaderCount), typeof(int), typeof(SfTabView), -1);
		public static readonly BindableProperty EnableSwipingProperty = BindableProperty.Create(nameof(EnableSwiping), typeof(bool), typeof(SfTabView), true);
		public static readonly BindableProperty IsScrollingEnabledProperty = BindableProperty.Create(nameof(IsScrollingEnabled), typeof(bool), typeof(SfTabView), true);
		public static readonly BindableProperty HeaderItemTemplateProperty = BindableProperty.Create(nameof(HeaderItemTemplate), typeof(DataTemplate), typeof(SfTabView), null);
		public static readonly BindableProperty HeaderBackgroundColorProperty = BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(SfTabView), Color.Default);
		public static readonly BindableProperty TabHeaderBackgroundColorProperty = BindableProperty.Create(nameof(TabHeaderBackgroundColor), typeof(Color), typeof(SfTabView), Color.Default);
		public static readonly BindableProperty TabBackgroundColorProperty = BindableProperty.Create(nameof(TabBackgroundColor), typeof(Color), typeof(SfTabView), Color.Default);
		public static readonly BindableProperty TabHeaderTextStyleProperty = BindableProperty.Create(nameof(TabHeaderTextStyle), typeof(Style), typeof(SfTabView), null);
		public static readonly BindableProperty TabIndicatorColorProperty = BindableProperty.Create(nameof(TabIndicatorColor), typeof(Color), typeof(SfTabView), Color.Default);
		public static readonly BindableProperty TabIndicatorEndProperty = BindableProperty.Create(nameof(TabIndicatorEnd), typeof(string), typeof(SfTabView), null);
		public static readonly BindableProperty TabIndicatorHeightProperty = BindableProperty.Create(nameof(TabIndicatorHeight), typeof(double), typeof(SfTabView), 2d);
		public static readonly BindableProperty TabItemMarginProperty = BindableProperty.Create(nameof(TabItemMargin), typeof(Thickness), typeof(SfTabView), default(Thickness));
		public static readonly BindableProperty TabItemSelectedTextColorProperty = BindableProperty.Create(nameof(TabItemSelectedTextColor), typeof(Color), typeof(SfTabView), Color.Default);
		public static readonly BindableProperty TabItemTextColorProperty = BindableProperty.Create(nameof(TabItemTextColor), typeof(Color), typeof(SfTabView), Color.Default);

		readonly List<View> headers = new List<View>();
		readonly HashSet<View> hooked = new HashSet<View>();
		View shownContent;

		public SfTabView() { Items = new TabItemCollection(); }

		public TabItemCollection Items { get => (TabItemCollection)GetValue(ItemsProperty); set => SetValue(ItemsProperty, value); }
		public TabItemCollection ItemSource => Items;
		public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
		public int SelectedTabIndex { get => SelectedIndex; set => SelectedIndex = value; }
		public TabDisplayMode DisplayMode { get => (TabDisplayMode)GetValue(DisplayModeProperty); set => SetValue(DisplayModeProperty, value); }
		public TabHeaderPosition TabHeaderPosition { get => (TabHeaderPosition)GetValue(TabHeaderPositionProperty); set => SetValue(TabHeaderPositionProperty, value); }
		public int VisibleHeaderCount { get => (int)GetValue(VisibleHeaderCountProperty); set => SetValue(VisibleHeaderCountProperty, value); }
		public bool EnableSwiping { get => (bool)GetValue(EnableSwipingProperty); set => SetValue(EnableSwipingProperty, value); }
		public bool IsScrollingEnabled { get => (bool)GetValue(IsScrollingEnabledProperty); set => SetValue(IsScrollingEnabledProperty, value); }
		public DataTemplate HeaderItemTemplate { get => (DataTemplate)GetValue(HeaderItemTemplateProperty); set => SetValue(HeaderItemTemplateProperty, value); }
		public Color HeaderBackgroundColor { get => (Color)GetValue(HeaderBackgroundColorProperty); set => SetValue(HeaderBackgroundColorProperty, value); }
		public Color TabHeaderBackgroundColor { get => (Color)GetValue(TabHeaderBackgroundColorProperty); set => SetValue(TabHeaderBackgroundColorProperty, value); }
		public Color TabBackgroundColor { get => (Color)GetValue(TabBackgroundColorProperty); set => SetValue(TabBackgroundColorProperty, value); }
		public Style TabHeaderTextStyle { get => (Style)GetValue(TabHeaderTextStyleProperty); set => SetValue(TabHeaderTextStyleProperty, value); }
		public Color TabIndicatorColor { get => (Color)GetValue(TabIndicatorColorProperty); set => SetValue(TabIndicatorColorProperty, value); }
		public string TabIndicatorEnd { get => (string)GetValue(TabIndicatorEndProperty); set => SetValue(TabIndicatorEndProperty, value); }
		public double TabIndicatorHeight { get => (double)GetValue(TabIndicatorHeightProperty); set => SetValue(TabIndicatorHeightProperty, value); }
		public Thickness TabItemMargin { get => (Thickness)GetValue(TabItemMarginProperty); set => SetValue(TabItemMarginProperty, value); }
		public Color TabItemSelectedTextColor { get => (Color)GetValue(TabItemSelectedTextColorProperty); set => SetValue(TabItemSelectedTextColorProperty, value); }
		public Color TabItemTextColor { get => (Color)GetValue(TabItemTextColorProperty); set => SetValue(TabItemTextColorProperty, value); }

		public IReadOnlyList<View> HeaderViews => headers;
		SfTabItem SelectedItem => SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null;

		public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

		public bool SelectTab(string title)
		{
			var item = Items.FirstOrDefault(i => string.Equals(i.Title, title, StringComparison.OrdinalIgnoreCase));
			if (item == null) return false;
			SelectedIndex = Items.IndexOf(item);
			return true;
		}

		public bool CanNavigateToNextItem(bool next) => next ? SelectedIndex < Items.Count - 1 : SelectedIndex > 0;
		public void GoToNext() { if (CanNavigateToNextItem(true)) SelectedIndex++; }
		public void GoToPrevious() { if (CanNavigateToNextItem(false)) SelectedIndex--; }

		void OnItemsChanged(TabItemCollection oldValue, TabItemCollection newValue)
		{
			if (oldValue != null) oldValue.CollectionChanged -= OnItemsCollectionChanged;
			if (newValue != null) newValue.CollectionChanged += OnItemsCollectionChanged;
			OnItemsCollectionChanged(newValue, null);
		}

		void OnItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (e?.OldItems != null) foreach (SfTabItem i in e.OldItems) i.PropertyChanged -= OnItemPropertyChanged;
			if (e?.NewItems != null) foreach (SfTabItem i in e.NewItems) { i.PropertyChanged += OnItemPropertyChanged; SetInheritedBindingContext(i, BindingContext); }
			if (e == null && Items != null) foreach (var i in Items) { i.PropertyChanged -= OnItemPropertyChanged; i.PropertyChanged += OnItemPropertyChanged; SetInheritedBindingContext(i, BindingContext); }
			Rebuild();
		}

		void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(SfTabItem.Title) || e.PropertyName == nameof(SfTabItem.Header) || e.PropertyName == nameof(SfTabItem.Content)) Rebuild();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			if (Items != null) foreach (var i in Items) SetInheritedBindingContext(i, BindingContext);
		}

		void OnSelectedIndexChanged()
		{
			ShowSelected();
			var item = SelectedItem;
			SelectionChanged?.Invoke(this, new SelectionChangedEventArgs { Index = SelectedIndex, Name = item?.Title });
		}

		void Rebuild()
		{
			foreach (var h in headers) RemoveLogicalChild(h);
			headers.Clear();
			if (Items != null && DisplayMode != TabDisplayMode.NoHeader)
				for (int i = 0; i < Items.Count; i++)
				{
					View header;
					if (Items[i].Header != null)
					{
						header = Items[i].Header;
						if (!hooked.Add(header)) { headers.Add(header); InsertLogicalChild(i, header); continue; }
						var tap = new TapGestureRecognizer();
						var owner = Items[i];
						tap.Tapped += (s, e) => { if (Items.Contains(owner)) SelectedIndex = Items.IndexOf(owner); };
						header.GestureRecognizers.Add(tap);
					}
					else
					{
						var button = new Button { Text = Items[i].Title };
						int index = i;
						button.Clicked += (s, e) => SelectedIndex = index;
						header = button;
					}
					headers.Add(header);
					InsertLogicalChild(i, header);
				}
			if (shownContent != null) RemoveLogicalChild(shownContent);
			shownContent = null;
			ShowSelected();
		}

		void ShowSelected()
		{
			if (Items == null) return;
			for (int i = 0; i < Items.Count; i++) Items[i].IsSelected = i == SelectedIndex;
			var content = SelectedItem?.Content;
			if (content == shownContent) return;
			if (shownContent != null) RemoveLogicalChild(shownContent);
			shownContent = content;
			if (content != null) AddLogicalChild(content);
		}
	}
}
