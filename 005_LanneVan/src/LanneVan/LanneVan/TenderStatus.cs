/*
 * Tender states: All, with value zero, and Initial, with value one.
 */
namespace LanneVan
{
    public enum TenderStatus
    {
        All,
        Initial
    }
}
