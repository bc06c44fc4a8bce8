// Stand-in for Syncfusion input controls: SfComboBox, SfNumericTextBox, SfRating, SfPicker, SfTextInputLayout, SfImageEditor (headless).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Syncfusion.DataSource.Extensions;

namespace Syncfusion.XForms.ComboBox
{
	public class SelectionChangedEventArgs : EventArgs
	{
		public object Value { get; set; }
	}

	/// <summary>
	/// Nothing is drawn and no taps arrive in this stub. Setting SelectedItem updates SelectedIndex
	/// and Text and raises SelectionChanged. A SelectedIndex inside DataSource selects its item,
	/// and SelectByText selects the first item whose display text matches, ignoring case.
	/// </summary>
	public class SfComboBox : View
	{
		public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox), null,
			propertyChanged: (b, o, n) => ((SfComboBox)b).OnDataSourceChanged());
		public static readonly BindableProperty DisplayMemberPathProperty = BindableProperty.Create(nameof(DisplayMemberPath), typeof(string), typeof(SfComboBox), null);
		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((SfComboBox)b).OnSelectedItemChanged(n));
		public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfComboBox), -1, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => ((SfComboBox)b).OnSelectedIndexChanged((int)n));
		public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SfComboBox), string.Empty, BindingMode.TwoWay);
		public static readonly BindableProperty WatermarkProperty = BindableProperty.Create(nameof(Watermark), typeof(string), typeof(SfComboBox), string.Empty);
		public static readonly BindableProperty IsEditableModeProperty = BindableProperty.Create(nameof(IsEditableMode), typeof(bool), typeof(SfComboBox), false);
		public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfComboBox), Color.Default);
		public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(SfComboBox), 0d);

		public IEnumerable DataSource { get => (IEnumerable)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
		public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
		public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
		public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
		public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
		public string Watermark { get => (string)GetValue(WatermarkProperty); set => SetValue(WatermarkProperty, value); }
		public bool IsEditableMode { get => (bool)GetValue(IsEditableModeProperty); set => SetValue(IsEditableModeProperty, value); }
		public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
		public double CornerRadius { get => (double)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }

		public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

		public string GetDisplayText(object item) => item == null ? null : DynamicHelper.GetValue(item, DisplayMemberPath)?.ToString();

		public bool SelectByText(string text)
		{
			var item = DataSource?.Cast<object>().FirstOrDefault(i => string.Equals(GetDisplayText(i), text, StringComparison.OrdinalIgnoreCase));
			if (item == null) return false;
			SelectedItem = item;
			return true;
		}

		int IndexOf(object item)
		{
			int i = 0;
			if (DataSource != null)
				foreach (var x in DataSource) { if (Equals(x, item)) return i; i++; }
			return -1;
		}

		void OnDataSourceChanged()
		{
			if (SelectedItem != null && IndexOf(SelectedItem) < 0) SelectedItem = null;
			else if (SelectedItem == null && SelectedIndex >= 0) OnSelectedIndexChanged(SelectedIndex);
		}

		void OnSelectedItemChanged(object item)
		{
			SelectedIndex = IndexOf(item);
			Text = GetDisplayText(item) ?? string.Empty;
			SelectionChanged?.Invoke(this, new SelectionChangedEventArgs { Value = item });
		}

		void OnSelectedIndexChanged(int index)
		{
			var item = index >= 0 ? DataSource?.Cast<object>().ElementAtOrDefault(index) : null;
			if (!Equals(item, SelectedItem) && (item != null || index < 0)) SelectedItem = item;
		}
	}
}

namespace Syncfusion.SfNumericTextBox.XForms
{
	public enum Parsers { Double, Decimal }

	public class ValueEventArgs : EventArgs
	{
		public object Value { get; set; }
	}

	/// <summary>
	/// There is no editor in this stub, so typed text enters only through SendText. Coerce parses
	/// it as a decimal or double by ParserMode, trying Culture (else the current culture) and then
	/// the invariant culture, and clamps it to Minimum..Maximum. Blank text gives null when
	/// AllowNull is set, else zero, and text neither culture parses keeps the previous Value.
	/// </summary>
	public class SfNumericTextBox : View
	{
		public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(object), typeof(SfNumericTextBox), 0d, BindingMode.TwoWay,
			coerceValue: (b, v) => ((SfNumericTextBox)b).Coerce(v),
			propertyChanged: (b, o, n) => ((SfNumericTextBox)b).ValueChanged?.Invoke(b, new ValueEventArgs { Value = n }));
		public static readonly BindableProperty AllowNullProperty = BindableProperty.Create(nameof(AllowNull), typeof(bool), typeof(SfNumericTextBox), false);
		public static readonly BindableProperty FormatStringProperty = BindableProperty.Create(nameof(FormatString), typeof(string), typeof(SfNumericTextBox), "n");
		public static readonly BindableProperty MaximumNumberDecimalDigitsProperty = BindableProperty.Create(nameof(MaximumNumberDecimalDigits), typeof(int), typeof(SfNumericTextBox), 2);
		public static readonly BindableProperty ParserModeProperty = BindableProperty.Create(nameof(ParserMode), typeof(Parsers), typeof(SfNumericTextBox), Parsers.Double);
		public static readonly BindableProperty TextAlignmentProperty = BindableProperty.Create(nameof(TextAlignment), typeof(TextAlignment), typeof(SfNumericTextBox), TextAlignment.Start);
		public static readonly BindableProperty SelectAllOnFocusProperty = BindableProperty.Create(nameof(SelectAllOnFocus), typeof(bool), typeof(SfNumericTextBox), false);
		public static readonly BindableProperty CultureProperty = BindableProperty.Create(nameof(Culture), typeof(CultureInfo), typeof(SfNumericTextBox), null);
		public static readonly BindableProperty WatermarkProperty = BindableProperty.Create(nameof(Watermark), typeof(string), typeof(SfNumericTextBox), string.Empty);
		public static readonly BindableProperty MaximumProperty = BindableProperty.Create(nameof(Maximum), typeof(double), typeof(SfNumericTextBox), double.MaxValue);
		public static readonly BindableProperty MinimumProperty = BindableProperty.Create(nameof(Minimum), typeof(double), typeof(SfNumericTextBox), double.MinValue);
		public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(SfNumericTextBox), 0d);

		public object Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
		public bool AllowNull { get => (bool)GetValue(AllowNullProperty); set => SetValue(AllowNullProperty, value); }
		public string FormatString { get => (string)GetValue(FormatStringProperty); set => SetValue(FormatStringProperty, value); }
		public int MaximumNumberDecimalDigits { get => (int)GetValue(MaximumNumberDecimalDigitsProperty); set => SetValue(MaximumNumberDecimalDigitsProperty, value); }
		public Parsers ParserMode { get => (Parsers)GetValue(ParserModeProperty); set => SetValue(ParserModeProperty, value); }
		public TextAlignment TextAlignment { get => (TextAlignment)GetValue(TextAlignmentProperty); set => SetValue(TextAlignmentProperty, value); }
		public bool SelectAllOnFocus { get => (bool)GetValue(SelectAllOnFocusProperty); set => SetValue(SelectAllOnFocusProperty, value); }
		public CultureInfo Culture { get => (CultureInfo)GetValue(CultureProperty); set => SetValue(CultureProperty, value); }
		public string Watermark { get => (string)GetValue(WatermarkProperty); set => SetValue(WatermarkProperty, value); }
		public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
		public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
		public double CornerRadius { get => (double)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }

		public string Text => Value is IFormattable f ? f.ToString(FormatString, Culture ?? CultureInfo.CurrentCulture) : Value?.ToString() ?? string.Empty;

		public event EventHandler<ValueEventArgs> ValueChanged;

		public void SendText(string text) => Value = string.IsNullOrWhiteSpace(text) ? null : text;

		object Coerce(object value)
		{
			if (value == null || value is string s && string.IsNullOrWhiteSpace(s)) return AllowNull ? null : (object)(ParserMode == Parsers.Decimal ? 0m : 0d);
			var culture = Culture ?? CultureInfo.CurrentCulture;
			if (value is string text)
			{
				if (!decimal.TryParse(text, NumberStyles.Any, culture, out var parsed) && !decimal.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out parsed))
					return Value;
				value = ParserMode == Parsers.Decimal ? (object)parsed : (double)parsed;
			}
			if (!(value is IConvertible) || value is bool || value is char) return value;
			double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			if (d > Maximum) value = ParserMode == Parsers.Decimal ? (object)(decimal)Maximum : Maximum;
			else if (d < Minimum) value = ParserMode == Parsers.Decimal ? (object)(decimal)Minimum : Minimum;
			return value;
		}
	}
}

namespace Syncfusion.SfRating.XForms
{
	public enum Precision { Standard, Half, Exact }
	public enum TooltipPlacement { None, TopLeft, BottomRight }

	public class ValueEventArgs : EventArgs
	{
		public SfRating Rating { get; set; }
		public double Value { get; set; }
	}

	public class SfRatingSettings : BindableObject
	{
		public static readonly BindableProperty RatedFillProperty = BindableProperty.Create(nameof(RatedFill), typeof(Color), typeof(SfRatingSettings), Color.Default);
		public static readonly BindableProperty RatedStrokeProperty = BindableProperty.Create(nameof(RatedStroke), typeof(Color), typeof(SfRatingSettings), Color.Default);
		public static readonly BindableProperty RatedStrokeWidthProperty = BindableProperty.Create(nameof(RatedStrokeWidth), typeof(double), typeof(SfRatingSettings), 1d);
		public static readonly BindableProperty UnRatedStrokeProperty = BindableProperty.Create(nameof(UnRatedStroke), typeof(Color), typeof(SfRatingSettings), Color.Default);
		public static readonly BindableProperty UnRatedStrokeWidthProperty = BindableProperty.Create(nameof(UnRatedStrokeWidth), typeof(double), typeof(SfRatingSettings), 1d);

		public Color RatedFill { get => (Color)GetValue(RatedFillProperty); set => SetValue(RatedFillProperty, value); }
		public Color RatedStroke { get => (Color)GetValue(RatedStrokeProperty); set => SetValue(RatedStrokeProperty, value); }
		public double RatedStrokeWidth { get => (double)GetValue(RatedStrokeWidthProperty); set => SetValue(RatedStrokeWidthProperty, value); }
		public Color UnRatedStroke { get => (Color)GetValue(UnRatedStrokeProperty); set => SetValue(UnRatedStrokeProperty, value); }
		public double UnRatedStrokeWidth { get => (double)GetValue(UnRatedStrokeWidthProperty); set => SetValue(UnRatedStrokeWidthProperty, value); }
	}

	/// <summary>
	/// No stars are drawn and no touches arrive in this stub, so SendRate stands for a tap. It is
	/// ignored when ReadOnly is set or the control is disabled, and it rounds up by Precision
	/// before Value is clamped to 0..ItemCount: 2.3 gives 3 with Standard, 2.5 with Half and 2.3
	/// with Exact.
	/// </summary>
	public class SfRating : View
	{
		public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(SfRating), 0d, BindingMode.TwoWay,
			coerceValue: (b, v) => Math.Max(0, Math.Min((double)v, ((SfRating)b).ItemCount)),
			propertyChanged: (b, o, n) => ((SfRating)b).ValueChanged?.Invoke(b, new ValueEventArgs { Rating = (SfRating)b, Value = (double)n }));
		public static readonly BindableProperty ItemCountProperty = BindableProperty.Create(nameof(ItemCount), typeof(int), typeof(SfRating), 5);
		public static readonly BindableProperty ItemSizeProperty = BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfRating), 50d);
		public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(SfRating), 5d);
		public static readonly BindableProperty PrecisionProperty = BindableProperty.Create(nameof(Precision), typeof(Precision), typeof(SfRating), Precision.Standard);
		public static readonly BindableProperty ReadOnlyProperty = BindableProperty.Create(nameof(ReadOnly), typeof(bool), typeof(SfRating), false);
		public static readonly BindableProperty TooltipPlacementProperty = BindableProperty.Create(nameof(TooltipPlacement), typeof(TooltipPlacement), typeof(SfRating), TooltipPlacement.None);
		public static readonly BindableProperty RatingSettingsProperty = BindableProperty.Create(nameof(RatingSettings), typeof(SfRatingSettings), typeof(SfRating), null);

		public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
		public int ItemCount { get => (int)GetValue(ItemCountProperty); set => SetValue(ItemCountProperty, value); }
		public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
		public double ItemSpacing { get => (double)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
		public Precision Precision { get => (Precision)GetValue(PrecisionProperty); set => SetValue(PrecisionProperty, value); }
		public bool ReadOnly { get => (bool)GetValue(ReadOnlyProperty); set => SetValue(ReadOnlyProperty, value); }
		public TooltipPlacement TooltipPlacement { get => (TooltipPlacement)GetValue(TooltipPlacementProperty); set => SetValue(TooltipPlacementProperty, value); }
		public SfRatingSettings RatingSettings { get => (SfRatingSettings)GetValue(RatingSettingsProperty); set => SetValue(RatingSettingsProperty, value); }

		public event EventHandler<ValueEventArgs> ValueChanged;

		public void SendRate(double value)
		{
			if (ReadOnly || !IsEnabled) return;
			Value = Precision == Precision.Standard ? Math.Ceiling(value) : Precision == Precision.Half ? Math.Ceiling(value * 2) / 2 : value;
		}
	}
}

namespace Syncfusion.SfPicker.XForms
{
	public class PickerViewEventArgs : EventArgs
	{
		public object Item { get; set; }
		public View View { get; set; }
	}
}

namespace Syncfusion.XForms.TextInputLayout
{
	public enum ContainerType { Filled, Outlined, None }

	/// <summary>
	/// Only InputView is kept, as Content. The hint, error text, container and password toggle are
	/// stored but never drawn in this stub.
	/// </summary>
	[ContentProperty(nameof(InputView))]
	public class SfTextInputLayout : ContentView
	{
		public static readonly BindableProperty HintProperty = BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout), string.Empty);
		public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(SfTextInputLayout), string.Empty);
		public static readonly BindableProperty HasErrorProperty = BindableProperty.Create(nameof(HasError), typeof(bool), typeof(SfTextInputLayout), false);
		public static readonly BindableProperty ContainerTypeProperty = BindableProperty.Create(nameof(ContainerType), typeof(ContainerType), typeof(SfTextInputLayout), ContainerType.Filled);
		public static readonly BindableProperty EnablePasswordVisibilityToggleProperty = BindableProperty.Create(nameof(EnablePasswordVisibilityToggle), typeof(bool), typeof(SfTextInputLayout), false);
		public static readonly BindableProperty InputViewPaddingProperty = BindableProperty.Create(nameof(InputViewPadding), typeof(Thickness), typeof(SfTextInputLayout), default(Thickness));
		public static readonly BindableProperty ReserveSpaceForAssistiveLabelsProperty = BindableProperty.Create(nameof(ReserveSpaceForAssistiveLabels), typeof(bool), typeof(SfTextInputLayout), true);

		public View InputView { get => Content; set => Content = value; }
		public string Hint { get => (string)GetValue(HintProperty); set => SetValue(HintProperty, value); }
		public string ErrorText { get => (string)GetValue(ErrorTextProperty); set => SetValue(ErrorTextProperty, value); }
		public bool HasError { get => (bool)GetValue(HasErrorProperty); set => SetValue(HasErrorProperty, value); }
		public ContainerType ContainerType { get => (ContainerType)GetValue(ContainerTypeProperty); set => SetValue(ContainerTypeProperty, value); }
		public bool EnablePasswordVisibilityToggle { get => (bool)GetValue(EnablePasswordVisibilityToggleProperty); set => SetValue(EnablePasswordVisibilityToggleProperty, value); }
		public Thickness InputViewPadding { get => (Thickness)GetValue(InputViewPaddingProperty); set => SetValue(InputViewPaddingProperty, value); }
		public bool ReserveSpaceForAssistiveLabels { get => (bool)GetValue(ReserveSpaceForAssistiveLabelsProperty); set => SetValue(ReserveSpaceForAssistiveLabelsProperty, value); }
	}
}

namespace Syncfusion.SfImageEditor.XForms
{
	/// <summary>
	/// Nothing is shown or edited in this stub. Source is stored, and AutoAdjustImage and
	/// CropAspectRatio are plain properties that no code here reads.
	/// </summary>
	public class SfImageEditor : View
	{
		public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(SfImageEditor), null);

		public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
		public bool AutoAdjustImage { get; set; }
		public double CropAspectRatio { get; set; }
	}
}

namespace Syncfusion.XForms.ImageEditor
{
	public class SfImageEditor : Syncfusion.SfImageEditor.XForms.SfImageEditor { }
}
