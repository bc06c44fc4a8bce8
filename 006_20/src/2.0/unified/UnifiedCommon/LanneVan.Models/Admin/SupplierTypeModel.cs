/*
 * A lookup entry that pairs a supplier type ID with its name.
 */
namespace LanneVan.Models
{
    public class SupplierTypeModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
