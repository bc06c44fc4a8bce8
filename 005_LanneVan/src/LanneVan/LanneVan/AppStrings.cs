/*
 * Holds a global product-reload flag, a refresh-or-append mode enum, and translated dialog strings
 * that are looked up again on every read.
 */
namespace LanneVan
{
    public static class AppConstants
    {
        public static bool ReloadProducts { get; set; }

        public enum mode { refresh, append }
    }

    public static class AppStrings
    {
        public static string wantLoadOfAllProducts => MultiLanguage.Translate("Load all products?");
        public static string Error => MultiLanguage.Translate("Dialog.Title.Error");
        public static string Ok => MultiLanguage.Translate("Button.OK");
    }
}
