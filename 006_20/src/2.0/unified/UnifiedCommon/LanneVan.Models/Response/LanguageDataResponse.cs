/*
 * Language responses built on BaseApiResponse. They carry cached data for one language, a single
 * language model, all language models as a list, or multi-language variant data. LanguagesResponse
 * and AllLanguagesResponse both name their member LangModel, but one holds a single object and the
 * other a list.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// Sistemin desteklediği diller (language-isLocalized header'ına göre single bir dil veriri)...
    /// </summary>
    public class LanguageDataResponse : BaseApiResponse
    {
        public LanguageCacheModel LangData { get; set; }
    }


    public class LanguagesResponse : BaseApiResponse
    {
        public LanguagesModel LangModel { get; set; }
    }
    public class AllLanguagesResponse : BaseApiResponse
    {
        public List<LanguagesModel> LangModel { get; set; }
    }

    public class MultiLangVariantsResponse : BaseApiResponse
    {
        public MultiLanguageVariantDataModel LangDataModel { get; set; }
    }
}
