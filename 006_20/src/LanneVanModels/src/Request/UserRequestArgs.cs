/*
 * Request arguments for login, social login, sign-up, password reset, forced update, profile
 * update and currency change, each a bag of auto-properties.
 */
namespace LanneVan.Models.Request
{
    public class LoginRequestArgs
    {
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// FirebaseToken stays null when not supplied; nothing here requires it.
        /// </summary>
        public string FirebaseToken { get; set; }
        public int AccountID { set; get; }
    }

    public class SocialLoginRequestArgs
    {
        public int AccountID { get; set; }
        public string FirebaseToken { get; set; }
        public string Channel { get; set; }
        public SocialAutenticationModel SocialUserData { set; get; }

    }

    /// <summary>
    /// Holds the same name, email and password members as RegistrationRequestArgs, plus a
    /// FirebaseToken.
    /// </summary>
    public class SingupAccountRequestArgs
    {
        public int AccountID { set; get; }
        public string FirebaseToken { set; get; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { set; get; }
    }

    public class ResetPasswordRequestArgs
    {
        public int UserID { set; get; }
        public string Username { get; set; }
    }

    public class ForcedUpdateRequestArgs
    {
        public int UserID{ get; set; }
        public string NameSurname { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// This class applies no format or length rule to Password or Email.
        /// </summary>
        public string Password { set; get; }
    }

    public class AccountUpdateRequestArgs
    {
        public int UserID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string JobTitle { get; set; }
        public string PhoneLand { get; set; }
        public string PhoneMobile { get; set; }
        public string PhoneWhatsApp { get; set; }
        public string WeChat { get; set; }
        /// <summary>
        /// IsRemoveReadonly is false unless a sender sets it.
        /// </summary>
        public bool IsRemoveReadonly { set; get; }
    }

    public class CurrencyUpdateRequest
    {
        public int UserID { get; set; }
        public int CurrencyID { get; set; }
    }
    
}
