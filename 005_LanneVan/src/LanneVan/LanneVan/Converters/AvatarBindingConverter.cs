/*
 * Turns an avatar string into one part of an avatar view, chosen by the converter parameter: the
 * content type, the image source, or a built-in character. Strings longer than nine characters
 * count as images.
 */
using System;
using System.Globalization;
using Syncfusion.XForms.AvatarView;
using Xamarin.Forms;

namespace LanneVan.Converters
{
    public class AvatarBindingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string avatar = value as string;
            // Avatar999 is 9 characters long. So Avatar12 is a built-in avatar, while photo1.png
            // (10 characters) is an image.
            bool isImage = avatar != null && avatar.Length > "Avatar999".Length;
            switch (parameter as string)
            {
                case "type":
                    return isImage ? ContentType.Image : ContentType.Initials;
                case "source":
                    if (!isImage)
                        return null;
                    // Values that do not start with http are treated as file names under the API's
                    // Assets/Avatars path.
                    return ImageSource.FromUri(new Uri(avatar.StartsWith("http") ? avatar : string.Format(Statics.ApiUri + "/Assets/Avatars/{0}", avatar)));
                default:
                    return !isImage && avatar != null && int.TryParse(avatar.Replace("Avatar", ""), out int number) ? (AvatarCharacter)number : AvatarCharacter.Boy;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
