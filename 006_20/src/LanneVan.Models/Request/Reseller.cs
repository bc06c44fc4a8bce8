/*
 * Payloads for reseller requests: an account ID on its own, and reseller account data with an
 * IsEdit flag and a type ID.
 */
namespace LanneVan.Models.Request
{
    public class IniviationRequestArgs
    {
        public int AccountID { get; set; }
    }
    public class AddOrEditResellerArgs
    {
        public AccountModel ResellerData { get; set; }
        public bool IsEdit { get; set; }
        public int ResellerTypeID { get; set; }
    }
}
