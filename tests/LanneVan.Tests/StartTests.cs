using LanneVan.Pages;
using Xunit;

namespace LanneVan.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartSignsInAGuestAndOpensTheHomeTabs()
        {
            using (var app = new AppSession())
            {
                Assert.True(App.IsGuestUser);
                Assert.Contains("lblHome", app.Screen);
                Assert.Contains(app.Store.Accounts, a => a.IsGuest && a.Account.GUID.ToString() == App.GuestID);
            }
        }

        [Fact]
        public void SignInWithPasswordThenSignOut()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                Assert.Equal(AppSession.Customer, App.LoggedUser.Account.Email);
                app.Driver.Tap("lblMore");
                app.Driver.Tap("btnLogout");
                app.Driver.Tap("Yes");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is MMHomeV2 && App.IsGuestUser));
            }
        }
    }
}
