/*
 * Tender order states from creation to stock, with All first at zero.
 */
namespace LanneVan
{
    public enum TenderOrderStatus
    {
        All,
        OrderCreated,
        ItemsShipped,
        ItemsReceived,
        EnteringStock,
        AddedToStock
    }
}
