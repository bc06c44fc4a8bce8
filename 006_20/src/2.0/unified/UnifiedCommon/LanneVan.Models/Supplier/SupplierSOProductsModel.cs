/*
 * A product offered by a supplier, with its name, brand, description, optional price, type ID and
 * part type. Flags mark whether it is deleted, whether an update was requested or applied, and
 * whether it was added to products. CreatedDate always holds a value, while UpdateDate is
 * nullable.
 */
using System;
using System.Collections.Generic;

namespace LanneVan.Models
{
    public class SupplierSOProductsModel
    {
        public int ID { get; set; }
        public int SupplierID { get; set; }
        public string Name { get; set; }
        public string Brand { get; set; }
        public string Description { get; set; }
        public decimal? Price { get; set; }
        public bool CanProvideMany { get; set; }
        public int ProductTypeID { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime CreatedDate { get; set; }
        public bool IsUpdateRequested { get; set; }
        public bool IsUpdated { get; set; }
        public DateTime? UpdateDate { get; set; }
        public bool IsAddedToProducts { get; set; }
        public string PartType { get; set; }
        public string SupplierName { get; set; }

        /// <summary>
        /// The images for this product, given as SupplierSOPImagesModel entries;
        /// FirstImageThumbPath below holds a single thumbnail path as a separate string.
        /// </summary>
        public List<SupplierSOPImagesModel> SpoImages { get; set; }
        public string FirstImageThumbPath { get; set; }
    }
}
