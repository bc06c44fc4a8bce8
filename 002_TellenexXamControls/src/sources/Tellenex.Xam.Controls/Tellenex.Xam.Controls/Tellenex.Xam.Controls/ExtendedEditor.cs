/*
 * Extends the Forms editor with a validation flag and styling settings, all held as bindable
 * properties so XAML, bindings and styles can set them. The class only stores these values.
 * EmptyEditorValidatorBehavior writes IsValid, while error text, colors, radius, padding and
 * auto-resize are plain stored settings here.
 */
using Xamarin.Forms;

namespace Tellenex.Xam.Controls
{
    public class ExtendedEditor : Editor
    {
        /// <summary>
        /// Defaults to true, so an editor with no validator attached counts as valid.
        /// EmptyEditorValidatorBehavior overwrites it as soon as it attaches.
        /// </summary>
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(ExtendedEditor), true);
        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(ExtendedEditor), null);
        public static readonly BindableProperty BorderErrorColorProperty = BindableProperty.Create(nameof(BorderErrorColor), typeof(Color), typeof(ExtendedEditor), Color.Default);
        public static readonly BindableProperty StrokeColorProperty = BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(ExtendedEditor), Color.Default);
        /// <summary>
        /// Integer radius, 0 by default.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(ExtendedEditor), 0);
        /// <summary>
        /// Defaults to a zero thickness on all four sides.
        /// </summary>
        public static readonly BindableProperty TextPaddingProperty = BindableProperty.Create(nameof(TextPadding), typeof(Thickness), typeof(ExtendedEditor), default(Thickness));
        /// <summary>
        /// Off by default.
        /// </summary>
        public static readonly BindableProperty AutoResizeProperty = BindableProperty.Create(nameof(AutoResize), typeof(bool), typeof(ExtendedEditor), false);

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        public string ErrorText
        {
            get { return (string)GetValue(ErrorTextProperty); }
            set { SetValue(ErrorTextProperty, value); }
        }

        public Color BorderErrorColor
        {
            get { return (Color)GetValue(BorderErrorColorProperty); }
            set { SetValue(BorderErrorColorProperty, value); }
        }

        public Color StrokeColor
        {
            get { return (Color)GetValue(StrokeColorProperty); }
            set { SetValue(StrokeColorProperty, value); }
        }

        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Thickness TextPadding
        {
            get { return (Thickness)GetValue(TextPaddingProperty); }
            set { SetValue(TextPaddingProperty, value); }
        }

        public bool AutoResize
        {
            get { return (bool)GetValue(AutoResizeProperty); }
            set { SetValue(AutoResizeProperty, value); }
        }
    }
}
