// Stand-in for Xamarin.Forms: value types, enums and attributes (headless).
using System;
using System.Diagnostics;
using System.Globalization;

namespace Xamarin.Forms
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class ContentPropertyAttribute : Attribute
	{
		public ContentPropertyAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
	public sealed class TypeConverterAttribute : Attribute
	{
		public TypeConverterAttribute() { ConverterTypeName = ""; }
		public TypeConverterAttribute(string typeName) { ConverterTypeName = typeName; }
		public TypeConverterAttribute(Type type) { ConverterTypeName = type.AssemblyQualifiedName; }
		public string ConverterTypeName { get; }
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public class DependencyAttribute : Attribute
	{
		public DependencyAttribute(Type implementorType) { Implementor = implementorType; }
		internal Type Implementor { get; }
	}

	[DebuggerDisplay("R={R}, G={G}, B={B}, A={A}")]
	[TypeConverter(typeof(ColorTypeConverter))]
	public struct Color
	{
		readonly bool isDefault;
		readonly float r, g, b, a;

		Color(bool isDefault) { this.isDefault = isDefault; r = g = b = a = -1; }

		public Color(double r, double g, double b, double a)
		{
			isDefault = false;
			this.r = (float)Clamp(r); this.g = (float)Clamp(g); this.b = (float)Clamp(b); this.a = (float)Clamp(a);
		}

		public Color(double r, double g, double b) : this(r, g, b, 1) { }
		public Color(double value) : this(value, value, value, 1) { }

		static double Clamp(double v) => v < 0 ? 0 : v > 1 ? 1 : v;

		public static Color Default => new Color(true);
		public bool IsDefault => isDefault;
		/// <summary>
		/// This is a fixed value with no setter. Xamarin.Forms lets the platform replace the accent
		/// through Color.SetAccent, so there it depends on the running platform.
		/// </summary>
		public static Color Accent { get; } = FromRgb(50, 79, 133);

		public double R => isDefault ? -1 : r;
		public double G => isDefault ? -1 : g;
		public double B => isDefault ? -1 : b;
		public double A => isDefault ? -1 : a;

		public double Luminosity
		{
			get
			{
				if (isDefault) return -1;
				double max = Math.Max(r, Math.Max(g, b)), min = Math.Min(r, Math.Min(g, b));
				return (max + min) / 2;
			}
		}

		public double Hue { get { ToHsl(out var h, out _, out _); return h; } }
		public double Saturation { get { ToHsl(out _, out var s, out _); return s; } }

		void ToHsl(out double h, out double s, out double l)
		{
			if (isDefault) { h = s = l = -1; return; }
			double max = Math.Max(r, Math.Max(g, b)), min = Math.Min(r, Math.Min(g, b));
			l = (max + min) / 2;
			if (max == min) { h = s = 0; return; }
			double d = max - min;
			s = l > 0.5 ? d / (2 - max - min) : d / (max + min);
			if (max == r) h = (g - b) / d + (g < b ? 6 : 0);
			else if (max == g) h = (b - r) / d + 2;
			else h = (r - g) / d + 4;
			h /= 6;
		}

		public Color MultiplyAlpha(double alpha) => new Color(R, G, B, A * alpha);
		public Color WithAlpha(double alpha) => new Color(R, G, B, alpha);

		/// <summary>
		/// The result keeps only RGB, so Hue and Saturation are recomputed from it afterwards. For
		/// a grey such as FromHsla(0.5, 0, 0.3), Hue reads 0 here, while Xamarin.Forms keeps the
		/// HSL it was given and returns 0.5.
		/// </summary>
		public static Color FromHsla(double h, double s, double l, double a = 1)
		{
			h = Clamp(h); s = Clamp(s); l = Clamp(l);
			if (s == 0) return new Color(l, l, l, a);
			double q = l < 0.5 ? l * (1 + s) : l + s - l * s, p = 2 * l - q;
			return new Color(HueToRgb(p, q, h + 1.0 / 3), HueToRgb(p, q, h), HueToRgb(p, q, h - 1.0 / 3), a);
		}

		static double HueToRgb(double p, double q, double t)
		{
			if (t < 0) t += 1;
			if (t > 1) t -= 1;
			if (t < 1.0 / 6) return p + (q - p) * 6 * t;
			if (t < 0.5) return q;
			if (t < 2.0 / 3) return p + (q - p) * (2.0 / 3 - t) * 6;
			return p;
		}

		public static Color FromRgb(double r, double g, double b) => new Color(r, g, b, 1);
		public static Color FromRgb(int r, int g, int b) => FromRgba(r, g, b, 255);
		public static Color FromRgba(double r, double g, double b, double a) => new Color(r, g, b, a);
		public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);

		static int Hex(char c)
		{
			if (c >= '0' && c <= '9') return c - '0';
			if (c >= 'a' && c <= 'f') return c - 'a' + 10;
			if (c >= 'A' && c <= 'F') return c - 'A' + 10;
			// FromHex catches this exception and returns Default, so "#GG0000" gives Default in
			// this stub. Xamarin.Forms reads a non-hex character as 0 and still builds a color.
			throw new FormatException();
		}

		static double D(string s, int i) { int v = Hex(s[i]); return (v * 16 + v) / 255.0; }
		static double DD(string s, int i) => (Hex(s[i]) * 16 + Hex(s[i + 1])) / 255.0;

		public static Color FromHex(string hex)
		{
			if (hex == null) return Default;
			hex = hex.Trim();
			if (hex.Length < 3) return Default;
			int idx = hex[0] == '#' ? 1 : 0;
			try
			{
				switch (hex.Length - idx)
				{
					case 3: return new Color(D(hex, idx), D(hex, idx + 1), D(hex, idx + 2), 1);
					case 4: return new Color(D(hex, idx + 1), D(hex, idx + 2), D(hex, idx + 3), D(hex, idx));
					case 6: return new Color(DD(hex, idx), DD(hex, idx + 2), DD(hex, idx + 4), 1);
					case 8: return new Color(DD(hex, idx + 2), DD(hex, idx + 4), DD(hex, idx + 6), DD(hex, idx));
					default: return Default;
				}
			}
			catch (FormatException) { return Default; }
		}

		public string ToHex()
		{
			int ai = (int)Math.Round(A * 255), ri = (int)Math.Round(R * 255), gi = (int)Math.Round(G * 255), bi = (int)Math.Round(B * 255);
			return $"#{ai:X2}{ri:X2}{gi:X2}{bi:X2}";
		}

		public override bool Equals(object obj) => obj is Color c && c == this;
		public override int GetHashCode() => HashCode.Combine(isDefault, r, g, b, a);
		public static bool operator ==(Color c1, Color c2) => c1.isDefault == c2.isDefault && (c1.isDefault || (c1.r == c2.r && c1.g == c2.g && c1.b == c2.b && c1.a == c2.a));
		public static bool operator !=(Color c1, Color c2) => !(c1 == c2);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "[Color: A={0}, R={1}, G={2}, B={3}, Hue={4}, Saturation={5}, Luminosity={6}]", A, R, G, B, Hue, Saturation, Luminosity);

		public static implicit operator System.Drawing.Color(Color color) => color.isDefault ? System.Drawing.Color.Empty :
			System.Drawing.Color.FromArgb((int)(color.A * 255), (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255));
		public static implicit operator Color(System.Drawing.Color color) => color.IsEmpty ? Default : FromRgba(color.R, color.G, color.B, color.A);

		public static readonly Color AliceBlue = FromRgb(240, 248, 255);
		public static readonly Color Aqua = FromRgb(0, 255, 255);
		public static readonly Color Beige = FromRgb(245, 245, 220);
		public static readonly Color Black = FromRgb(0, 0, 0);
		public static readonly Color Blue = FromRgb(0, 0, 255);
		public static readonly Color Brown = FromRgb(165, 42, 42);
		public static readonly Color CornflowerBlue = FromRgb(100, 149, 237);
		public static readonly Color Crimson = FromRgb(220, 20, 60);
		public static readonly Color Cyan = FromRgb(0, 255, 255);
		public static readonly Color DarkBlue = FromRgb(0, 0, 139);
		public static readonly Color DarkGray = FromRgb(169, 169, 169);
		public static readonly Color DarkGreen = FromRgb(0, 100, 0);
		public static readonly Color DarkOrange = FromRgb(255, 140, 0);
		public static readonly Color DarkRed = FromRgb(139, 0, 0);
		public static readonly Color DimGray = FromRgb(105, 105, 105);
		public static readonly Color Firebrick = FromRgb(178, 34, 34);
		public static readonly Color Fuchsia = FromRgb(255, 0, 255);
		public static readonly Color Gainsboro = FromRgb(220, 220, 220);
		public static readonly Color Gold = FromRgb(255, 215, 0);
		public static readonly Color Gray = FromRgb(128, 128, 128);
		public static readonly Color Green = FromRgb(0, 128, 0);
		public static readonly Color LightBlue = FromRgb(173, 216, 230);
		public static readonly Color LightGray = FromRgb(211, 211, 211);
		public static readonly Color LightGreen = FromRgb(144, 238, 144);
		public static readonly Color Lime = FromRgb(0, 255, 0);
		public static readonly Color Magenta = FromRgb(255, 0, 255);
		public static readonly Color Maroon = FromRgb(128, 0, 0);
		public static readonly Color Navy = FromRgb(0, 0, 128);
		public static readonly Color Olive = FromRgb(128, 128, 0);
		public static readonly Color Orange = FromRgb(255, 165, 0);
		public static readonly Color OrangeRed = FromRgb(255, 69, 0);
		public static readonly Color Pink = FromRgb(255, 192, 203);
		public static readonly Color Purple = FromRgb(128, 0, 128);
		public static readonly Color Red = FromRgb(255, 0, 0);
		public static readonly Color Silver = FromRgb(192, 192, 192);
		public static readonly Color SkyBlue = FromRgb(135, 206, 235);
		public static readonly Color SlateGray = FromRgb(112, 128, 144);
		public static readonly Color Teal = FromRgb(0, 128, 128);
		public static readonly Color Transparent = FromRgba(255, 255, 255, 0);
		public static readonly Color White = FromRgb(255, 255, 255);
		public static readonly Color WhiteSmoke = FromRgb(245, 245, 245);
		public static readonly Color Yellow = FromRgb(255, 255, 0);
		public static readonly Color YellowGreen = FromRgb(154, 205, 50);
	}

	[DebuggerDisplay("Left={Left}, Top={Top}, Right={Right}, Bottom={Bottom}")]
	[TypeConverter(typeof(ThicknessTypeConverter))]
	public struct Thickness
	{
		public double Left { get; set; }
		public double Top { get; set; }
		public double Right { get; set; }
		public double Bottom { get; set; }
		public double HorizontalThickness => Left + Right;
		public double VerticalThickness => Top + Bottom;
		public bool IsDefault => Left == 0 && Top == 0 && Right == 0 && Bottom == 0;

		public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
		public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
		public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }

		public static implicit operator Thickness(Size size) => new Thickness(size.Width, size.Height, size.Width, size.Height);
		public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);

		public override bool Equals(object obj) => obj is Thickness t && t.Left == Left && t.Top == Top && t.Right == Right && t.Bottom == Bottom;
		public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);
		public static bool operator ==(Thickness left, Thickness right) => left.Equals(right);
		public static bool operator !=(Thickness left, Thickness right) => !left.Equals(right);
	}

	public enum GridUnitType { Absolute, Star, Auto }

	[TypeConverter(typeof(GridLengthTypeConverter))]
	[DebuggerDisplay("{Value}.{GridUnitType}")]
	public struct GridLength
	{
		public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
		public static GridLength Star => new GridLength(1, GridUnitType.Star);

		public double Value { get; }
		public GridUnitType GridUnitType { get; }
		public bool IsAbsolute => GridUnitType == GridUnitType.Absolute;
		public bool IsAuto => GridUnitType == GridUnitType.Auto;
		public bool IsStar => GridUnitType == GridUnitType.Star;

		public GridLength(double value) : this(value, GridUnitType.Absolute) { }
		public GridLength(double value, GridUnitType type)
		{
			if (value < 0 || double.IsNaN(value)) throw new ArgumentException("value is less than 0 or is not a number", nameof(value));
			if ((int)type < (int)GridUnitType.Absolute || (int)type > (int)GridUnitType.Auto) throw new ArgumentException("type is not a valid GridUnitType", nameof(type));
			Value = value;
			GridUnitType = type;
		}

		public override bool Equals(object obj) => obj is GridLength g && g.GridUnitType == GridUnitType && Math.Abs(g.Value - Value) < double.Epsilon;
		public override int GetHashCode() => GridUnitType.GetHashCode() * 397 ^ Value.GetHashCode();
		public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0}.{1}", Value, GridUnitType);
	}

	public enum LayoutAlignment { Start = 0, Center = 1, End = 2, Fill = 3 }

	[Flags]
	public enum LayoutExpandFlag { Expand = 4 }

	[TypeConverter(typeof(LayoutOptionsConverter))]
	public struct LayoutOptions
	{
		int flags;

		public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
		public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
		public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
		public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
		public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
		public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
		public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
		public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);

		public LayoutOptions(LayoutAlignment alignment, bool expands)
		{
			var a = (int)alignment;
			if (a < 0 || a > 3) throw new ArgumentOutOfRangeException();
			flags = (int)alignment | (expands ? (int)LayoutExpandFlag.Expand : 0);
		}

		public LayoutAlignment Alignment { get => (LayoutAlignment)(flags & 3); set => flags = (flags & ~3) | (int)value; }
		public bool Expands { get => (flags & (int)LayoutExpandFlag.Expand) != 0; set => flags = (flags & 3) | (value ? (int)LayoutExpandFlag.Expand : 0); }
		public override string ToString() => Alignment + (Expands ? "AndExpand" : "");
	}

	[DebuggerDisplay("X={X}, Y={Y}")]
	[TypeConverter(typeof(PointTypeConverter))]
	public struct Point
	{
		public double X { get; set; }
		public double Y { get; set; }
		public static Point Zero = new Point();
		public Point(double x, double y) { X = x; Y = y; }
		public Point(Size sz) { X = sz.Width; Y = sz.Height; }
		public bool IsEmpty => X == 0 && Y == 0;
		public override bool Equals(object o) => o is Point p && p.X == X && p.Y == Y;
		public override int GetHashCode() => HashCode.Combine(X, Y);
		public static bool operator ==(Point a, Point b) => a.Equals(b);
		public static bool operator !=(Point a, Point b) => !a.Equals(b);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{{X={0} Y={1}}}", X, Y);
	}

	[DebuggerDisplay("Width={Width}, Height={Height}")]
	public struct Size
	{
		public static readonly Size Zero;
		public Size(double width, double height) { Width = width; Height = height; }
		public bool IsZero => Width == 0 && Height == 0;
		public double Width { get; set; }
		public double Height { get; set; }
		public override bool Equals(object obj) => obj is Size s && s.Width == Width && s.Height == Height;
		public override int GetHashCode() => HashCode.Combine(Width, Height);
		public static bool operator ==(Size a, Size b) => a.Equals(b);
		public static bool operator !=(Size a, Size b) => !a.Equals(b);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{{Width={0} Height={1}}}", Width, Height);
	}

	[DebuggerDisplay("X={X}, Y={Y}, Width={Width}, Height={Height}")]
	[TypeConverter(typeof(RectangleTypeConverter))]
	public struct Rectangle
	{
		public double X { get; set; }
		public double Y { get; set; }
		public double Width { get; set; }
		public double Height { get; set; }
		public static Rectangle Zero = new Rectangle();
		public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
		public Rectangle(Point loc, Size sz) : this(loc.X, loc.Y, sz.Width, sz.Height) { }
		public double Top => Y;
		public double Bottom => Y + Height;
		public double Left => X;
		public double Right => X + Width;
		public Point Location => new Point(X, Y);
		public Size Size => new Size(Width, Height);
		public bool IsEmpty => Width <= 0 || Height <= 0;
		public override bool Equals(object obj) => obj is Rectangle r && r.X == X && r.Y == Y && r.Width == Width && r.Height == Height;
		public override int GetHashCode() => HashCode.Combine(X, Y, Width, Height);
		public static bool operator ==(Rectangle a, Rectangle b) => a.Equals(b);
		public static bool operator !=(Rectangle a, Rectangle b) => !a.Equals(b);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{{X={0} Y={1} Width={2} Height={3}}}", X, Y, Width, Height);
	}

	[DebuggerDisplay("TopLeft={TopLeft}, TopRight={TopRight}, BottomLeft={BottomLeft}, BottomRight={BottomRight}")]
	[TypeConverter(typeof(CornerRadiusTypeConverter))]
	public struct CornerRadius
	{
		public CornerRadius(double uniformRadius) : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius) { }
		public CornerRadius(double topLeft, double topRight, double bottomLeft, double bottomRight)
		{
			TopLeft = topLeft; TopRight = topRight; BottomLeft = bottomLeft; BottomRight = bottomRight;
		}
		public double TopLeft { get; }
		public double TopRight { get; }
		public double BottomLeft { get; }
		public double BottomRight { get; }
		public static implicit operator CornerRadius(double uniformRadius) => new CornerRadius(uniformRadius);
		public override bool Equals(object obj) => obj is CornerRadius c && c.TopLeft == TopLeft && c.TopRight == TopRight && c.BottomLeft == BottomLeft && c.BottomRight == BottomRight;
		public override int GetHashCode() => HashCode.Combine(TopLeft, TopRight, BottomLeft, BottomRight);
		public static bool operator ==(CornerRadius a, CornerRadius b) => a.Equals(b);
		public static bool operator !=(CornerRadius a, CornerRadius b) => !a.Equals(b);
	}

	[Flags]
	[TypeConverter(typeof(FontAttributesConverter))]
	public enum FontAttributes { None = 0, Bold = 1 << 0, Italic = 1 << 1 }

	public enum NamedSize { Default = 0, Micro = 1, Small = 2, Medium = 3, Large = 4, Body, Header, Title, Subtitle, Caption }

	[TypeConverter(typeof(TextAlignmentConverter))]
	public enum TextAlignment { Start, Center, End }

	public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }

	[Flags]
	[TypeConverter(typeof(TextDecorationConverter))]
	public enum TextDecorations { None = 0, Underline = 1 << 0, Strikethrough = 1 << 1 }

	public enum TextType { Text, Html }
	public enum TextTransform { None, Default, Lowercase, Uppercase }
	public enum Aspect { AspectFit, AspectFill, Fill }
	public enum StackOrientation { Vertical, Horizontal }
	public enum ScrollOrientation { Vertical, Horizontal, Both, Neither }
	public enum ScrollBarVisibility { Default, Always, Never }
	public enum ScrollToPosition { MakeVisible = 0, Start = 1, Center = 2, End = 3 }
	public enum ScrollToMode { Element, Position }
	public enum SeparatorVisibility { Default = 0, None = 1 }
	public enum ListViewCachingStrategy { RetainElement = 0, RecycleElement = 1 << 0, RecycleElementAndDataTemplate = RecycleElement | 1 << 1 }
	public enum ListViewSelectionMode { None, Single }
	public enum SelectionMode { None, Single, Multiple }
	public enum ToolbarItemOrder { Default, Primary, Secondary }
	public enum ReturnType { Default, Done, Go, Next, Search, Send }
	public enum ClearButtonVisibility { Never, WhileEditing }
	public enum FlowDirection { MatchParent = 0, LeftToRight = 1, RightToLeft = 2 }
	public enum TargetIdiom { Unsupported, Phone, Tablet, Desktop, TV, Watch }
	public enum OSAppTheme { Unspecified, Light, Dark }
	public enum DependencyFetchTarget { GlobalInstance, NewInstance }
	public enum KeyboardFlags { None = 0, CapitalizeSentence = 1, Spellcheck = 1 << 1, Suggestions = 1 << 2, CapitalizeWord = 1 << 3, CapitalizeCharacter = 1 << 4, CapitalizeNone = 1 << 5, All = CapitalizeSentence | Spellcheck | Suggestions }

	[Flags]
	[TypeConverter(typeof(AbsoluteLayoutFlagsTypeConverter))]
	public enum AbsoluteLayoutFlags { None = 0, XProportional = 1 << 0, YProportional = 1 << 1, WidthProportional = 1 << 2, HeightProportional = 1 << 3, PositionProportional = 1 | 2, SizeProportional = 4 | 8, All = ~0 }

	[TypeConverter(typeof(KeyboardTypeConverter))]
	public class Keyboard
	{
		readonly string name;
		internal Keyboard(string name) { this.name = name; }

		public static Keyboard Plain { get; } = new Keyboard(nameof(Plain));
		public static Keyboard Chat { get; } = new Keyboard(nameof(Chat));
		public static Keyboard Default { get; } = new Keyboard(nameof(Default));
		public static Keyboard Email { get; } = new Keyboard(nameof(Email));
		public static Keyboard Numeric { get; } = new Keyboard(nameof(Numeric));
		public static Keyboard Telephone { get; } = new Keyboard(nameof(Telephone));
		public static Keyboard Text { get; } = new Keyboard(nameof(Text));
		public static Keyboard Url { get; } = new Keyboard(nameof(Url));

		public static Keyboard Create(KeyboardFlags flags) => new CustomKeyboard(flags);
		public override string ToString() => name;
	}

	public sealed class CustomKeyboard : Keyboard
	{
		internal CustomKeyboard(KeyboardFlags flags) : base("Custom") { Flags = flags; }
		public KeyboardFlags Flags { get; }
	}

	public class Easing
	{
		readonly Func<double, double> easingFunc;
		public Easing(Func<double, double> easingFunc) { this.easingFunc = easingFunc ?? throw new ArgumentNullException(nameof(easingFunc)); }
		public double Ease(double v) => easingFunc(v);
		public static implicit operator Easing(Func<double, double> func) => new Easing(func);

		public static readonly Easing Linear = new Easing(x => x);
		public static readonly Easing SinOut = new Easing(x => Math.Sin(x * Math.PI * 0.5));
		public static readonly Easing SinIn = new Easing(x => 1.0 - Math.Cos(x * Math.PI * 0.5));
		public static readonly Easing SinInOut = new Easing(x => -Math.Cos(Math.PI * x) / 2.0 + 0.5);
		public static readonly Easing CubicIn = new Easing(x => x * x * x);
		public static readonly Easing CubicOut = new Easing(x => Math.Pow(x - 1.0, 3.0) + 1.0);
		public static readonly Easing CubicInOut = new Easing(x => x < 0.5f ? Math.Pow(x * 2.0, 3.0) / 2.0 : (Math.Pow((x - 1) * 2.0, 3.0) + 2.0) / 2.0);
		public static readonly Easing SpringIn = new Easing(x => x * x * ((1.70158 + 1) * x - 1.70158));
		public static readonly Easing SpringOut = new Easing(x => (x - 1) * (x - 1) * ((1.70158 + 1) * (x - 1) + 1.70158) + 1);
	}
}
