/*
 * Sample states from request to stock, with All first at value zero.
 */
namespace LanneVan
{
    public enum SampleStatus
    {
        All,
        Requested,
        Shipped,
        Received,
        EnteringStock,
        AddedToStock
    }
}
