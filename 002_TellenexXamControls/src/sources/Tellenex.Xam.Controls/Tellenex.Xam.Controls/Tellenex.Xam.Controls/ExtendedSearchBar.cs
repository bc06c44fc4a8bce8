/*
 * Adds styling settings to the Forms search bar: RoundBackgroundColor, stroke and focus border
 * colors, a custom-style switch and an integer corner radius. Each is a bindable property with a
 * plain wrapper, so XAML and styles can set it. The class stores the values and adds no behavior.
 */
using Xamarin.Forms;

namespace Tellenex.Xam.Controls
{
    public class ExtendedSearchBar : SearchBar
    {
        /// <summary>
        /// Defaults to Color.Default, as do the other two colors.
        /// </summary>
        public static readonly BindableProperty RoundBackgroundColorProperty = BindableProperty.Create(nameof(RoundBackgroundColor), typeof(Color), typeof(ExtendedSearchBar), Color.Default);
        public static readonly BindableProperty StrokeColorProperty = BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(ExtendedSearchBar), Color.Default);
        public static readonly BindableProperty FocusBorderColorProperty = BindableProperty.Create(nameof(FocusBorderColor), typeof(Color), typeof(ExtendedSearchBar), Color.Default);
        /// <summary>
        /// False unless set.
        /// </summary>
        public static readonly BindableProperty EnableCustomStyleProperty = BindableProperty.Create(nameof(EnableCustomStyle), typeof(bool), typeof(ExtendedSearchBar), false);
        /// <summary>
        /// Integer radius, 0 by default.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(ExtendedSearchBar), 0);

        public Color RoundBackgroundColor
        {
            get { return (Color)GetValue(RoundBackgroundColorProperty); }
            set { SetValue(RoundBackgroundColorProperty, value); }
        }

        public Color StrokeColor
        {
            get { return (Color)GetValue(StrokeColorProperty); }
            set { SetValue(StrokeColorProperty, value); }
        }

        public Color FocusBorderColor
        {
            get { return (Color)GetValue(FocusBorderColorProperty); }
            set { SetValue(FocusBorderColorProperty, value); }
        }

        public bool EnableCustomStyle
        {
            get { return (bool)GetValue(EnableCustomStyleProperty); }
            set { SetValue(EnableCustomStyleProperty, value); }
        }

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
    }
}
