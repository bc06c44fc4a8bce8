/*
 * Account kinds, each given an explicit number from 1 to 6.
 */
namespace LanneVan
{
    public enum AccountTypes
    {
        Internal = 1,
        Customer = 2,
        Supplier = 3,
        Distributor = 4,
        Shop = 5,
        Employee = 6
    }
}
