/*
 * Translates a key via the cached language values, returning the key itself when it is empty, no
 * cache exists, or no non-empty text is stored for it.
 */
namespace LanneVan
{
    public static class MultiLanguage
    {
        public static string Translate(string Key)
        {
            if (string.IsNullOrEmpty(Key))
                return Key;
            var values = Statics.LanguageCash?.Values;
            if (values != null && values.TryGetValue(Key, out string text) && !string.IsNullOrEmpty(text))
                return text;
            return Key;
        }

        public static string ML(this string Key) => Translate(Key);
    }
}
