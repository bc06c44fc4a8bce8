/*
 * Avatar is a view whose display settings are all bindable properties: two strings, a color, a
 * border thickness, an integer corner radius, plus one more string property. Each wrapper only
 * reads or writes the bindable store, so values can come from XAML, bindings or styles, and the
 * class has no behavior of its own.
 */
using Xamarin.Forms;

namespace Tellenex.Xam.Controls
{
    public class Avatar : View
    {
        /// <summary>
        /// Registered under the literal name "Avatar" and has no CLR wrapper. It is reached only
        /// through GetValue/SetValue or a binding.
        /// </summary>
        public static readonly BindableProperty AvatarProperty = BindableProperty.Create("Avatar", typeof(string), typeof(Avatar), null);
        public static readonly BindableProperty MainProperty = BindableProperty.Create(nameof(Main), typeof(string), typeof(Avatar), null);
        public static readonly BindableProperty SubProperty = BindableProperty.Create(nameof(Sub), typeof(string), typeof(Avatar), null);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(Avatar), Color.Default);
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(Thickness), typeof(Avatar), default(Thickness));
        /// <summary>
        /// Defaults to 0. The type is int, so fractional radii cannot be stored.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(Avatar), 0);

        public string Main
        {
            get { return (string)GetValue(MainProperty); }
            set { SetValue(MainProperty, value); }
        }

        public string Sub
        {
            get { return (string)GetValue(SubProperty); }
            set { SetValue(SubProperty, value); }
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public Thickness BorderThickness
        {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
    }
}
