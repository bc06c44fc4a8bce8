/*
 * Builds an account model from the logged-in user, or returns null.
 */
namespace LanneVan
{
    public partial class App
    {
        public static object UserDetails => LoggedUser == null ? null : new Models.AccountModel { ID = LoggedUser.AccountID, Name = LoggedUser.NameSurname };
    }
}
