/*
 * Supplies static text: error-report email templates with {0} and {1} placeholders, a translated
 * SKU label ending in a colon, and the currency symbol of the logged-in user's culture. The symbol
 * falls back to $ when there is no user or no currency.
 */
namespace LanneVan
{
    public static class AppResources
    {
        public static string AppEmailTemplateSubject
        {
            get { return "LanneVan {0} error report"; }
        }

        public static string AppEmailTemplateErrorHeader
        {
            get { return "LanneVan {0} closed unexpectedly in the last session.\n\n{1}"; }
        }

        public static string Label_Config_CurrencySymbol
        {
            get { return App.LoggedUser?.Currency == null ? "$" : System.Globalization.CultureInfo.GetCultureInfo(App.LoggedUser.Currency.CultureInfo).NumberFormat.CurrencySymbol; }
        }

        public static string Label_SKU
        {
            get { return MultiLanguage.Translate("SKU") + ":"; }
        }
    }
}
