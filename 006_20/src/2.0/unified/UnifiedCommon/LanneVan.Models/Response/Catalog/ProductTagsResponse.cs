/*
 * Adds a ProducTags list of ProductTagsModel to BaseApiResponse's status fields.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class ProductTagsResponse : BaseApiResponse
    {
        public List<ProductTagsModel> ProducTags { get; set; }
    }
}
