/*
 * One-way converter from a hex colour string to a Color. Null or empty input gives Transparent;
 * all other parsing is left to Color.FromHex.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LanneVan.Converters
{
    public class ColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string hex = value as string;
            return string.IsNullOrEmpty(hex) ? Color.Transparent : Color.FromHex(hex);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
