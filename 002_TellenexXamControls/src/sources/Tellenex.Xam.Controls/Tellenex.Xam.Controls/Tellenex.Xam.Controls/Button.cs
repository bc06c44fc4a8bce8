/*
 * Adds three colors to the Forms button, for the pressed state, the disabled background and the
 * disabled text. All three are bindable properties defaulting to Color.Default, and the class only
 * stores them.
 */
using Xamarin.Forms;

namespace Tellenex.Xam.Controls
{
    /// <summary>
    /// Inside this namespace the name Button means this subclass, so the base type is written out
    /// in full.
    /// </summary>
    public class Button : Xamarin.Forms.Button
    {
        public static readonly BindableProperty PressedColorProperty = BindableProperty.Create(nameof(PressedColor), typeof(Color), typeof(Button), Color.Default);
        public static readonly BindableProperty DisabledColorProperty = BindableProperty.Create(nameof(DisabledColor), typeof(Color), typeof(Button), Color.Default);
        public static readonly BindableProperty DisabledTextColorProperty = BindableProperty.Create(nameof(DisabledTextColor), typeof(Color), typeof(Button), Color.Default);

        public Color PressedColor
        {
            get { return (Color)GetValue(PressedColorProperty); }
            set { SetValue(PressedColorProperty, value); }
        }

        public Color DisabledColor
        {
            get { return (Color)GetValue(DisabledColorProperty); }
            set { SetValue(DisabledColorProperty, value); }
        }

        public Color DisabledTextColor
        {
            get { return (Color)GetValue(DisabledTextColorProperty); }
            set { SetValue(DisabledTextColorProperty, value); }
        }
    }
}
