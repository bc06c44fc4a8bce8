/*
 * Carries one BrandModel, the type BrandsListResponse returns as a list.
 */
namespace LanneVan.Models.Response
{
    public class BrandResponse : BaseApiResponse
    {
        public BrandModel Brand { get; set; }
    }
}
