/*
 * A supplier record tied to an account. The type, payment method and level are optional IDs, while
 * IsDeleted and Score always hold a value.
 */
namespace LanneVan.Models
{
    public class SupplierModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int? SupplierTypeID { get; set; }
        public int? TransactionPaymentMethodID { get; set; }// Satin alim odeme metodlari
        public int? LevelID { get; set; }
        public int AccountID { get; set; }
        public bool IsDeleted { get; set; }
        public int Score { get; set; }
        public bool? CanAdddProduct { get; set; }
    }
}
