/*
 * A search response that returns its matching items as a list of product models.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class SearchResultItemResponse : BaseApiResponse
    {
        public List<ProductModel> SearchItems { get; set; }
    }
}
