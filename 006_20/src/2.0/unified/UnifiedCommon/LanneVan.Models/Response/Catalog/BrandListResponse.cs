/*
 * Adds a Brands list of BrandModel to BaseApiResponse's status fields.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class BrandsListResponse : BaseApiResponse
    {
        public List<BrandModel> Brands { get; set; }
    }
}
