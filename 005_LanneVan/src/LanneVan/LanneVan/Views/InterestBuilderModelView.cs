/*
 * Holds one list each for part types, brands, models, submodels, colours, qualities, categories
 * and publish statuses. The lists start empty and cannot be replaced. They are plain lists, so
 * changing them notifies no binding.
 */
using System.Collections.Generic;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class InterestBuilderModelView
    {
        public List<PartTypeModel> PartItemData { get; } = new List<PartTypeModel>();
        public List<BrandModel> BrandItemData { get; } = new List<BrandModel>();
        public List<ModelModel> ModelItemData { get; } = new List<ModelModel>();
        public List<SubModelModel> SubModelItemData { get; } = new List<SubModelModel>();
        public List<ColorModel> ColorItemData { get; } = new List<ColorModel>();
        public List<QualityTypeModel> QualityItemData { get; } = new List<QualityTypeModel>();
        public List<CategoriesModel> CategoryItemData { get; } = new List<CategoriesModel>();
        public List<PublishStatusModel> StatusItemData { get; } = new List<PublishStatusModel>();
    }
}
