/*
 * Wraps one bazaar model with an IsEdit flag that defaults to false.
 */
namespace LanneVan.Models.Request
{
    public class AddOrEditBazaarRequest
    {
        public BazaarModel Bazaar { set; get; }
        public bool IsEdit { set; get; }
    }
}
