/*
 * A response that returns one category model on top of the base status fields.
 */
namespace LanneVan.Models.Response
{
    public class CategoryTypeResponse : BaseApiResponse
    {
        public CategoriesModel Category { get; set; }
    }
}
