// Stand-in for Xamarin.Forms: TypeConverter and the value converters used by XAML and compiled XAML (headless).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
	public abstract class TypeConverter
	{
		/// <summary>
		/// A null source type gives false here, while Xamarin.Forms throws an
		/// ArgumentNullException.
		/// </summary>
		public virtual bool CanConvertFrom(Type sourceType) => sourceType == typeof(string);

		[Obsolete("ConvertFrom is obsolete as of version 2.2.0. Please use ConvertFromInvariantString (string) instead.")]
		public virtual object ConvertFrom(object o) => null;

		/// <summary>
		/// This overload returns null directly, while Xamarin.Forms forwards to
		/// ConvertFrom(object). So a subclass that overrides only the one-argument overload is
		/// never reached through ConvertFromInvariantString in this stub.
		/// </summary>
		[Obsolete("ConvertFrom is obsolete as of version 2.2.0. Please use ConvertFromInvariantString (string) instead.")]
		public virtual object ConvertFrom(CultureInfo culture, object o) => null;

		public virtual object ConvertFromInvariantString(string value) => ConvertFrom(CultureInfo.InvariantCulture, value);

		public virtual string ConvertToInvariantString(object value) => throw new NotSupportedException();
	}

	public interface IExtendedTypeConverter
	{
		object ConvertFromInvariantString(string value, IServiceProvider serviceProvider);
	}

	public static class TypeConverterLookup
	{
		static readonly ConcurrentDictionary<Type, TypeConverter> cache = new ConcurrentDictionary<Type, TypeConverter>();

		public static TypeConverter For(Type type) => cache.GetOrAdd(type, t =>
		{
			var attr = t.GetCustomAttribute<TypeConverterAttribute>();
			return attr == null ? null : Create(attr.ConverterTypeName);
		});

		public static TypeConverter For(MemberInfo member)
		{
			var attr = member?.GetCustomAttribute<TypeConverterAttribute>();
			return attr == null ? null : Create(attr.ConverterTypeName);
		}

		static TypeConverter Create(string typeName)
		{
			var type = Type.GetType(typeName);
			if (type == null)
				foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
					if ((type = a.GetType(typeName.Split(',')[0].Trim())) != null) break;
			return type == null ? null : Activator.CreateInstance(type) as TypeConverter;
		}
	}

	static class ConverterHelpers
	{
		public static double ParseDouble(string s) => double.Parse(s.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture);

		public static string[] Parts(string value)
		{
			value = value.Trim();
			if (value.Contains(",")) return value.Split(',').Select(p => p.Trim()).ToArray();
			return value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		}

		public static InvalidOperationException Fail(string value, Type type) => new InvalidOperationException($"Cannot convert \"{value}\" into {type}");
	}

	public class ColorTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			if (value != null)
			{
				value = value.Trim();
				if (value.StartsWith("#", StringComparison.Ordinal)) return Color.FromHex(value);
				if (value.StartsWith("rgb", StringComparison.OrdinalIgnoreCase)) return ParseFunc(value, false);
				if (value.StartsWith("hsl", StringComparison.OrdinalIgnoreCase)) return ParseFunc(value, true);
				var parts = value.Split('.');
				if (parts.Length == 1 || (parts.Length == 2 && parts[0] == "Color"))
				{
					var name = parts[parts.Length - 1];
					if (string.Equals(name, "default", StringComparison.OrdinalIgnoreCase)) return Color.Default;
					if (string.Equals(name, "accent", StringComparison.OrdinalIgnoreCase)) return Color.Accent;
					var field = typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static)
						.FirstOrDefault(f => f.FieldType == typeof(Color) && string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
					if (field != null) return (Color)field.GetValue(null);
				}
			}
			throw ConverterHelpers.Fail(value, typeof(Color));
		}

		static Color ParseFunc(string value, bool hsl)
		{
			int open = value.IndexOf('('), close = value.LastIndexOf(')');
			if (open < 0 || close < open) throw ConverterHelpers.Fail(value, typeof(Color));
			var q = value.Substring(open + 1, close - open - 1).Split(',').Select(p => p.Trim()).ToArray();
			double P(string s, double max) => s.EndsWith("%") ? ConverterHelpers.ParseDouble(s.TrimEnd('%')) / 100 : ConverterHelpers.ParseDouble(s) / max;
			double alpha = q.Length > 3 ? P(q[3], 1) : 1;
			return hsl ? Color.FromHsla(P(q[0], 360), P(q[1], 100), P(q[2], 100), alpha) : new Color(P(q[0], 255), P(q[1], 255), P(q[2], 255), alpha);
		}

		public override string ConvertToInvariantString(object value) => ((Color)value).ToHex();
	}

	public class ThicknessTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			if (value != null)
			{
				var t = ConverterHelpers.Parts(value);
				try
				{
					// Comma-separated and space-separated lists are read alike here, in left, top,
					// right, bottom order, and three values fail. Xamarin.Forms reads a
					// space-separated list in CSS order and also accepts three values.
					switch (t.Length)
					{
						case 1: return new Thickness(ConverterHelpers.ParseDouble(t[0]));
						case 2: return new Thickness(ConverterHelpers.ParseDouble(t[0]), ConverterHelpers.ParseDouble(t[1]));
						case 4: return new Thickness(ConverterHelpers.ParseDouble(t[0]), ConverterHelpers.ParseDouble(t[1]), ConverterHelpers.ParseDouble(t[2]), ConverterHelpers.ParseDouble(t[3]));
					}
				}
				catch (FormatException) { }
			}
			throw ConverterHelpers.Fail(value, typeof(Thickness));
		}
	}

	public class GridLengthTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			if (value == null) return null;
			value = value.Trim();
			if (string.Equals(value, "auto", StringComparison.OrdinalIgnoreCase)) return GridLength.Auto;
			if (value == "*") return new GridLength(1, GridUnitType.Star);
			if (value.EndsWith("*", StringComparison.Ordinal) && double.TryParse(value.Substring(0, value.Length - 1), NumberStyles.Number, CultureInfo.InvariantCulture, out var s))
				return new GridLength(s, GridUnitType.Star);
			if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var a)) return new GridLength(a);
			throw ConverterHelpers.Fail(value, typeof(GridLength));
		}
	}

	public class RowDefinitionCollectionTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			var conv = new GridLengthTypeConverter();
			var coll = new RowDefinitionCollection();
			foreach (var part in value.Split(','))
				coll.Add(new RowDefinition { Height = (GridLength)conv.ConvertFromInvariantString(part) });
			return coll;
		}
	}

	public class ColumnDefinitionCollectionTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			var conv = new GridLengthTypeConverter();
			var coll = new ColumnDefinitionCollection();
			foreach (var part in value.Split(','))
				coll.Add(new ColumnDefinition { Width = (GridLength)conv.ConvertFromInvariantString(part) });
			return coll;
		}
	}

	public sealed class LayoutOptionsConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			if (value != null)
			{
				var parts = value.Trim().Split('.');
				if (parts.Length == 1 || (parts.Length == 2 && parts[0] == "LayoutOptions"))
				{
					var field = typeof(LayoutOptions).GetField(parts[parts.Length - 1], BindingFlags.Public | BindingFlags.Static);
					if (field != null) return field.GetValue(null);
				}
			}
			throw ConverterHelpers.Fail(value, typeof(LayoutOptions));
		}
	}

	public class PointTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			var xy = value?.Split(',');
			if (xy != null && xy.Length == 2 && double.TryParse(xy[0], NumberStyles.Number, CultureInfo.InvariantCulture, out var x)
				&& double.TryParse(xy[1], NumberStyles.Number, CultureInfo.InvariantCulture, out var y))
				return new Point(x, y);
			throw ConverterHelpers.Fail(value, typeof(Point));
		}
	}

	public class RectangleTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			var p = value?.Split(',');
			if (p != null && p.Length == 4)
				try { return new Rectangle(ConverterHelpers.ParseDouble(p[0]), ConverterHelpers.ParseDouble(p[1]), ConverterHelpers.ParseDouble(p[2]), ConverterHelpers.ParseDouble(p[3])); }
				catch (FormatException) { }
			throw ConverterHelpers.Fail(value, typeof(Rectangle));
		}
	}

	public sealed class BoundsTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			var p = value?.Split(',');
			if (p != null && (p.Length == 2 || p.Length == 4))
			{
				double W(string s) => string.Equals(s.Trim(), "AutoSize", StringComparison.OrdinalIgnoreCase) ? AbsoluteLayout.AutoSize : ConverterHelpers.ParseDouble(s);
				try
				{
					return new Rectangle(ConverterHelpers.ParseDouble(p[0]), ConverterHelpers.ParseDouble(p[1]),
						p.Length == 4 ? W(p[2]) : AbsoluteLayout.AutoSize, p.Length == 4 ? W(p[3]) : AbsoluteLayout.AutoSize);
				}
				catch (FormatException) { }
			}
			throw ConverterHelpers.Fail(value, typeof(Rectangle));
		}
	}

	public class CornerRadiusTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			if (value != null)
			{
				var p = ConverterHelpers.Parts(value);
				try
				{
					if (p.Length == 1) return new CornerRadius(ConverterHelpers.ParseDouble(p[0]));
					if (p.Length == 4) return new CornerRadius(ConverterHelpers.ParseDouble(p[0]), ConverterHelpers.ParseDouble(p[1]), ConverterHelpers.ParseDouble(p[2]), ConverterHelpers.ParseDouble(p[3]));
				}
				catch (FormatException) { }
			}
			throw ConverterHelpers.Fail(value, typeof(CornerRadius));
		}
	}

	public class FontSizeConverter : TypeConverter, IExtendedTypeConverter
	{
		public override object ConvertFromInvariantString(string value) => Convert(value, typeof(Label));

		object IExtendedTypeConverter.ConvertFromInvariantString(string value, IServiceProvider serviceProvider) => Convert(value, typeof(Label));

		internal static double Convert(string value, Type targetType)
		{
			if (value != null)
			{
				value = value.Trim();
				if (double.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var size)) return size;
				if (value.StartsWith("NamedSize.", StringComparison.Ordinal)) value = value.Substring("NamedSize.".Length);
				if (Enum.TryParse<NamedSize>(value, true, out var named)) return Device.GetNamedSize(named, targetType);
			}
			throw ConverterHelpers.Fail(value, typeof(double));
		}
	}

	public sealed class FontAttributesConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			if (string.IsNullOrEmpty(value)) return FontAttributes.None;
			var result = FontAttributes.None;
			foreach (var part in value.Split(new[] { ',', '|', ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (!Enum.TryParse<FontAttributes>(part.Trim(), true, out var a)) throw ConverterHelpers.Fail(value, typeof(FontAttributes));
				result |= a;
			}
			return result;
		}
	}

	public class TextDecorationConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			var result = TextDecorations.None;
			if (value == null) throw ConverterHelpers.Fail(value, typeof(TextDecorations));
			foreach (var part in value.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				var p = part.Trim();
				if (string.Equals(p, "strikethrough", StringComparison.OrdinalIgnoreCase) || string.Equals(p, "line-through", StringComparison.OrdinalIgnoreCase)) result |= TextDecorations.Strikethrough;
				else if (string.Equals(p, "underline", StringComparison.OrdinalIgnoreCase)) result |= TextDecorations.Underline;
				else if (!string.Equals(p, "none", StringComparison.OrdinalIgnoreCase)) throw ConverterHelpers.Fail(value, typeof(TextDecorations));
			}
			return result;
		}
	}

	public class TextAlignmentConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			if (value != null)
			{
				var v = value.Trim();
				if (v.StartsWith("TextAlignment.", StringComparison.Ordinal)) v = v.Substring("TextAlignment.".Length);
				if (Enum.TryParse<TextAlignment>(v, true, out var a) && !int.TryParse(v, out _)) return a;
				if (string.Equals(v, "left", StringComparison.OrdinalIgnoreCase)) return TextAlignment.Start;
				if (string.Equals(v, "right", StringComparison.OrdinalIgnoreCase)) return TextAlignment.End;
				if (string.Equals(v, "middle", StringComparison.OrdinalIgnoreCase)) return TextAlignment.Center;
			}
			throw ConverterHelpers.Fail(value, typeof(TextAlignment));
		}
	}

	public class KeyboardTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			if (value != null)
			{
				var parts = value.Trim().Split('.');
				if (parts.Length == 1 || (parts.Length == 2 && parts[0] == "Keyboard"))
				{
					var prop = typeof(Keyboard).GetProperty(parts[parts.Length - 1], BindingFlags.Public | BindingFlags.Static);
					if (prop != null && prop.PropertyType == typeof(Keyboard)) return prop.GetValue(null);
				}
			}
			throw ConverterHelpers.Fail(value, typeof(Keyboard));
		}
	}

	public sealed class AbsoluteLayoutFlagsTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			var result = AbsoluteLayoutFlags.None;
			foreach (var part in (value ?? "").Split(new[] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (!Enum.TryParse<AbsoluteLayoutFlags>(part.Trim(), true, out var f)) throw ConverterHelpers.Fail(value, typeof(AbsoluteLayoutFlags));
				result |= f;
			}
			return result;
		}
	}

	public sealed class TypeTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value)
		{
			if (string.IsNullOrWhiteSpace(value)) return null;
			value = value.Trim();
			var t = Type.GetType(value) ?? typeof(Element).Assembly.GetType("Xamarin.Forms." + value);
			if (t != null) return t;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
				if ((t = a.GetType(value)) != null) return t;
			throw ConverterHelpers.Fail(value, typeof(Type));
		}
	}

	public class UriTypeConverter : TypeConverter
	{
		public override object ConvertFromInvariantString(string value) => string.IsNullOrWhiteSpace(value) ? null : new Uri(value.Trim(), UriKind.RelativeOrAbsolute);
	}
}
