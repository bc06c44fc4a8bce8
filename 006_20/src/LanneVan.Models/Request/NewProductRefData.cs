/*
 * Bundles everything needed to create one product reference in a single request: reference data,
 * base product data, price, dimensions, a category list and a minimum order count.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Request
{
    public class NewProductRefData
    {
        public ProductReferenceModel ProductReferanceData { get; set; }
        public ProductModel ProductData { get; set; }
        public ProductPriceEditModel ProductPrice { get; set; }
        public ProductDimensionsModel ProductDimensions { get; set; }
        public List<Models.ProductCategoriesModel> ProductCategories { get; set; }
        public int MinOrder { get; set; }
    }
}
