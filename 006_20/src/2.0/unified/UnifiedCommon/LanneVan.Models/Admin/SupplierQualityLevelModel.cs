/*
 * A named quality level with an integer score.
 */
namespace LanneVan.Models
{
    public class SupplierQualityLevelModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int Score { get; set; }
    }
}
