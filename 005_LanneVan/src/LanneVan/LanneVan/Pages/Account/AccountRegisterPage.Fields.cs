/*
 * Declares the control fields of the registration page: a back button, a brand label, five text
 * entries for names, email and a twice-typed password, and seven external sign-in buttons.
 */
using Tellenex.Xam.Controls;

namespace LanneVan.Pages.Account
{
    public partial class AccountRegisterPage
    {
        private ToolButton btnBackButton;
        private Label lblBrand;
        private ExtendedEntry txtFirstName;
        private ExtendedEntry txtLastName;
        private ExtendedEntry txtSignupEmail;
        private ExtendedEntry txtSignupPassword;
        private ExtendedEntry txtSignupPassword2;
        private ToolButton btnLogin_Apple;
        private ToolButton btnLogin_Google;
        private ToolButton btnLogin_Facebook;
        private ToolButton btnLogin_Microsoft;
        private ToolButton btnLogin_Yandex;
        private ToolButton btnLogin_Twitter;
        private ToolButton btnLogin_Instagram;
    }
}
