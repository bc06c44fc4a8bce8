/*
 * Extends the Forms entry with a validation flag, error text, border and focus colors, a
 * custom-style switch, a corner radius, text padding and two alignment enums. Each is a bindable
 * property with a plain getter and setter, so XAML, bindings and styles can set it. Three
 * behaviors in this document write IsValid: CompareValidationBehavior, EmptyEntryValidatorBehavior
 * and EntryLenghtValidatorBehavior. The class itself holds no logic.
 */
using Tellenex.Xam.Controls.Enums;
using Xamarin.Forms;

namespace Tellenex.Xam.Controls
{
    public class ExtendedEntry : Entry
    {
        /// <summary>
        /// Defaults to true, so an entry without a validator counts as valid. If several validation
        /// behaviors are attached, each one overwrites the flag on every text change, so the value
        /// reflects whichever handler ran last.
        /// </summary>
        public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(ExtendedEntry), true);
        /// <summary>
        /// Null by default. The validation behaviors here change only IsValid, never this text.
        /// </summary>
        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(ExtendedEntry), null);
        public static readonly BindableProperty BorderErrorColorProperty = BindableProperty.Create(nameof(BorderErrorColor), typeof(Color), typeof(ExtendedEntry), Color.Default);
        public static readonly BindableProperty StrokeColorProperty = BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(ExtendedEntry), Color.Default);
        /// <summary>
        /// Defaults to Color.Default, like the other color properties.
        /// </summary>
        public static readonly BindableProperty FocusBorderColorProperty = BindableProperty.Create(nameof(FocusBorderColor), typeof(Color), typeof(ExtendedEntry), Color.Default);
        /// <summary>
        /// False unless set.
        /// </summary>
        public static readonly BindableProperty EnableCustomStyleProperty = BindableProperty.Create(nameof(EnableCustomStyle), typeof(bool), typeof(ExtendedEntry), false);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(ExtendedEntry), 0);
        /// <summary>
        /// Zero on all four sides by default.
        /// </summary>
        public static readonly BindableProperty TextPaddingProperty = BindableProperty.Create(nameof(TextPadding), typeof(Thickness), typeof(ExtendedEntry), default(Thickness));
        /// <summary>
        /// Uses the GravityAlignment enum and defaults to Left.
        /// </summary>
        public static readonly BindableProperty GravityProperty = BindableProperty.Create(nameof(Gravity), typeof(GravityAlignment), typeof(ExtendedEntry), GravityAlignment.Left);
        /// <summary>
        /// The property and its enum type share the name ImageAlignment, which the Enums using
        /// directive brings in. The default is Left.
        /// </summary>
        public static readonly BindableProperty ImageAlignmentProperty = BindableProperty.Create(nameof(ImageAlignment), typeof(ImageAlignment), typeof(ExtendedEntry), ImageAlignment.Left);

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

        public Thickness TextPadding
        {
            get { return (Thickness)GetValue(TextPaddingProperty); }
            set { SetValue(TextPaddingProperty, value); }
        }

        public GravityAlignment Gravity
        {
            get { return (GravityAlignment)GetValue(GravityProperty); }
            set { SetValue(GravityProperty, value); }
        }

        public ImageAlignment ImageAlignment
        {
            get { return (ImageAlignment)GetValue(ImageAlignmentProperty); }
            set { SetValue(ImageAlignmentProperty, value); }
        }
    }
}
