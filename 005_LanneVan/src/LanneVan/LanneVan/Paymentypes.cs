/*
 * Payment method identifiers numbered 1 to 6. No member has the value zero.
 */
namespace LanneVan
{
    public enum Paymentypes
    {
        CustomerAccount = 1,
        Creditcard = 2,
        Wiretransfer = 3,
        Localbanktransfer = 4,
        Cashondelivery = 5,
        Payonstore = 6
    }
}
