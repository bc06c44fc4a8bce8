/*
 * One-way converter that turns a product image path into a URI image source. Blank paths give
 * null, absolute http or https URLs are used as they are, and any other path is joined to the API
 * base.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LanneVan.Converters
{
    public class ProductImageUrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string path = value as string;
            if (string.IsNullOrWhiteSpace(path))
                return null;
            if (Uri.TryCreate(path, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                return ImageSource.FromUri(uri);
            // Trimming both sides leaves exactly one slash between the base and the path,
            // whichever of them already had one.
            return ImageSource.FromUri(new Uri(Statics.ApiUri.TrimEnd('/') + "/" + path.TrimStart('/')));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
