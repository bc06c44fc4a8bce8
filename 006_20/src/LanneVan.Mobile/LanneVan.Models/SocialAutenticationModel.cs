/*
 * Holds a user profile from a social sign-in, with scheme name and identifier, names, photo link
 * and email, all as strings.
 */
namespace LanneVan.Models
{
    public class SocialAutenticationModel
    {
        public string SchemeID { get; set; }

        public string Name { get; set; }

        public string LastName { get; set; }

        public string GoodName { get; set; }

        public string PhotoURL { get; set; }

        public string Email { get; set; }

        public string Scheme { get; set; }
    }
}
