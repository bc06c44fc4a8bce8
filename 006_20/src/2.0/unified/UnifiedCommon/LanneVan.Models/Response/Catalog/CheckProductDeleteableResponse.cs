/*
 * A response that reports, through CanDeleteable, whether a product can be deleted.
 */
namespace LanneVan.Models.Response
{
    public class CheckProductDeleteableResponse : BaseApiResponse
    {
        public bool CanDeleteable { get; set; }
    }
}
