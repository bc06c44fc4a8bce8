/*
 * XAML value converters for translation, date formatting, currency, boolean inversion, avatar
 * enums and visibility when a value is zero. Translation passes values back unchanged,
 * inverse-bool inverts them again, and avatar casts them back to int. The rest throw
 * NotSupportedException on ConvertBack.
 */
using System;
using System.Globalization;
using Syncfusion.XForms.AvatarView;
using Xamarin.Forms;

namespace LanneVan.Converters
{
    public class MultiLanguageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return MultiLanguage.Translate(value?.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    public class DateToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string format = parameter as string;
            // A parameter of true or false selects the general date-time pattern g or the short
            // date pattern d. Any other string is used as a format directly, and a missing
            // parameter means g.
            if (bool.TryParse(format, out bool withTime))
                format = withTime ? "g" : "d";
            if (value is DateTime date)
                return date.ToString(format ?? "g", culture);
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class CurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;
            // Conversion uses the invariant culture, so numeric strings need a dot as the decimal
            // separator. For example, "12.5" becomes 12.5 before the user-currency conversion.
            return Statics.ConvertToUserCurrency(System.Convert.ToDecimal(value, CultureInfo.InvariantCulture));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a true bool, including null, becomes true.
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }

    public class AvatarConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null maps to enum value 0.
            return (AvatarCharacter)System.Convert.ToInt32(value ?? 0, CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)(AvatarCharacter)value;
        }
    }

    public class HideIfNullOrZeroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and 0 both count as having no value. A non-numeric value makes
            // Convert.ToDecimal throw.
            bool hasValue = value != null && System.Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0;
            // A parameter of "false", in any case, inverts the result. For example, 0 then gives
            // true and 5 gives false.
            return string.Equals(parameter as string, "false", StringComparison.OrdinalIgnoreCase) ? !hasValue : hasValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
