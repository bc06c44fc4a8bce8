// Stand-in for Syncfusion DataSource: filtered, sorted and grouped view over a source collection (headless).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using Syncfusion.DataSource.Extensions;

namespace Syncfusion.DataSource
{
	public enum ListSortDirection { Ascending, Descending }

	public class SortDescriptor
	{
		public string PropertyName { get; set; }
		public ListSortDirection Direction { get; set; }
	}

	public class GroupDescriptor
	{
		public string PropertyName { get; set; }
		public Func<object, object> KeySelector { get; set; }
	}

	public class SortDescriptorCollection : ObservableCollection<SortDescriptor> { }

	public class GroupDescriptorCollection : ObservableCollection<GroupDescriptor> { }

	public class GroupResult
	{
		public GroupResult(object key, IList<object> items) { Key = key; Items = items; }
		public object Key { get; }
		public IList<object> Items { get; }
		public int ItemCount => Items.Count;
		public bool IsExpanded { get; set; } = true;
		public override string ToString() => Key?.ToString();
	}

	public class GroupResults
	{
		public List<GroupResult> Collection { get; } = new List<GroupResult>();
	}

	public class DataSource : INotifyPropertyChanged, ISupportInitialize
	{
		IEnumerable source;
		Predicate<object> filter;
		SortDescriptorCollection sortDescriptors;
		bool deferRefresh;
		int initCount;
		List<object> items = new List<object>();
		List<object> displayItems = new List<object>();

		public DataSource()
		{
			SortDescriptors = new SortDescriptorCollection();
			GroupDescriptors.CollectionChanged += (s, e) => Refresh();
		}

		public event PropertyChangedEventHandler PropertyChanged;
		internal event EventHandler DisplayItemsChanged;

		public IEnumerable Source
		{
			get => source;
			set
			{
				if (source is INotifyCollectionChanged o) o.CollectionChanged -= OnSourceCollectionChanged;
				source = value;
				if (source is INotifyCollectionChanged n) n.CollectionChanged += OnSourceCollectionChanged;
				Refresh();
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Source)));
			}
		}

		public SortDescriptorCollection SortDescriptors
		{
			get => sortDescriptors;
			set
			{
				if (sortDescriptors != null) sortDescriptors.CollectionChanged -= OnDescriptorsChanged;
				sortDescriptors = value ?? new SortDescriptorCollection();
				sortDescriptors.CollectionChanged += OnDescriptorsChanged;
				Refresh();
			}
		}

		public GroupDescriptorCollection GroupDescriptors { get; } = new GroupDescriptorCollection();

		public Predicate<object> Filter
		{
			get => filter;
			set { filter = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Filter))); }
		}

		public bool DeferRefresh
		{
			get => deferRefresh;
			set { deferRefresh = value; if (!value) Refresh(); }
		}

		public IList<object> Items => items;
		public IList<object> DisplayItems => displayItems;
		public GroupResults GroupResults { get; private set; } = new GroupResults();
		public int Count => items.Count;

		public void RefreshFilter() => Refresh();
		public void RefreshSorting() => Refresh();

		public void BeginInit() => initCount++;

		public void EndInit()
		{
			if (initCount > 0) initCount--;
			Refresh();
		}

		void OnDescriptorsChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

		void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (deferRefresh) return;
			if (Device.IsInvokeRequired) Device.BeginInvokeOnMainThread(Refresh);
			else Refresh();
		}

		internal void Refresh()
		{
			if (initCount > 0) return;
			IEnumerable<object> query = source == null ? Enumerable.Empty<object>() : source.Cast<object>().ToList();
			if (filter != null) query = query.Where(x => filter(x));
			IOrderedEnumerable<object> ordered = null;
			foreach (var sd in sortDescriptors.ToList())
			{
				if (sd?.PropertyName == null) continue;
				Func<object, object> key = x => DynamicHelper.GetValue(x, sd.PropertyName);
				var comparer = ValueComparer.Instance;
				ordered = ordered == null
					? (sd.Direction == ListSortDirection.Ascending ? query.OrderBy(key, comparer) : query.OrderByDescending(key, comparer))
					: (sd.Direction == ListSortDirection.Ascending ? ordered.ThenBy(key, comparer) : ordered.ThenByDescending(key, comparer));
			}
			items = (ordered ?? query).ToList();
			var groups = new GroupResults();
			// Only the first group descriptor is applied here, giving one flat level of groups,
			// while the library's DataSource nests a level for each descriptor.
			var group = GroupDescriptors.FirstOrDefault();
			if (group == null) displayItems = new List<object>(items);
			else
			{
				Func<object, object> key = group.KeySelector ?? (x => DynamicHelper.GetValue(x, group.PropertyName));
				var old = new Dictionary<object, bool>();
				foreach (var g in GroupResults.Collection) old[g.Key ?? ""] = g.IsExpanded;
				displayItems = new List<object>();
				foreach (var g in items.GroupBy(key))
				{
					var result = new GroupResult(g.Key, g.ToList());
					if (old.TryGetValue(g.Key ?? "", out var expanded)) result.IsExpanded = expanded;
					groups.Collection.Add(result);
					displayItems.Add(result);
					if (result.IsExpanded) displayItems.AddRange(result.Items);
				}
			}
			GroupResults = groups;
			DisplayItemsChanged?.Invoke(this, EventArgs.Empty);
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DisplayItems)));
		}

		sealed class ValueComparer : IComparer<object>
		{
			public static readonly ValueComparer Instance = new ValueComparer();

			public int Compare(object x, object y)
			{
				if (x == null || y == null) return x == null ? (y == null ? 0 : -1) : 1;
				if (x is string sx && y is string sy) return string.Compare(sx, sy, StringComparison.CurrentCultureIgnoreCase);
				if (x.GetType() == y.GetType() && x is IComparable c) return c.CompareTo(y);
				if (IsNumber(x) && IsNumber(y)) return Convert.ToDecimal(x).CompareTo(Convert.ToDecimal(y));
				return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCultureIgnoreCase);
			}

			static bool IsNumber(object o) => o is int || o is long || o is short || o is byte || o is double || o is float || o is decimal;
		}
	}

	public class DataSourceConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			=> value is GroupResult g ? g.Key : value;

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			=> throw new NotSupportedException();
	}
}

namespace Syncfusion.DataSource.Extensions
{
	public static class DynamicHelper
	{
		public static object GetValue(object record, string propertyPath)
		{
			if (record == null || string.IsNullOrEmpty(propertyPath)) return record;
			object value = record;
			foreach (var part in propertyPath.Split('.'))
			{
				if (value == null) return null;
				var prop = value.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance);
				value = prop?.GetValue(value);
			}
			return value;
		}
	}
}
