/*
 * A response that carries a SearchQRCodeModel in a member named InvestingItem.
 */
namespace LanneVan.Models.Response
{
    public class SearchQRCodeResponse : BaseApiResponse
    {
        public SearchQRCodeModel InvestingItem { get; set; }
    }
}
