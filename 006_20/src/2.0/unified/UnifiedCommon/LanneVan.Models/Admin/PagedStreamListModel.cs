/*
 * Holds one page of stream items together with the total item count, the current page number and
 * the page size.
 */
using System.Collections.Generic;

namespace LanneVan.Models
{
    public class PagedStreamListModel
    {
        public int ItemsCount { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public List<StreamModel> Stream { get; set; }
    }
}
