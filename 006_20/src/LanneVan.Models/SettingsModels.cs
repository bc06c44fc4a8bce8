/*
 * Settings, language and lookup data: app version numbers, key/value settings, error reports,
 * languages with cached translation dictionaries, and the VariablesModel bundle of lookup lists.
 */
using System.Collections.Generic;

namespace LanneVan.Models
{
    public class AppSettingsModel
    {
        /// <summary>
        /// Version numbers are ints, one per platform, with IsMandatory as a single flag shared by
        /// both.
        /// </summary>
        public int AndroidVersion { get; set; }
        public int IosVersion { get; set; }
        public bool IsMandatory { get; set; }
    }

    public class AppSettingsV2Model
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class AppApiErrorsModel
    {
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public string Data { get; set; }
    }

    public class LanguagesModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Culture { get; set; }
        public int? LanguageCurrenyID { get; set; }
    }

    /// <summary>
    /// LanguageCacheModel and LanguageDataModel have the same shape, a culture name and a string
    /// dictionary, but they are distinct types with no conversion between them.
    /// </summary>
    public class LanguageCacheModel
    {
        public string Culture { get; set; }
        public Dictionary<string, string> Values { get; set; }
    }

    public class LanguageDataModel
    {
        public string Culture { get; set; }
        public Dictionary<string, string> Values { get; set; }
    }

    public class MultiLanguageVariantDataModel
    {
        public string Path { get; set; }
    }

    public class VariablesModel
    {
        public List<CategoriesModel> Var_Categories { get; set; }
        public List<PartTypeModel> Var_Parttypes { get; set; }
        public List<BrandModel> Var_Brands { get; set; }
        public List<ModelModel> Var_Models { get; set; }
        public List<SubModelModel> Var_Submodels { get; set; }
        public List<QualityTypeModel> Var_Qualities { get; set; }
        public List<ColorModel> Var_Colors { get; set; }
    }

    /// <summary>
    /// Adds no members, so it has exactly the seven lists of VariablesModel.
    /// </summary>
    public class VariableCacheModel : VariablesModel
    {
    }
}
