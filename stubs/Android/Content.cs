// Stand-in for Android: Context, Activity, Resources, Bundle, Build, DisplayMetrics/TypedValue and WebView (headless).
using System;
using System.Collections.Generic;

namespace Android.Content
{
	public class Context
	{
		public Res.Resources Resources { get; } = new Res.Resources();
	}
}

namespace Android.Content.Res
{
	public class Resources
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>
		{
			["android:id/search_plate"] = 0x01020401,
			["android:id/search_mag_icon"] = 0x01020402,
		};

		public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();

		public int GetIdentifier(string name, string defType, string defPackage)
		{
			var key = name.Contains(":") ? name : defPackage + ":" + (name.Contains("/") ? name : defType + "/" + name);
			// Only the two ids in the table resolve and any other name gives 0, while Android
			// gives 0 only when no such resource exists.
			return ids.TryGetValue(key, out var id) ? id : 0;
		}
	}
}

namespace Android.App
{
	public class Activity : Content.Context
	{
	}
}

namespace Android.OS
{
	public class Bundle
	{
	}

	public enum BuildVersionCodes
	{
		Lollipop = 21,
		Q = 29,
	}

	public static class Build
	{
		public static class VERSION
		{
			/// <summary>
			/// Settable and Q by default here; Android's value is read-only and reports the device.
			/// </summary>
			public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Q;
		}
	}
}

namespace Android.Util
{
	public class DisplayMetrics
	{
		public float Density { get; set; } = 1f;
	}

	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1,
	}

	public static class TypedValue
	{
		public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
		{
			switch (unit)
			{
				case ComplexUnitType.Px: return value;
				case ComplexUnitType.Dip: return value * metrics.Density;
				default: throw new ArgumentOutOfRangeException(nameof(unit));
			}
		}
	}
}

namespace Android.Webkit
{
	public static class WebView
	{
		public static bool SlowWholeDocumentDrawEnabled { get; private set; }

		public static void EnableSlowWholeDocumentDraw() => SlowWholeDocumentDrawEnabled = true;
	}
}
