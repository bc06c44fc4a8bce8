/*
 * Plain data classes with no behaviour for the support side of the app: feedback threads with
 * their messages and a status and type filter, FAQ entries, news, notifications, admin statistics,
 * admin logs and feedback type lookups. FeedbackModel carries both a numeric ID and a display
 * string for its type and its status. Nothing here keeps each pair in step, so whoever fills the
 * model must set both.
 */
using System;
using System.Collections.Generic;
using Tellenex.Xam.Core.Attributes;

namespace LanneVan.Models
{
    public class FeedbackModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        [Sortable("Title", false)]
        public string Title { get; set; }
        public int TypeID { get; set; }
        public string FeedbackType { get; set; }
        public int StatusID { get; set; }
        public string FeedbackStatus { get; set; }
        public string CreatorName { get; set; }
        public DateTime CreatedDate { get; set; }
        /// <summary>
        /// Stored apart from StatusID; nothing here derives one from the other.
        /// </summary>
        public bool IsClosed { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null until assigned; code adding messages must create
        /// the list first.
        /// </summary>
        public List<FeedbackMessagesModel> FeedbackMessages { get; set; }
    }

    public class FeedbackMessagesModel
    {
        public int ID { get; set; }
        public int CreatorID { get; set; }
        public string CreatorName { get; set; }
        public string Message { get; set; }
        public DateTime CreatedDate { get; set; }
    }

    public class FeedbackFilterModel
    {
        public int StatusID { get; set; }
        public int TypeID { get; set; }
    }

    public class FaqModel
    {
        public int ID { get; set; }
        public string Question { get; set; }
        public string Answer { get; set; }
    }

    public class NewsModel
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
        public DateTime UpdateDate { get; set; }
    }

    public class NotificationsModel
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public DateTime NotificationDate { get; set; }
        public bool IsRead { get; set; }
    }

    /// <summary>
    /// Each count is an independent int that defaults to 0, and no member relates one to another,
    /// so for example OutofStockCount is not compared with StockCount here.
    /// </summary>
    public class AdminStatsModel
    {
        public int ProductsCount { get; set; }
        public int StockCount { get; set; }
        public int OutofStockCount { get; set; }
        public int SupplierCount { get; set; }
        public int CustomerCount { get; set; }
        public int ResellerCount { get; set; }
        public int TenderCount { get; set; }
        public int OfferCount { get; set; }
        public int SampleCount { get; set; }
        public int OrderCount { get; set; }
        public int OrderShippedCount { get; set; }
        public int OrderClosed { get; set; }
    }

    public class AdminLogsModel
    {
        public int ID { get; set; }
        public string ItemType { get; set; }
        public string LogText { get; set; }
        public DateTime LogDate { get; set; }
    }

    public class FeedbackTypesModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
