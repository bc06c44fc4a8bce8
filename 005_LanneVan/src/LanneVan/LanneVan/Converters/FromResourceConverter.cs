/*
 * One-way converter that passes the bound value to ImageExtension.FromResource, as a string or as
 * null when it is not a string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LanneVan.Converters
{
    public class FromResourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ImageExtension.FromResource(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
