/*
 * Describes parts catalogue lookups (part types, brands, models and sub-models) as plain get/set
 * data with no logic. Models point to a brand through BrandID and sub-models to a model through
 * ModelID, and each also carries the parent names as text. Sortable attributes pair a property
 * with a display label and a flag, and in each class here exactly one property carries true.
 */
using Tellenex.Xam.Core.Attributes;

namespace LanneVan.Models
{
    public class PartTypeModel
    {
        [Sortable("Create Date",true)]
        public int ID { get; set; }
        [Sortable("Name", false)]
        public string Name { get; set; }

        public string Code { get; set; }

        /// <summary>
        /// IsPublished, IsDeleted and IsShownHomePage are nullable, so null is a third state next
        /// to true and false. CategoryID may likewise be absent.
        /// </summary>
        public bool? IsPublished { get; set; }

        public bool? IsDeleted { get; set; }

        public int? CategoryID { get; set; }

        public bool? IsShownHomePage { get; set; }

        public string PartTypeIcon { get; set; }

        public string PartTypeImage { get; set; }
        [Sortable("Category", false)]
        public string Category { get; set; }
    }

    public class BrandModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        [Sortable("Name", false)]
        public string Name { get; set; }

        public string Code { get; set; }

        public bool? IsPublished { get; set; }

        public bool? IsDeleted { get; set; }

        public bool? IsShownHomePage { get; set; }

        public string BrandIcon { get; set; }

        public string BrandImage { get; set; }

        public int? CategoryID { get; set; }
    }

    public class ModelModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }

        /// <summary>
        /// BrandID is nullable, so a model may have no brand key while Brand still holds a name
        /// string or null.
        /// </summary>
        public int? BrandID { get; set; }
        [Sortable("Name", false)]
        public string Name { get; set; }

        public string Code { get; set; }

        public bool? IsPublished { get; set; }

        public bool? IsDeleted { get; set; }

        public string ModelIcon { get; set; }
        [Sortable("Brand Name", false)]
        public string Brand { get; set; }

        public int? CategoryID { get; set; }

        public bool? IsShownHomePage { get; set; }
    }

    public class SubModelModel
    {
        [Sortable("Create Name", true)]
        public int ID { get; set; }

        /// <summary>
        /// ModelID is nullable. The Model and Brand strings sit beside it as separate sortable
        /// labels, so both names are available without looking anything up.
        /// </summary>
        public int? ModelID { get; set; }
        [Sortable("Name", false)]
        public string Name { get; set; }

        public string Code { get; set; }

        public bool? IsPublished { get; set; }

        public bool? IsDeleted { get; set; }

        public string SubModelIcon { get; set; }
        [Sortable("Model Name", false)]
        public string Model { get; set; }
        [Sortable("Brand Name", false)]
        public string Brand { get; set; }

        public int? CategoryID { get; set; }

        public bool? IsShownHomePage { get; set; }
    }
}
