/*
 * Carries one SubModelModel, the type SubModelListResponse returns as a list.
 */
namespace LanneVan.Models.Response
{
    public class SubModelResponse : BaseApiResponse
    {
        public SubModelModel SubModel { get; set; }
    }
}
