/*
 * Shortcuts that translate fixed dialog and button keys on every access, plus an extension that
 * translates any string used as a key.
 */
namespace LanneVan
{
    public static class Strings
    {
        public static string Sort => MultiLanguage.Translate("Dialog.Title.Sort");
        public static string _continue => MultiLanguage.Translate("Button.Apply");
        public static string Cancel => MultiLanguage.Translate("Button.Cancel");

        public static string Localized(this string key) => MultiLanguage.Translate(key);
    }
}
