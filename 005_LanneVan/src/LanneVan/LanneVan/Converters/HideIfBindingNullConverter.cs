/*
 * One-way visibility converter. Strings are visible unless empty or whitespace; other values are
 * visible unless null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LanneVan.Converters
{
    public class HideIfBindingNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string s ? !string.IsNullOrWhiteSpace(s) : value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
