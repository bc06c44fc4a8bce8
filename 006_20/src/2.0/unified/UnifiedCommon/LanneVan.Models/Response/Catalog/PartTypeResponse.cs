/*
 * Carries one PartTypeModel, the type PartTypeListResponse returns as a list.
 */
namespace LanneVan.Models.Response
{
    public class PartTypeResponse : BaseApiResponse
    {
        public PartTypeModel PartType { get; set; }
    }
}
