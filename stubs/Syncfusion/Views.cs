// Stand-in for Syncfusion views: SfPullToRefresh, SfBadgeView, SfBorder, SfAvatarView, licensing (headless).
using System;
using Xamarin.Forms;

namespace Syncfusion.SfPullToRefresh.XForms
{
	public enum TransitionType { SlideOnTop, Push }

	public class RefreshingEventArgs : EventArgs
	{
		public bool Refreshed { get; set; }
	}

	[ContentProperty(nameof(PullableContent))]
	public class SfPullToRefresh : ContentView
	{
		public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(SfPullToRefresh), false, BindingMode.TwoWay,
			propertyChanged: (b, o, n) => { if ((bool)o && !(bool)n) ((SfPullToRefresh)b).Refreshed?.Invoke(b, EventArgs.Empty); });
		/// <summary>
		/// Threshold, size, transition and progress colour values are only stored here; the real
		/// control uses them to draw and animate its pull indicator.
		/// </summary>
		public static readonly BindableProperty PullingThresholdProperty = BindableProperty.Create(nameof(PullingThreshold), typeof(double), typeof(SfPullToRefresh), 200d);
		public static readonly BindableProperty RefreshContentHeightProperty = BindableProperty.Create(nameof(RefreshContentHeight), typeof(double), typeof(SfPullToRefresh), 48d);
		public static readonly BindableProperty RefreshContentWidthProperty = BindableProperty.Create(nameof(RefreshContentWidth), typeof(double), typeof(SfPullToRefresh), 48d);
		public static readonly BindableProperty TransitionModeProperty = BindableProperty.Create(nameof(TransitionMode), typeof(TransitionType), typeof(SfPullToRefresh), TransitionType.SlideOnTop);
		public static readonly BindableProperty ProgressBackgroundColorProperty = BindableProperty.Create(nameof(ProgressBackgroundColor), typeof(Color), typeof(SfPullToRefresh), Color.Default);
		public static readonly BindableProperty ProgressStrokeColorProperty = BindableProperty.Create(nameof(ProgressStrokeColor), typeof(Color), typeof(SfPullToRefresh), Color.Default);
		public static readonly BindableProperty ProgressStrokeWidthProperty = BindableProperty.Create(nameof(ProgressStrokeWidth), typeof(double), typeof(SfPullToRefresh), 3d);

		public View PullableContent { get => Content; set => Content = value; }
		public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
		public double PullingThreshold { get => (double)GetValue(PullingThresholdProperty); set => SetValue(PullingThresholdProperty, value); }
		public double RefreshContentHeight { get => (double)GetValue(RefreshContentHeightProperty); set => SetValue(RefreshContentHeightProperty, value); }
		public double RefreshContentWidth { get => (double)GetValue(RefreshContentWidthProperty); set => SetValue(RefreshContentWidthProperty, value); }
		public TransitionType TransitionMode { get => (TransitionType)GetValue(TransitionModeProperty); set => SetValue(TransitionModeProperty, value); }
		public Color ProgressBackgroundColor { get => (Color)GetValue(ProgressBackgroundColorProperty); set => SetValue(ProgressBackgroundColorProperty, value); }
		public Color ProgressStrokeColor { get => (Color)GetValue(ProgressStrokeColorProperty); set => SetValue(ProgressStrokeColorProperty, value); }
		public double ProgressStrokeWidth { get => (double)GetValue(ProgressStrokeWidthProperty); set => SetValue(ProgressStrokeWidthProperty, value); }

		public event EventHandler<RefreshingEventArgs> Refreshing;
		public event EventHandler Refreshed;

		/// <summary>
		/// No pull gesture exists in this stub, so this call is the only way to start a refresh,
		/// while the real control also starts one when the user pulls far enough.
		/// </summary>
		public void StartRefreshing()
		{
			if (IsRefreshing || !IsEnabled) return;
			IsRefreshing = true;
			var args = new RefreshingEventArgs();
			Refreshing?.Invoke(this, args);
			if (args.Refreshed) IsRefreshing = false;
		}
	}
}

namespace Syncfusion.XForms.Border
{
	/// <summary>
	/// Border colour, width and corner radius are only stored; unlike the real SfBorder, nothing is
	/// drawn around the content.
	/// </summary>
	public class SfBorder : ContentView
	{
		public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfBorder), Color.Default);
		public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(SfBorder), 1d);
		public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(Thickness), typeof(SfBorder), default(Thickness));

		public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
		public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
		public Thickness CornerRadius { get => (Thickness)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
	}
}

namespace Syncfusion.XForms.AvatarView
{
	public enum ContentType { Default, Initials, Image, AvatarCharacter, Custom, Group }

	public enum AvatarCharacter
	{
		Boy, Avatar1, Avatar2, Avatar3, Avatar4, Avatar5, Avatar6, Avatar7, Avatar8, Avatar9, Avatar10, Avatar11, Avatar12, Avatar13,
		Avatar14, Avatar15, Avatar16, Avatar17, Avatar18, Avatar19, Avatar20, Avatar21, Avatar22, Avatar23, Avatar24, Avatar25
	}

	/// <summary>
	/// Content type, character and image are only stored; the real avatar view renders them, while
	/// this stub shows nothing.
	/// </summary>
	public class SfAvatarView : Syncfusion.XForms.Border.SfBorder
	{
		public static readonly BindableProperty ContentTypeProperty = BindableProperty.Create(nameof(ContentType), typeof(ContentType), typeof(SfAvatarView), ContentType.Default);
		public static readonly BindableProperty AvatarCharacterProperty = BindableProperty.Create(nameof(AvatarCharacter), typeof(AvatarCharacter), typeof(SfAvatarView), AvatarCharacter.Avatar1);
		public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(SfAvatarView), null);

		public ContentType ContentType { get => (ContentType)GetValue(ContentTypeProperty); set => SetValue(ContentTypeProperty, value); }
		public AvatarCharacter AvatarCharacter { get => (AvatarCharacter)GetValue(AvatarCharacterProperty); set => SetValue(AvatarCharacterProperty, value); }
		public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
	}
}

namespace Syncfusion.XForms.BadgeView
{
	public enum BadgeIcon { None, Add, Available, Away, Busy, Delete, Dot, New, Prohibit1, Prohibit2 }
	public enum BadgePosition { TopRight, TopLeft, BottomLeft, BottomRight }
	public enum BadgeType { Dark, Error, Info, Light, None, Primary, Secondary, Success, Warning }
	public enum BadgeAlignment { Start, Center, End }
	public enum BadgeAnimation { None, Scale }

	public class BadgeSetting : BindableObject
	{
		public static readonly BindableProperty BadgeIconProperty = BindableProperty.Create(nameof(BadgeIcon), typeof(BadgeIcon), typeof(BadgeSetting), BadgeIcon.None);
		public static readonly BindableProperty BadgePositionProperty = BindableProperty.Create(nameof(BadgePosition), typeof(BadgePosition), typeof(BadgeSetting), BadgePosition.TopRight);
		public static readonly BindableProperty BadgeTypeProperty = BindableProperty.Create(nameof(BadgeType), typeof(BadgeType), typeof(BadgeSetting), BadgeType.Primary);
		public static readonly BindableProperty BadgeAlignmentProperty = BindableProperty.Create(nameof(BadgeAlignment), typeof(BadgeAlignment), typeof(BadgeSetting), BadgeAlignment.Center);
		public static readonly BindableProperty BadgeAnimationProperty = BindableProperty.Create(nameof(BadgeAnimation), typeof(BadgeAnimation), typeof(BadgeSetting), BadgeAnimation.Scale);
		public static readonly BindableProperty OffsetProperty = BindableProperty.Create(nameof(Offset), typeof(Point), typeof(BadgeSetting), default(Point));
		public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(BadgeSetting), Color.Default);

		public BadgeIcon BadgeIcon { get => (BadgeIcon)GetValue(BadgeIconProperty); set => SetValue(BadgeIconProperty, value); }
		public BadgePosition BadgePosition { get => (BadgePosition)GetValue(BadgePositionProperty); set => SetValue(BadgePositionProperty, value); }
		public BadgeType BadgeType { get => (BadgeType)GetValue(BadgeTypeProperty); set => SetValue(BadgeTypeProperty, value); }
		public BadgeAlignment BadgeAlignment { get => (BadgeAlignment)GetValue(BadgeAlignmentProperty); set => SetValue(BadgeAlignmentProperty, value); }
		public BadgeAnimation BadgeAnimation { get => (BadgeAnimation)GetValue(BadgeAnimationProperty); set => SetValue(BadgeAnimationProperty, value); }
		public Point Offset { get => (Point)GetValue(OffsetProperty); set => SetValue(OffsetProperty, value); }
		public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
	}

	/// <summary>
	/// Badge text and settings are only stored; unlike the real control, no badge is drawn over the
	/// content.
	/// </summary>
	public class SfBadgeView : ContentView
	{
		public static readonly BindableProperty BadgeTextProperty = BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(SfBadgeView), string.Empty);
		public static readonly BindableProperty BadgeSettingsProperty = BindableProperty.Create(nameof(BadgeSettings), typeof(BadgeSetting), typeof(SfBadgeView), null,
			propertyChanged: (b, o, n) => { if (n is BadgeSetting s) SetInheritedBindingContext(s, b.BindingContext); },
			defaultValueCreator: b => new BadgeSetting());

		public string BadgeText { get => (string)GetValue(BadgeTextProperty); set => SetValue(BadgeTextProperty, value); }
		public BadgeSetting BadgeSettings { get => (BadgeSetting)GetValue(BadgeSettingsProperty); set => SetValue(BadgeSettingsProperty, value); }

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			if (BadgeSettings != null) SetInheritedBindingContext(BadgeSettings, BindingContext);
		}
	}
}

namespace Syncfusion.Licensing
{
	public static class SyncfusionLicenseProvider
	{
		/// <summary>
		/// The key is ignored here, whereas the real provider registers it for the library's
		/// license check.
		/// </summary>
		public static void RegisterLicense(string licenseKey) { }
	}
}

namespace Syncfusion.ListView.XForms.Control.Helpers
{
	public class VisualContainer : View { }
}
