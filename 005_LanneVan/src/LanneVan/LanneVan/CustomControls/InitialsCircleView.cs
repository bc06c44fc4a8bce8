using Xamarin.Forms;

namespace LanneVan.CustomControls
{
    public class InitialsCircleView : Frame
    {
        /// <summary>
        /// Shows only the uppercase first character of the name, "anna" giving "A"; null or empty
        /// gives an empty label.
        /// </summary>
        public static readonly BindableProperty NameProperty = BindableProperty.Create(nameof(Name), typeof(string), typeof(InitialsCircleView), null, propertyChanged: (b, o, n) => ((InitialsCircleView)b).label.Text = Initials((string)n));
        public static readonly BindableProperty CircleColorProperty = BindableProperty.Create(nameof(CircleColor), typeof(Color), typeof(InitialsCircleView), Color.Default, propertyChanged: (b, o, n) => ((InitialsCircleView)b).BackgroundColor = (Color)n);

        /// <summary>
        /// Set up in a field initializer, which runs before any property callback, so the callbacks
        /// can always write to it.
        /// </summary>
        readonly Xamarin.Forms.Label label = new Xamarin.Forms.Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public InitialsCircleView()
        {
            Padding = 0;
            HasShadow = false;
            Content = label;
        }

        public string Name { get => (string)GetValue(NameProperty); set => SetValue(NameProperty, value); }
        public Color CircleColor { get => (Color)GetValue(CircleColorProperty); set => SetValue(CircleColorProperty, value); }
        /// <summary>
        /// Plain pass-through properties, not bindable, so they can be set but not bound.
        /// </summary>
        public double FontSize { get => label.FontSize; set => label.FontSize = value; }
        public Color TextColor { get => label.TextColor; set => label.TextColor = value; }

        static string Initials(string name)
        {
            return string.IsNullOrEmpty(name) ? "" : name.Substring(0, 1).ToUpperInvariant();
        }
    }
}
