/*
 * Carries one ColorModel, the same type ColorListResponse returns as a list.
 */
namespace LanneVan.Models.Response
{
    public class ProductColorResponse : BaseApiResponse
    {
        public ColorModel Color { get; set; }
    }
}
