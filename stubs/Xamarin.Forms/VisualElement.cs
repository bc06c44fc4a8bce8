// Stand-in for Xamarin.Forms: NavigableElement, VisualElement, View, gestures and view animations (headless).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
	public class NavigableElement : Element
	{
		public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(NavigableElement), null,
			propertyChanged: (b, o, n) => ((NavigableElement)b).ReapplyStyles());

		readonly List<Style> appliedStyles = new List<Style>();
		NavigationProxy navigation;

		public INavigation Navigation => navigation ?? (navigation = new NavigationProxy(this));

		public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }

		internal override void OnResourcesChanged()
		{
			base.OnResourcesChanged();
			ReapplyStyles();
		}

		Style FindImplicitStyle()
		{
			for (var type = GetType(); type != null && type != typeof(Element); type = type.BaseType)
			{
				if (TryGetResource(type.FullName, out var o) && o is Style s && (type == GetType() || s.ApplyToDerivedTypes))
					return s;
			}
			return null;
		}

		void ReapplyStyles()
		{
			var wanted = new List<Style>();
			var explicitStyle = Style;
			if (explicitStyle == null || explicitStyle.CanCascade)
			{
				var implicitStyle = FindImplicitStyle();
				if (implicitStyle != null) wanted.Add(implicitStyle);
			}
			if (explicitStyle != null) wanted.Add(explicitStyle);
			if (wanted.SequenceEqual(appliedStyles)) return;
			for (int i = appliedStyles.Count - 1; i >= 0; i--) appliedStyles[i].UnApply(this);
			appliedStyles.Clear();
			foreach (var s in wanted) { s.Apply(this); appliedStyles.Add(s); }
		}
	}

	public class FocusEventArgs : EventArgs
	{
		public FocusEventArgs(VisualElement visualElement, bool isFocused) { VisualElement = visualElement; IsFocused = isFocused; }
		public bool IsFocused { get; }
		public VisualElement VisualElement { get; }
	}

	public class VisualElement : NavigableElement, IResourcesProvider
	{
		public static readonly BindableProperty InputTransparentProperty = BindableProperty.Create(nameof(InputTransparent), typeof(bool), typeof(VisualElement), false);
		public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
		public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
		public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d, coerceValue: (b, v) => Math.Min(1, Math.Max(0, (double)v)));
		public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);
		public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
		public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
		public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create(nameof(MinimumWidthRequest), typeof(double), typeof(VisualElement), -1d);
		public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create(nameof(MinimumHeightRequest), typeof(double), typeof(VisualElement), -1d);
		public static readonly BindableProperty RotationProperty = BindableProperty.Create(nameof(Rotation), typeof(double), typeof(VisualElement), 0d);
		public static readonly BindableProperty RotationXProperty = BindableProperty.Create(nameof(RotationX), typeof(double), typeof(VisualElement), 0d);
		public static readonly BindableProperty RotationYProperty = BindableProperty.Create(nameof(RotationY), typeof(double), typeof(VisualElement), 0d);
		public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1d);
		public static readonly BindableProperty ScaleXProperty = BindableProperty.Create(nameof(ScaleX), typeof(double), typeof(VisualElement), 1d);
		public static readonly BindableProperty ScaleYProperty = BindableProperty.Create(nameof(ScaleY), typeof(double), typeof(VisualElement), 1d);
		public static readonly BindableProperty TranslationXProperty = BindableProperty.Create(nameof(TranslationX), typeof(double), typeof(VisualElement), 0d);
		public static readonly BindableProperty TranslationYProperty = BindableProperty.Create(nameof(TranslationY), typeof(double), typeof(VisualElement), 0d);
		public static readonly BindableProperty AnchorXProperty = BindableProperty.Create(nameof(AnchorX), typeof(double), typeof(VisualElement), .5d);
		public static readonly BindableProperty AnchorYProperty = BindableProperty.Create(nameof(AnchorY), typeof(double), typeof(VisualElement), .5d);
		public static readonly BindableProperty FlowDirectionProperty = BindableProperty.Create(nameof(FlowDirection), typeof(FlowDirection), typeof(VisualElement), FlowDirection.MatchParent);

		static readonly BindablePropertyKey XPropertyKey = BindableProperty.CreateReadOnly(nameof(X), typeof(double), typeof(VisualElement), 0d);
		public static readonly BindableProperty XProperty = XPropertyKey.BindableProperty;
		static readonly BindablePropertyKey YPropertyKey = BindableProperty.CreateReadOnly(nameof(Y), typeof(double), typeof(VisualElement), 0d);
		public static readonly BindableProperty YProperty = YPropertyKey.BindableProperty;
		static readonly BindablePropertyKey WidthPropertyKey = BindableProperty.CreateReadOnly(nameof(Width), typeof(double), typeof(VisualElement), -1d);
		public static readonly BindableProperty WidthProperty = WidthPropertyKey.BindableProperty;
		static readonly BindablePropertyKey HeightPropertyKey = BindableProperty.CreateReadOnly(nameof(Height), typeof(double), typeof(VisualElement), -1d);
		public static readonly BindableProperty HeightProperty = HeightPropertyKey.BindableProperty;
		static readonly BindablePropertyKey IsFocusedPropertyKey = BindableProperty.CreateReadOnly(nameof(IsFocused), typeof(bool), typeof(VisualElement), false);
		public static readonly BindableProperty IsFocusedProperty = IsFocusedPropertyKey.BindableProperty;

		static VisualElement focused;
		ResourceDictionary resources;
		AttachedCollection<TriggerBase> triggers;
		AttachedCollection<Behavior> behaviors;

		public VisualElement() { }

		public bool InputTransparent { get => (bool)GetValue(InputTransparentProperty); set => SetValue(InputTransparentProperty, value); }
		public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
		public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
		public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
		public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
		public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
		public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
		public double MinimumWidthRequest { get => (double)GetValue(MinimumWidthRequestProperty); set => SetValue(MinimumWidthRequestProperty, value); }
		public double MinimumHeightRequest { get => (double)GetValue(MinimumHeightRequestProperty); set => SetValue(MinimumHeightRequestProperty, value); }
		public double Rotation { get => (double)GetValue(RotationProperty); set => SetValue(RotationProperty, value); }
		public double RotationX { get => (double)GetValue(RotationXProperty); set => SetValue(RotationXProperty, value); }
		public double RotationY { get => (double)GetValue(RotationYProperty); set => SetValue(RotationYProperty, value); }
		public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
		public double ScaleX { get => (double)GetValue(ScaleXProperty); set => SetValue(ScaleXProperty, value); }
		public double ScaleY { get => (double)GetValue(ScaleYProperty); set => SetValue(ScaleYProperty, value); }
		public double TranslationX { get => (double)GetValue(TranslationXProperty); set => SetValue(TranslationXProperty, value); }
		public double TranslationY { get => (double)GetValue(TranslationYProperty); set => SetValue(TranslationYProperty, value); }
		public double AnchorX { get => (double)GetValue(AnchorXProperty); set => SetValue(AnchorXProperty, value); }
		public double AnchorY { get => (double)GetValue(AnchorYProperty); set => SetValue(AnchorYProperty, value); }
		public FlowDirection FlowDirection { get => (FlowDirection)GetValue(FlowDirectionProperty); set => SetValue(FlowDirectionProperty, value); }
		public double X => (double)GetValue(XProperty);
		public double Y => (double)GetValue(YProperty);
		public double Width => (double)GetValue(WidthProperty);
		public double Height => (double)GetValue(HeightProperty);
		public bool IsFocused => (bool)GetValue(IsFocusedProperty);
		public Rectangle Bounds => new Rectangle(X, Y, Width, Height);

		public IList<TriggerBase> Triggers => triggers ?? (triggers = new AttachedCollection<TriggerBase>(this));
		public IList<Behavior> Behaviors => behaviors ?? (behaviors = new AttachedCollection<Behavior>(this));

		public bool IsResourcesCreated => resources != null;

		public ResourceDictionary Resources
		{
			get
			{
				if (resources == null) Resources = new ResourceDictionary();
				return resources;
			}
			set
			{
				if (resources == value) return;
				OnPropertyChanging();
				if (resources != null) resources.ValuesChanged -= OnResourceValuesChanged;
				resources = value;
				if (resources != null) resources.ValuesChanged += OnResourceValuesChanged;
				OnPropertyChanged();
				ResourcesChanged();
			}
		}

		void OnResourceValuesChanged(object sender, EventArgs e) => ResourcesChanged();

		public event EventHandler<FocusEventArgs> Focused;
		public event EventHandler<FocusEventArgs> Unfocused;
		public event EventHandler SizeChanged;

		/// <summary>
		/// In Xamarin.Forms, Focus asks the platform renderer to move focus and reports whether it
		/// did, so without a renderer it returns false; this stub sets IsFocused itself, succeeds
		/// whenever the element is enabled and visible, and keeps one focused element shared by all
		/// instances, unfocusing the previous one first. Unfocus likewise clears the flag here
		/// instead of asking the platform.
		/// </summary>
		public bool Focus()
		{
			if (IsFocused) return true;
			if (!IsEnabled || !IsVisible) return false;
			var previous = focused;
			if (previous != null && previous != this) previous.Unfocus();
			focused = this;
			SetValue(IsFocusedPropertyKey, true);
			Focused?.Invoke(this, new FocusEventArgs(this, true));
			return true;
		}

		public void Unfocus()
		{
			if (!IsFocused) return;
			if (focused == this) focused = null;
			SetValue(IsFocusedPropertyKey, false);
			Unfocused?.Invoke(this, new FocusEventArgs(this, false));
		}

		public void Layout(Rectangle bounds)
		{
			bool sizeChanged = Width != bounds.Width || Height != bounds.Height;
			SetValue(XPropertyKey, bounds.X);
			SetValue(YPropertyKey, bounds.Y);
			SetValue(WidthPropertyKey, bounds.Width);
			SetValue(HeightPropertyKey, bounds.Height);
			if (sizeChanged)
			{
				OnSizeAllocated(bounds.Width, bounds.Height);
				SizeChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		protected virtual void OnSizeAllocated(double width, double height) { }

		public sealed class VisibilityConverter : TypeConverter
		{
			public override object ConvertFromInvariantString(string value)
			{
				value = value?.Trim();
				if (string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(value, "visible", StringComparison.OrdinalIgnoreCase)) return true;
				if (string.Equals(value, "false", StringComparison.OrdinalIgnoreCase) || string.Equals(value, "hidden", StringComparison.OrdinalIgnoreCase)
					|| string.Equals(value, "collapse", StringComparison.OrdinalIgnoreCase)) return false;
				throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(bool)}.");
			}
		}
	}

	public class View : VisualElement
	{
		public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
		public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
		public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));

		readonly ObservableCollection<IGestureRecognizer> gestureRecognizers = new ObservableCollection<IGestureRecognizer>();

		protected internal View()
		{
			gestureRecognizers.CollectionChanged += (s, e) =>
			{
				if (e.OldItems != null)
					foreach (var g in e.OldItems.OfType<Element>()) if (g.Parent == this) g.Parent = null;
				if (e.NewItems != null)
					foreach (var g in e.NewItems.OfType<Element>()) g.Parent = this;
			};
		}

		public IList<IGestureRecognizer> GestureRecognizers => gestureRecognizers;
		public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
		public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
		public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }

		protected override void OnBindingContextChanged()
		{
			foreach (var g in gestureRecognizers.OfType<BindableObject>())
				SetInheritedBindingContext(g, BindingContext);
			base.OnBindingContextChanged();
		}
	}

	public interface IGestureRecognizer : System.ComponentModel.INotifyPropertyChanged { }

	public class GestureRecognizer : Element, IGestureRecognizer
	{
		internal GestureRecognizer() { }
	}

	public class TappedEventArgs : EventArgs
	{
		public TappedEventArgs(object parameter) { Parameter = parameter; }
		public object Parameter { get; }
	}

	public sealed class TapGestureRecognizer : GestureRecognizer
	{
		public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TapGestureRecognizer), null);
		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer), null);
		public static readonly BindableProperty NumberOfTapsRequiredProperty = BindableProperty.Create(nameof(NumberOfTapsRequired), typeof(int), typeof(TapGestureRecognizer), 1);

		public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
		public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
		public int NumberOfTapsRequired { get => (int)GetValue(NumberOfTapsRequiredProperty); set => SetValue(NumberOfTapsRequiredProperty, value); }

		public event EventHandler Tapped;

		public void SendTapped(View sender)
		{
			var cmd = Command;
			if (cmd != null && cmd.CanExecute(CommandParameter)) cmd.Execute(CommandParameter);
			Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
		}
	}

	/// <summary>
	/// Every animation method here sets the final value at once and returns a finished task holding
	/// false, ignoring length and easing. In Xamarin.Forms these change the value step by step over
	/// length milliseconds with the given easing, and the task ends with true if the animation was
	/// cancelled and false if it ran to its end.
	/// </summary>
	public static class ViewExtensions
	{
		public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null)
		{
			view.TranslationX = x; view.TranslationY = y;
			return Task.FromResult(false);
		}

		public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
		{
			view.Scale = scale;
			return Task.FromResult(false);
		}

		public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
		{
			view.Opacity = opacity;
			return Task.FromResult(false);
		}

		public static Task<bool> RotateTo(this VisualElement view, double rotation, uint length = 250, Easing easing = null)
		{
			view.Rotation = rotation;
			return Task.FromResult(false);
		}

		/// <summary>
		/// Unlike Xamarin.Forms, which moves the bounds gradually, this calls Layout directly, so
		/// X, Y, Width and Height jump to the target at once, and SizeChanged fires right away when
		/// the size differs.
		/// </summary>
		public static Task<bool> LayoutTo(this VisualElement view, Rectangle bounds, uint length = 250, Easing easing = null)
		{
			view.Layout(bounds);
			return Task.FromResult(false);
		}

		/// <summary>
		/// Empty in this stub, since nothing here runs over time; in Xamarin.Forms this stops the
		/// view's running animations, and their tasks end with true.
		/// </summary>
		public static void CancelAnimations(this VisualElement view) { }
	}
}
