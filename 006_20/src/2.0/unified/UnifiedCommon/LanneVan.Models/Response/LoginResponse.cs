
namespace LanneVan.Models.Response
{
    /// <summary>
    /// Login Response Arguments
    /// </summary>
    public class LoginResponse : BaseApiResponse
    {
        /// <summary>
        /// User data returned by login; null when left unassigned.
        /// </summary>
        public UserModel UserData { get; set; }
    }
}
