/*
 * One-way visibility converter that compares whether the bound string is non-blank with the
 * boolean parameter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LanneVan.Converters
{
    public class ProductImageIsVisibleConterter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool hasImage = !string.IsNullOrWhiteSpace(value as string);
            // A missing or unparsable parameter counts as true. For example, parameter False with
            // an empty path returns true.
            bool wanted = parameter == null || !bool.TryParse(parameter.ToString(), out bool p) || p;
            return hasImage == wanted;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
