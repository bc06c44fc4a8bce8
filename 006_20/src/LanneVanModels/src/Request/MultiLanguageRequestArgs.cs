/*
 * Request arguments for language cache data, an account's default language ID, and variant data
 * keyed by part, quality, color and category IDs, all of which default to 0.
 */
namespace LanneVan.Models.Request
{
    public class LangDataCashRequest
    {
        public LanguageCacheModel LangCash { get; set; }
    }

    public class EditDefaultLangIDRequest
    {
        public int AccountID { get; set; }
        public int DefaultLangID { set; get; }
    }

    public class GetMultiLangVariantDataRequest
    {
        public int PartID { get; set; }
        public int QualityID { get; set; }
        public int ColorID { get; set; }
        public int CategoryID { get; set; }
    }
}
