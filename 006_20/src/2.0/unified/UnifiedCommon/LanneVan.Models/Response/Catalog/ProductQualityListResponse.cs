/*
 * A response whose payload is a list of QualityTypeModel entries for products.
 */
using System.Collections.Generic;
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class ProductQualityResponse : BaseApiResponse
    {
        public List<QualityTypeModel> ProductQualities { get; set; }
    }
}
