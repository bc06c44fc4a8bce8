/*
 * Request arguments for news lists and feedback threads: listing with sort and filter data,
 * reading messages, adding or editing, and setting status.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Request
{
    public class GetNewsListRequestArgs
    {
        public List<int> UserGroupIDs { get; set; }
    }

    public class GetFeedbackListRequestArgs
    {
        public int AccountID { set; get; }
        public int StatusID { get; set; }
        public bool IsAdmin { get; set; }
        public SortRequest SortData { get; set; }
        public FeedbackFilterModel Filter { get; set; }
    }

    public class GetFeedbackMessagesRequestArgs
    {
        public int FeedbackID { set; get; }
        public bool IsAdmin { set; get; }
    }

    public class AddOrEditFeedbackRequestArgs
    {
        /// <summary>
        /// IsMessageOnly, IsEdit and IsDelete are independent flags, and Feedback and
        /// FeedbackMessage are separate references, either of which may be null. The class leaves
        /// it to the receiver to decide which combination applies.
        /// </summary>
        public bool IsMessageOnly { get; set; }
        public bool IsEdit { set; get; }
        public bool IsDelete { get; set; }
        public int CreatorID { set; get; }
        public string CreatorName { set; get; }
        public FeedbackModel Feedback { get; set; }
        public FeedbackMessagesModel FeedbackMessage { set; get; }
    }

    public class SetFeedbackStatusRequestArgs
    {
        public int FeedbackID { set; get; }
        public int StatusID { set; get; }
        public bool IsDelete { set; get; }
    }
}
