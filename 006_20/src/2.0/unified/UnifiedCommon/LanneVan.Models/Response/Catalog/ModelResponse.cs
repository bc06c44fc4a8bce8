/*
 * Carries one ModelModel, the type ModelListResponse returns as a list.
 */
namespace LanneVan.Models.Response
{
    public class ModelResponse : BaseApiResponse
    {
        public ModelModel Model { get; set; }
    }
}
