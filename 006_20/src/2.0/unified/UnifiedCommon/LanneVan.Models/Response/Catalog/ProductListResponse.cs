/*
 * Catalog product responses: a paged product list, a single product's detail, and a list of
 * product references. Each adds one payload to the status fields of BaseApiResponse.
 */
using System.Collections.Generic;
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class ProductListResponse : BaseApiResponse
    {
        public PagedProductListModel Products { get; set; }
    }

    public class ProductDetailResponse : BaseApiResponse
    {
        public ProductModel Product { get; set; }
    }

    public class ProductReferenceListResponse : BaseApiResponse
    {
        public List<ProductReferenceModel> ProductsReferences { get; set; }
    }
}
