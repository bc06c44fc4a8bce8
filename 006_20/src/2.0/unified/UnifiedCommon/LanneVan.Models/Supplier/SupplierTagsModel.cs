/*
 * A named tag that belongs to one supplier through SupplierID.
 */
namespace LanneVan.Models
{
    public class SupplierTagsModel
    {
        public int ID { get; set; }
        public int SupplierID { get; set; }
        public string Name { get; set; }
    }
}
