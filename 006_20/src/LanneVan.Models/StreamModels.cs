/*
 * Plain data classes with no logic for stream entries, their comments and supplier stream items. A
 * StreamModel can hold one StreamCommentModel as DefaultComment, while a comment refers back only
 * through the integer StreamID, not an object reference.
 */
using System;
using Tellenex.Xam.Core.Attributes;

namespace LanneVan.Models
{
    public class StreamModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        public int StreamTypeID { get; set; }
        public string StreamContent { get; set; }
        [Sortable("Product Name", false)]
        public string ProductName { get; set; }
        public int Rating { get; set; }
        public StreamCommentModel DefaultComment { get; set; }
        public DateTime CreatedAt { get; set; }
    }

    public class StreamCommentModel
    {
        public int ID { get; set; }
        public int StreamID { get; set; }
        public string UserName { get; set; }
        public string UserAvatar { get; set; }
        public string Comment { get; set; }
        public DateTime CommentDate { get; set; }
    }

    public class SupplierStreamModel
    {
        public StreamItemType ItemType { get; set; }
        /// <summary>
        /// Kept as a raw string; nothing in these classes parses it or checks it against ItemType.
        /// </summary>
        public string actualObjectJson { get; set; }
    }
}
