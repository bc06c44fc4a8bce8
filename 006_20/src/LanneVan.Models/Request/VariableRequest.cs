/*
 * Payloads for maintaining product variables (brands, models, sub-models, colors, quality and part
 * types, categories) and for the customer product listing with filters, sorting and paging. The
 * add-or-edit types pair a data model with IsEdit, and the color, quality type, part type and
 * category ones also carry multi-language data and an OldPath string. SortRequest and
 * VariablesFilter are used by other requests in this namespace.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Request
{
    public class AddOrEditBrandRequest
    {
        public BrandModel BrandData { get; set; }
        public bool IsEdit { get; set; }
    }
    public class AddOrEditModelRequest
    {
        public ModelModel ModelData { get; set; }
        public bool IsEdit { get; set; }
    }
    public class AddOrEditSubModelRequest
    {
        public SubModelModel SubModelData { get; set; }
        public bool IsEdit { get; set; }
    }
    public class AddOrEditColorRequest
    {
        public ColorModel ColorData { get; set; }
        public MultiLanguageVariantDataModel MLData { get; set; }
        public string OldPath { get; set; }
        public bool IsEdit { get; set; }
    }
    public class AddOrEditQualityType
    {
        public QualityTypeModel QualityTypeData { get; set; }
        public MultiLanguageVariantDataModel MLData { get; set; }
        public string OldPath { get; set; }
        public bool IsEdit { get; set; }
    }
    public class AddOrEditPartType
    {
        public PartTypeModel PartTypeData { get; set; }
        public MultiLanguageVariantDataModel MLData { get; set; }
        public string OldPath { get; set; }
        public bool IsEdit { get; set; }
    }
    public class AddOrEditProductCategoryRequestArgs
    {
        public CategoriesModel Category { get; set; }
        public MultiLanguageVariantDataModel MLData { get; set; }
        public string OldPath { get; set; }
        public bool IsEdit { get; set; }
    }
    /// <summary>
    /// Carries three filter forms at once: a list of name and value filters, a VariablesModel and a
    /// VariablesFilter; any of them may be null.
    /// </summary>
    public class CustomerProductsFiltersRequestArgs
    {
        public int CustomerID { get; set; }
        public List<CustomerProductsFilter> Filters { get; set; }
        public VariablesModel variablesFilters { get; set; }
        public VariablesFilter ProductManagementFilters { get; set; }
        public Request.SortRequest SortData { get; set; }
        public bool FeaturedOnly { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
    }
    /// <summary>
    /// Holds both an ID and a FieldName for the sort key; IsDescending is false when omitted.
    /// </summary>
    public class SortRequest
    {
        public int ID { get; set; }
        public string FieldName { get; set; }
        public bool IsDescending { get; set; }
    }
    /// <summary>
    /// Each list is null unless the sender fills it, and a null list is a different value from an
    /// empty one.
    /// </summary>
    public class VariablesFilter
    {
        public List<BrandModel> Var_Brands { get; set; }
        public List<ModelModel> Var_Models { get; set; }
        public List<SubModelModel> Var_Submodels { get; set; }
        public List<QualityTypeModel> Var_Qualities { get; set; }
        public List<PartTypeModel> Var_Parttypes { get; set; }
        public List<ColorModel> Var_Colors { get; set; }
        public List<CategoriesModel> Var_Categories { get; set; }
        public List<PublishStatusModel> Status { get; set; }
    }
}
