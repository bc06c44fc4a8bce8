/*
 * Nests a cart as orders that hold lines of product ID, name and quantity. Both lists start empty
 * rather than null, so a fresh object can be iterated or added to at once.
 */
using System.Collections.Generic;

namespace LanneVan.Models
{
    public class CustomerCartModel
    {
        public List<CustomerCartOrderModel> Orders { get; set; } = new List<CustomerCartOrderModel>();
    }

    public class CustomerCartOrderModel
    {
        public int ID { get; set; }
        public List<CustomerCartLineModel> CartLines { get; set; } = new List<CustomerCartLineModel>();
    }

    public class CustomerCartLineModel
    {
        public int ProductID { get; set; }
        public string Name { get; set; }
        public int Quantity { get; set; }
    }
}
