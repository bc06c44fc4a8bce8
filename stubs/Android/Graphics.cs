// Stand-in for Android: Graphics Color, Paint, PorterDuff and the drawables (GradientDrawable, ShapeDrawable) (headless, nothing is drawn).
namespace Android.Graphics
{
	public struct Color
	{
		public Color(byte r, byte g, byte b, byte a) { R = r; G = g; B = b; A = a; }

		public byte R { get; }
		public byte G { get; }
		public byte B { get; }
		public byte A { get; }

		public static Color Transparent => new Color(0, 0, 0, 0);

		public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
	}

	public class Paint
	{
		public enum Style { Fill, Stroke, FillAndStroke }

		Style style = Style.Fill;

		public Color Color { get; set; }
		public float StrokeWidth { get; set; }

		public Style GetStyle() => style;
		public void SetStyle(Style value) => style = value;
	}

	public static class PorterDuff
	{
		/// <summary>
		/// Lists fewer modes than Android, which also has Darken, Lighten, Add and Overlay, so code
		/// naming those does not compile against this stub.
		/// </summary>
		public enum Mode { Clear, Src, Dst, SrcOver, DstOver, SrcIn, DstIn, SrcOut, DstOut, SrcAtop, DstAtop, Xor, Multiply, Screen }
	}

	public class PorterDuffColorFilter
	{
		public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { Color = color; Mode = mode; }

		public Color Color { get; }
		public PorterDuff.Mode Mode { get; }
	}
}

namespace Android.Graphics.Drawables
{
	public abstract class Drawable
	{
	}

	public enum ShapeType { Rectangle, Oval, Line, Ring }

	public class GradientDrawable : Drawable
	{
		public ShapeType Shape { get; private set; }
		public Color Color { get; private set; }
		public float CornerRadius { get; private set; }
		public int StrokeWidth { get; private set; }
		public Color StrokeColor { get; private set; }

		public void SetShape(ShapeType shape) => Shape = shape;
		public void SetColor(Color color) => Color = color;
		public void SetCornerRadius(float radius) => CornerRadius = radius;

		public void SetStroke(int width, Color color)
		{
			StrokeWidth = width;
			StrokeColor = color;
		}
	}

	public class ShapeDrawable : Drawable
	{
		public ShapeDrawable(Shapes.Shape shape) { Shape = shape; }

		public Shapes.Shape Shape { get; }
		public Paint Paint { get; } = new Paint();
	}
}

namespace Android.Graphics.Drawables.Shapes
{
	public abstract class Shape
	{
	}

	public class RectShape : Shape
	{
	}
}
