/*
 * Holds a user ID, a name and an email as three strings, with no checks.
 */
namespace LanneVan.Models
{
    public class AppleAccount
    {
        public string UserId { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
    }
}
