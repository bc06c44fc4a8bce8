/*
 * Adds a PhotoPath string to the status fields inherited from BaseApiResponse.
 */
namespace LanneVan.Models.Response
{
    public class AccountPhotoResponse : BaseApiResponse
    {
        public string PhotoPath { get; set; }
    }
}
