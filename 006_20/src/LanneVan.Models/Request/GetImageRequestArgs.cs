/*
 * Request arguments that carry only an account ID.
 */
namespace LanneVan.Models.Request
{
    public class GetImageRequestArgs
    {
        public int AccountID { get; set; }
    }
}
