/*
 * Builds a Gravatar avatar URL from the trimmed, lower-cased e-mail's UTF-8 MD5 hash in lowercase
 * hex, with the pixel size and an identicon fallback.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace LanneVan.Helpers
{
    public static class Gravatar
    {
        public static Uri GetImageUrl(string email, int size)
        {
            var hash = MD5.HashData(Encoding.UTF8.GetBytes((email ?? "").Trim().ToLowerInvariant()));
            return new Uri("https://www.gravatar.com/avatar/" + string.Concat(hash.Select(x => x.ToString("x2"))) + "?s=" + size + "&d=identicon");
        }
    }
}
