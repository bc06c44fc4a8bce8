/*
 * Payloads for search: a paged product search for a customer, a lookup by QR code string, and
 * reading or saving a user's search history text. Each is a plain property bag with no logic.
 */
namespace LanneVan.Models.Request
{
    public class SearchProductRequestArgs
    {
        public int CustomerID { get; set; }
        public string SearchText { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
    }
    public class SearchItemsRequestArgs
    {
        public string QRCode { get; set; }
    }
    public class SearchHistoryRequestArgs
    {
        public int UserID { get; set; }
    }
    public class SaveSearchHistoryRequestArgs
    {
        public int UserID { get; set; }
        public string SearchText { get; set; }
    }
}
