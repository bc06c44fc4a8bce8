/*
 * Declares two BaseApiResponse subclasses, each adding one list: Feedbacks of FeedbackModel, and
 * FeedbackMessages of FeedbackMessagesModel, beside the inherited status fields.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// Feedback listeleme Response Arguments
    /// </summary>
    public class FeedbackListResponseArgs : BaseApiResponse
    {
        public List<FeedbackModel> Feedbacks { get; set; }
    }

    public class FeedbackMessagesListResponseArgs : BaseApiResponse
    {
        public List<FeedbackMessagesModel> FeedbackMessages { get; set; }
    }
}
