/*
 * Response that adds a single search history model to the shared BaseApiResponse members.
 */
namespace LanneVan.Models.Response
{
    public class SearchHistoryResponse : BaseApiResponse
    {
        public SearchResponseModel SearchHistory { set; get; }
    }
}
