/*
 * Defines two catalogue lookups, colours and quality types, as plain data. Each sorts ID under
 * "Create Date" flagged true and Name under "Name".
 */
using Tellenex.Xam.Core.Attributes;

namespace LanneVan.Models
{
    public class ColorModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        [Sortable("Name", false)]
        public string Name { get; set; }

        public string Code { get; set; }

        public string Hex { get; set; }

        /// <summary>
        /// Unlike in QualityTypeModel, CategoryID and IsShownHomePage are non-nullable here, so
        /// they default to 0 and false.
        /// </summary>
        public int CategoryID { get; set; }

        public bool IsShownHomePage { get; set; }
    }

    public class QualityTypeModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        [Sortable("Name", false)]
        public string Name { get; set; }

        public string Code { get; set; }

        public bool? IsPublished { get; set; }

        public string QualityIcon { get; set; }

        public int? CategoryID { get; set; }

        public bool? IsShownHomePage { get; set; }
    }
}
