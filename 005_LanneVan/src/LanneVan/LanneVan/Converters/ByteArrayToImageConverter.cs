/*
 * One-way converter that shows a byte array as an image. The stream factory creates a new
 * MemoryStream over the same array on each call. Any other value gives null.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace LanneVan.Converters
{
    public class ByteArrayToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is byte[] bytes ? ImageSource.FromStream(() => new MemoryStream(bytes)) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
