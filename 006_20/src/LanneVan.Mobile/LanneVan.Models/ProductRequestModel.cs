/*
 * Describes product requests: a request header with company, creator, warehouse and status keys,
 * its line items linked through RequestID, and the list of request statuses. The fields after each
 * "Not DB Entities" comment carry display names for those keys.
 */
using System;

namespace LanneVan.Models
{
    public class ProductRequestItemsModel
    {
        public int ID { get; set; }

        public int RequestID { get; set; }

        public int ProductID { get; set; }

        /// <summary>
        /// ProductCount is nullable, so an item can name a product with no quantity set.
        /// </summary>
        public int? ProductCount { get; set; }

        // Not DB Entities

        public string ProductName { get; set; }
    }

    public class ProductRequestsModel
    {
        public int ID { get; set; }

        public int CompanyID { get; set; }

        public int CreatorID { get; set; }

        public int WarehouseID { get; set; }

        public int StatusID { get; set; }

        public bool IsTenderRequest { get; set; }

        public bool IsDeleted { get; set; }

        public DateTime CreatedDate { get; set; }

        public string Note { get; set; }

        // Not DB Entities

        public string CompanyName { get; set; }

        public string CreatorName { get; set; }

        public string Warehouse { get; set; }

        public string Status { get; set; }
    }

    public class ProductRequestStatusModel
    {
        public int ID { get; set; }

        public string Name { get; set; }
    }
}
