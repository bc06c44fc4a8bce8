// Stand-in for Syncfusion Buttons: SfButton, SfCheckBox, SfRadioButton/SfRadioGroup, SfChip and SfChipGroup (headless).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;
using Syncfusion.DataSource.Extensions;

namespace Syncfusion.XForms.Buttons
{
	public enum SfChipsType { Input, Choice, Filter, Action }
	public enum ChipSelectionMode { Single, Multiple }

	public class CheckedStateChangedEventArgs : EventArgs
	{
		public bool? IsChecked { get; set; }
	}

	public class StateChangedEventArgs : CheckedStateChangedEventArgs
	{
		public object NewValue => IsChecked;
	}

	public class ChipGroupEventArgs : EventArgs
	{
		public IList<SfChip> AddedChipItems { get; set; } = new List<SfChip>();
		public IList<SfChip> RemovedChipItems { get; set; } = new List<SfChip>();
	}

	public class SfButton : Button
	{
		public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(SfButton), LineBreakMode.NoWrap);
		public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }
	}

	public class SfCheckBox : SfButton
	{
		public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(SfCheckBox), false, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((SfCheckBox)b).OnIsCheckedChanged((bool?)n));
		public static readonly BindableProperty CheckedColorProperty = BindableProperty.Create(nameof(CheckedColor), typeof(Color), typeof(SfCheckBox), Color.Default);

		public SfCheckBox() { Clicked += (s, e) => Toggle(); }

		public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
		public Color CheckedColor { get => (Color)GetValue(CheckedColorProperty); set => SetValue(CheckedColorProperty, value); }

		public event EventHandler<StateChangedEventArgs> StateChanged;

		/// <summary>
		/// A click only ever toggles between true and false in this stub, with null becoming true,
		/// while the library's SfCheckBox can also cycle through the indeterminate state when
		/// IsThreeState is set.
		/// </summary>
		protected virtual void Toggle() => IsChecked = IsChecked != true;

		protected virtual void OnIsCheckedChanged(bool? value) => StateChanged?.Invoke(this, new StateChangedEventArgs { IsChecked = value });
	}

	public class SfRadioButton : SfCheckBox
	{
		protected override void Toggle() => IsChecked = true;

		protected override void OnIsCheckedChanged(bool? value)
		{
			// Any Layout parent groups radio buttons here, so all SfRadioButton siblings in a
			// plain StackLayout uncheck each other, whereas the library groups them by
			// SfRadioGroup or a group key.
			if (value == true && Parent is Layout group)
				foreach (var other in group.Children.OfType<SfRadioButton>().Where(r => r != this)) other.IsChecked = false;
			base.OnIsCheckedChanged(value);
		}
	}

	/// <summary>
	/// Has no grouping logic of its own in this stub; it works only because SfRadioButton unchecks
	/// its siblings in whatever Layout is its parent.
	/// </summary>
	public class SfRadioGroup : StackLayout { }

	public class SfChip : SfButton
	{
		public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(SfChip), false);
		public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
	}

	public class SfChipGroup : Layout<View>
	{
		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(SfChipGroup), null,
			propertyChanged: (b, o, n) => ((SfChipGroup)b).OnItemsSourceChanged((IList)o, (IList)n));
		public static readonly BindableProperty DisplayMemberPathProperty = BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfChipGroup), null,
			propertyChanged: (b, o, n) => ((SfChipGroup)b).CreateChips());
		public static readonly BindableProperty TypeProperty = BindableProperty.Create(nameof(Type), typeof(SfChipsType), typeof(SfChipGroup), SfChipsType.Input);
		public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(ChipSelectionMode), typeof(SfChipGroup), ChipSelectionMode.Single);
		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfChipGroup), null, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((SfChipGroup)b).UpdateSelection());
		public static readonly BindableProperty ChipLayoutProperty = BindableProperty.Create(nameof(ChipLayout), typeof(Layout<View>), typeof(SfChipGroup), null,
			propertyChanged: (b, o, n) => ((SfChipGroup)b).OnChipLayoutChanged((Layout<View>)o, (Layout<View>)n));
		public static readonly BindableProperty ChipPaddingProperty = BindableProperty.Create(nameof(ChipPadding), typeof(Thickness), typeof(SfChipGroup), default(Thickness));
		public static readonly BindableProperty ChipBackgroundColorProperty = BindableProperty.Create(nameof(ChipBackgroundColor), typeof(Color), typeof(SfChipGroup), Color.Default);
		public static readonly BindableProperty ChipTextColorProperty = BindableProperty.Create(nameof(ChipTextColor), typeof(Color), typeof(SfChipGroup), Color.Default);
		public static readonly BindableProperty ChipTextSizeProperty = BindableProperty.Create(nameof(ChipTextSize), typeof(double), typeof(SfChipGroup), 14d);
		public static readonly BindableProperty ChipWidthProperty = BindableProperty.Create(nameof(ChipWidth), typeof(double), typeof(SfChipGroup), -1d);
		public static readonly BindableProperty ChipHeightProperty = BindableProperty.Create(nameof(ChipHeight), typeof(double), typeof(SfChipGroup), -1d);
		public static readonly BindableProperty CheckMarkSizeProperty = BindableProperty.Create(nameof(CheckMarkSize), typeof(double), typeof(SfChipGroup), -1d);
		public static readonly BindableProperty ItemHorizontalPaddingProperty = BindableProperty.Create(nameof(ItemHorizontalPadding), typeof(double), typeof(SfChipGroup), 0d);
		public static readonly BindableProperty ItemVerticalPaddingProperty = BindableProperty.Create(nameof(ItemVerticalPadding), typeof(double), typeof(SfChipGroup), 0d);

		BindingBase displayBinding;

		public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
		public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
		public BindingBase DisplayBinding { get => displayBinding; set { displayBinding = value; CreateChips(); } }
		public SfChipsType Type { get => (SfChipsType)GetValue(TypeProperty); set => SetValue(TypeProperty, value); }
		public ChipSelectionMode SelectionMode { get => (ChipSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
		public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
		public int SelectedIndex
		{
			get => ItemsSource?.IndexOf(SelectedItem) ?? -1;
			set => SelectedItem = ItemsSource != null && value >= 0 && value < ItemsSource.Count ? ItemsSource[value] : null;
		}
		public Layout<View> ChipLayout { get => (Layout<View>)GetValue(ChipLayoutProperty); set => SetValue(ChipLayoutProperty, value); }
		public Thickness ChipPadding { get => (Thickness)GetValue(ChipPaddingProperty); set => SetValue(ChipPaddingProperty, value); }
		public Color ChipBackgroundColor { get => (Color)GetValue(ChipBackgroundColorProperty); set => SetValue(ChipBackgroundColorProperty, value); }
		public Color ChipTextColor { get => (Color)GetValue(ChipTextColorProperty); set => SetValue(ChipTextColorProperty, value); }
		public double ChipTextSize { get => (double)GetValue(ChipTextSizeProperty); set => SetValue(ChipTextSizeProperty, value); }
		public double ChipWidth { get => (double)GetValue(ChipWidthProperty); set => SetValue(ChipWidthProperty, value); }
		public double ChipHeight { get => (double)GetValue(ChipHeightProperty); set => SetValue(ChipHeightProperty, value); }
		public double CheckMarkSize { get => (double)GetValue(CheckMarkSizeProperty); set => SetValue(CheckMarkSizeProperty, value); }
		public double ItemHorizontalPadding { get => (double)GetValue(ItemHorizontalPaddingProperty); set => SetValue(ItemHorizontalPaddingProperty, value); }
		public double ItemVerticalPadding { get => (double)GetValue(ItemVerticalPaddingProperty); set => SetValue(ItemVerticalPaddingProperty, value); }

		IList<View> ChipHost => ChipLayout?.Children ?? Children;
		public IEnumerable<SfChip> Chips => ChipHost.OfType<SfChip>();

		public event EventHandler ChipClicked;
		public event EventHandler<ChipGroupEventArgs> SelectionChanged;

		void OnItemsSourceChanged(IList oldValue, IList newValue)
		{
			if (oldValue is INotifyCollectionChanged o) o.CollectionChanged -= OnCollectionChanged;
			if (newValue is INotifyCollectionChanged n) n.CollectionChanged += OnCollectionChanged;
			CreateChips();
		}

		void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => CreateChips();

		void OnChipLayoutChanged(Layout<View> oldValue, Layout<View> newValue)
		{
			if (oldValue != null) Children.Remove(oldValue);
			if (newValue != null) Children.Add(newValue);
			CreateChips();
		}

		void CreateChips()
		{
			if (ItemsSource == null) return;
			var host = ChipHost;
			foreach (var chip in host.OfType<SfChip>().ToList()) host.Remove(chip);
			foreach (var item in ItemsSource.Cast<object>().ToList())
			{
				var chip = new SfChip { BindingContext = item, IsSelected = IsSelected(item) };
				if (displayBinding != null) chip.SetBinding(Button.TextProperty, displayBinding);
				else chip.Text = DynamicHelper.GetValue(item, DisplayMemberPath)?.ToString();
				chip.Clicked += OnChipClicked;
				host.Add(chip);
			}
		}

		bool IsSelected(object item) => SelectedItem is IList list && !(SelectedItem is string) ? list.Contains(item) : Equals(SelectedItem, item);

		void UpdateSelection()
		{
			foreach (var chip in Chips) chip.IsSelected = IsSelected(chip.BindingContext);
		}

		void OnChipClicked(object sender, EventArgs e)
		{
			var chip = (SfChip)sender;
			ChipClicked?.Invoke(chip, e);
			if (Type != SfChipsType.Choice && Type != SfChipsType.Filter) return;
			var args = new ChipGroupEventArgs();
			var item = chip.BindingContext;
			if (Type == SfChipsType.Filter || SelectionMode == ChipSelectionMode.Multiple)
			{
				var selected = SelectedItem as IList ?? new List<object>();
				if (selected.Contains(item)) { selected.Remove(item); args.RemovedChipItems.Add(chip); }
				else { selected.Add(item); args.AddedChipItems.Add(chip); }
				SelectedItem = null;
				SelectedItem = selected;
			}
			else
			{
				if (Equals(SelectedItem, item)) return;
				args.RemovedChipItems = Chips.Where(c => c.IsSelected).ToList();
				args.AddedChipItems.Add(chip);
				SelectedItem = item;
			}
			UpdateSelection();
			SelectionChanged?.Invoke(this, args);
		}
	}
}
