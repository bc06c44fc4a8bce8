/*
 * An ImageButton subclass with bindable tint and pressed colors, an icon of type ToolIcon and a
 * text string, plus a few plain properties. Only the four bindable ones support binding and change
 * notification.
 */
using Tellenex.Xam.Controls.Enums;
using Xamarin.Forms;

namespace Tellenex.Xam.Controls
{
    public class ToolButton : ImageButton
    {
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(ToolButton), Color.Default);
        public static readonly BindableProperty PressedColorProperty = BindableProperty.Create(nameof(PressedColor), typeof(Color), typeof(ToolButton), Color.Default);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ToolIcon), typeof(ToolButton), default(ToolIcon));
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ToolButton), null);

        public Color TintColor
        {
            get { return (Color)GetValue(TintColorProperty); }
            set { SetValue(TintColorProperty, value); }
        }

        public Color PressedColor
        {
            get { return (Color)GetValue(PressedColorProperty); }
            set { SetValue(PressedColorProperty, value); }
        }

        public ToolIcon Icon
        {
            get { return (ToolIcon)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// True when Text is null or empty. Whitespace-only text counts as not empty.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(Text);

        /// <summary>
        /// MaxWidth and SortMode are ordinary auto-properties, so bindings cannot target them and
        /// setting them raises no change notification.
        /// </summary>
        public double MaxWidth { get; set; }

        public int SortMode { get; set; }

        /// <summary>
        /// Another name for the inherited Source property.
        /// </summary>
        public ImageSource ImageSource
        {
            get { return Source; }
            set { Source = value; }
        }
    }
}
