/*
 * Response types for the stream, each extending BaseApiResponse: a paged stream model, the list of
 * stream types, and a list of comments.
 */
using LanneVan.Models;
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class GetStreamResponse : BaseApiResponse
    {
        public PagedStreamListModel Stream { get; set; }
    }

    public class GetStreamTypesResponse : BaseApiResponse
    {
        public List<StreamTypeModel> StreamTypes { get; set; }
    }

    public class GetStreamCommentsResponse : BaseApiResponse
    {
        public List<StreamCommentModel>Comments { set; get; }
    }
}
