/*
 * Adds a News list of NewsModel to BaseApiResponse's status fields.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class NewsListResponseArgs : BaseApiResponse
    {
        public List<NewsModel> News { get; set; }
    }
}
