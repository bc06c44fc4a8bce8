/*
 * Drives the app end to end through an AppSession, whose Driver taps, types and waits on named
 * controls while its Store holds the server-side accounts, settings and mails that the assertions
 * read back. Each test builds its own session inside a using block, so the session is disposed
 * even when an assertion throws. Sign-in state is checked in two places: the app's static App and
 * Settings values, and the stored account records. Restart is used to show that a sign-in survives
 * a fresh start. Static values a test changes, such as the social identity or the developer flag,
 * are reset in finally blocks so later tests begin from their defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models.Request;
using LanneVan.Pages;
using LanneVan.Pages.Account;
using Xamarin.Essentials;
using Xunit;

namespace LanneVan.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartSignsInAGuestAndOpensTheHomeTabs()
        {
            // With no credentials the session is expected to start as a guest, and the guest ID
            // held by App must match the GUID of a guest account in the store, which ties the
            // client's state to a server record.
            using (var app = new AppSession())
            {
                Assert.True(App.IsGuestUser);
                Assert.Contains("lblHome", app.Screen);
                Assert.Contains(app.Store.Accounts, a => a.IsGuest && a.Account.GUID.ToString() == App.GuestID);
            }
        }

        [Fact]
        public void SignInWithPasswordIsKeptOverARestartThenSignOut()
        {
            // The session is opened with the customer's e-mail and password, so the app starts
            // already signed in.
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                Assert.Equal(AppSession.Customer, App.LoggedUser.Account.Email);
                // Restart must bring back the same user without a new sign-in, which shows the
                // credentials were persisted rather than held only in memory.
                app.Restart();
                Assert.False(App.IsGuestUser);
                Assert.Equal(AppSession.Customer, App.LoggedUser.Account.Email);
                app.Driver.Tap("lblMore");
                app.Driver.Tap("btnLogout");
                app.Driver.Tap("Yes");
                // Sign-out is confirmed with Yes, and the wait succeeds only once the home page is
                // on top and the app has fallen back to a guest.
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is MMHomeV2 && App.IsGuestUser));
                // Sign-out must also clear the persisted user name and the logged flag, not only
                // the in-memory user.
                Assert.True(string.IsNullOrEmpty(Settings.UserName));
                Assert.False(Settings.IsUserLogged);
            }
        }

        [Fact]
        public void ANewerMandatoryVersionSendsTheUserToTheStore()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                // The store is shared with the running server, so the two settings are changed
                // under its Sync lock; 999 serves as a version newer than the app's, and
                // IsMandatory makes the update one the user cannot skip.
                lock (app.Store.Sync)
                {
                    app.Store.Settings.Single(s => s.Key == "AndroidVersion").Value = "999";
                    app.Store.Settings.Single(s => s.Key == "IsMandatory").Value = "true";
                }
                // The test relies on the sign-out path reaching the version check, which is where
                // the mandatory prompt is expected to appear.
                app.Driver.Tap("lblMore");
                app.Driver.Tap("btnLogout");
                app.Driver.Tap("Yes");
                // The second argument of Assert.True is the failure message, so a timeout prints
                // the current screen from Show.
                Assert.True(app.Driver.WaitForText("A new version is required to continue."), app.Driver.Show());
                app.Driver.Tap("Update now");
                // The phone host records each request as a string, and one starting with store
                // opened shows the store was launched.
                Assert.True(app.Driver.WaitFor(() => LanneVan.Host.Phone.Requests.Any(r => r.StartsWith("store opened"))));
                // After sending the user to the store the app must stay on the intro page rather
                // than reach the home tabs.
                Assert.IsType<MMHomeV2_Into>(app.Driver.TopPage);
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedAndASocialAccountSignsIn()
        {
            using (var app = new AppSession())
            {
                var d = app.Driver;
                d.Tap("lblMore");
                d.Tap("Login");
                d.Type("txtLoginEmail", AppSession.Customer);
                d.Type("txtLoginPassword", "wrong");
                d.Tap("Login");
                // A wrong password must show the error and leave the app signed in as a guest.
                Assert.True(d.WaitForText("E-mail or password is wrong."), d.Show());
                d.Tap("OK");
                Assert.True(App.IsGuestUser);

                // WebAuthenticator.Identity supplies the id, names and e-mail that the Google
                // button's sign-in is expected to receive; it is static, so the finally block
                // resets it to null for the other tests even if the wait fails.
                WebAuthenticator.Identity = new Dictionary<string, string> { ["id"] = "g-42", ["name"] = "Gia", ["lastname"] = "Google", ["email"] = "gia@lannevan.example" };
                try
                {
                    d.Tap("btnLogin_Google");
                    Assert.True(d.WaitFor(() => d.TopPage is MMHomeV2 && !App.IsGuestUser), d.Show());
                }
                finally
                {
                    WebAuthenticator.Identity = null;
                }
                // The social id g-42 must be stored on exactly one account, carrying the e-mail
                // from the identity and the same ID the app now holds as logged user.
                var stored = app.Store.Accounts.Single(a => a.Account.SocialLoginID == "g-42");
                Assert.Equal("gia@lannevan.example", stored.Account.Email);
                Assert.Equal(stored.Account.ID, App.LoggedUser.AccountID);

                // After Restart the same account must be in use, and Assert.Single checks that the
                // restart did not create a second account with this e-mail.
                app.Restart();
                Assert.Equal(stored.Account.ID, App.LoggedUser.AccountID);
                Assert.Single(app.Store.Accounts, a => a.Account.Email == "gia@lannevan.example");
            }
        }

        [Fact]
        public void RegisterRefusesARegisteredEmailThenSignsTheNewAccountIn()
        {
            using (var app = new AppSession())
            {
                var d = app.Driver;
                d.Tap("lblMore");
                d.Tap("Login");
                d.Tap("Button.SignUp");
                d.Type("txtFirstName", "Nia");
                d.Type("txtLastName", "New");
                // Signing up with the seeded customer's e-mail must be refused and must leave
                // exactly one account with that address.
                d.Type("txtSignupEmail", AppSession.Customer);
                d.Type("txtSignupPassword", "secret1");
                d.Type("txtSignupPassword2", "secret1");
                d.Tap("Button.SignUp");
                Assert.True(d.WaitForText("This e-mail address is already registered."), d.Show());
                Assert.Single(app.Store.Accounts, a => a.Account.Email == AppSession.Customer);
                // The refusal message must leave the screen within ten seconds before the form is
                // retried; only the e-mail field is changed, so the names and passwords typed
                // earlier are reused.
                Assert.True(d.WaitFor(() => !d.Show().Contains("already registered"), TimeSpan.FromSeconds(10)));

                d.Type("txtSignupEmail", "nia@lannevan.example");
                d.Tap("Button.SignUp");
                Assert.True(d.WaitFor(() => d.TopPage is MMHomeV2 && !App.IsGuestUser), d.Show());
                var stored = app.Store.Accounts.Single(a => a.Account.Email == "nia@lannevan.example");
                // The store keeps the password as typed, so it can be compared directly with
                // secret1.
                Assert.Equal("secret1", stored.Password);
                Assert.Equal("Nia", stored.Account.Name);
                Assert.Equal(stored.Account.ID, App.LoggedUser.AccountID);
            }
        }

        [Fact]
        public void ForgotPasswordMailsANewOneThatSignsIn()
        {
            using (var app = new AppSession())
            {
                var d = app.Driver;
                d.Tap("lblMore");
                d.Tap("Login");
                // Forgot password is tried three ways in order: an empty field, an unknown e-mail
                // and the customer's own e-mail.
                d.Tap("lblForgotPassword");
                Assert.IsType<AccountResetPassword>(d.TopPage);
                d.Tap("btnSend");
                Assert.True(d.WaitForText("Please fill in the required fields."));
                d.Tap("OK");
                d.Type("txtEmail", "nobody@lannevan.example");
                d.Tap("btnSend");
                Assert.True(d.WaitForText("No account is registered with this e-mail address."));
                d.Tap("OK");
                // Neither refusal may send any mail.
                Assert.Empty(app.Store.Mails);

                d.Type("txtEmail", AppSession.Customer);
                d.Tap("btnSend");
                Assert.True(d.WaitForText("A new password has been sent to your e-mail address."));
                d.Tap("OK");
                // Exactly one mail is sent, to the customer, and the new password stored for the
                // account must differ from the old one and appear in the mail body.
                var mail = Assert.Single(app.Store.Mails);
                Assert.Equal(AppSession.Customer, mail.To);
                var password = app.Store.FindByEmail(AppSession.Customer).Password;
                Assert.NotEqual(AppSession.CustomerPassword, password);
                Assert.Contains(password, mail.Body);
                // Once the message is dismissed the app returns to the login page, where the
                // mailed password must sign in.
                Assert.True(d.WaitFor(() => d.TopPage is AccountLoginPage));
                d.Type("txtLoginEmail", AppSession.Customer);
                d.Type("txtLoginPassword", password);
                d.Tap("Login");
                Assert.True(d.WaitFor(() => d.TopPage is MMHomeV2 && !App.IsGuestUser), d.Show());
            }
        }

        [Fact]
        public void ForcedUpdateFromTheOperationMenuStoresTheProfile()
        {
            // admin holds the store's account object itself, so saved values are read straight
            // from it after each save.
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                var d = app.Driver;
                var admin = app.Store.FindByEmail(AppSession.Admin).Account;
                d.Tap("lblOps");
                d.Tap("Update profile");
                Assert.IsType<AccountForcedUpdate>(d.TopPage);
                // Show renders a field as its name in parentheses followed by its quoted value, so
                // this checks the form opens with the stored name.
                Assert.Contains("(Name) \"Ada\"", d.Show());

                // An empty name must block the save: no success message appears and the stored
                // name stays unchanged.
                d.Type("Name", "");
                d.Tap("Button.UpdateandContinue");
                Assert.DoesNotContain("Your information has been updated.", d.Show());
                Assert.Equal("Ada", admin.Name);

                d.Type("Name", "Adaline");
                d.Type("WeChatID", "ada-wc");
                d.Tap("Button.UpdateandContinue");
                Assert.True(d.WaitForText("Your information has been updated."), d.Show());
                d.Tap("OK");
                Assert.Equal("Adaline", admin.Name);
                Assert.Equal("ada-wc", admin.WeChat);

                // Going back after a save still asks whether to leave without saving, and
                // confirming returns to the home page.
                d.Back();
                Assert.True(d.WaitForText("Leave without saving?"));
                d.Tap("Yes");
                Assert.True(d.WaitFor(() => d.TopPage is MMHomeV2));
            }
        }

        [Fact]
        public void TenTapsOnTheVersionOpenTheServerChoiceAndTheAppRestartsOnIt()
        {
            using (var app = new AppSession())
            {
                var d = app.Driver;
                try
                {
                    d.Tap("lblMore");
                    // Ten taps on the hidden label must not open the server choice while the
                    // eleventh does, so the threshold lies above ten.
                    for (int i = 0; i < 10; i++)
                        d.Tap("lblHiddenButton");
                    Assert.DoesNotContain("Select server", d.Show());
                    d.Tap("lblHiddenButton");
                    Assert.True(d.WaitForText("Select server"), d.Show());
                    // Picking Local makes the app check the server before Apply, and applying
                    // restarts the app onto the home page.
                    d.Pick("cmbServer", "Local");
                    Assert.True(d.WaitForText("Server is good!"), d.Show());
                    d.Tap("Apply");
                    Assert.True(d.WaitFor(() => d.TopPage is MMHomeV2), d.Show());
                    // The session's Api address must now be both the saved developer server and
                    // the URI the app calls.
                    Assert.Equal(app.Api, Settings.DevSrv);
                    Assert.Equal(app.Api, Statics.ApiUri);
                    Assert.True(App.IsDeveloper);
                }
                finally
                {
                    // IsDeveloper is static and switched on by this flow, so it is reset even when
                    // an assertion fails.
                    App.IsDeveloper = false;
                }
            }
        }

        [Fact]
        public void ChangePasswordRefusesAWrongOldPassword()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                var d = app.Driver;
                var stored = app.Store.FindByEmail(AppSession.Customer);
                d.Tap("lblMore");
                d.Tap("ChangePassword");
                d.Type("txtOldPassword", "nope");
                d.Type("txtNewPassword", "NewPass1!");
                d.Type("txtNewPasswordConfirm", "NewPass1!");
                d.Tap("btnSave");
                Assert.True(d.WaitForText("The current password is wrong."));
                d.Tap("OK");
                Assert.Equal(AppSession.CustomerPassword, stored.Password);

                d.Type("txtOldPassword", AppSession.CustomerPassword);
                d.Tap("btnSave");
                Assert.True(d.WaitForText("Your password has been changed."), d.Show());
                Assert.Equal("NewPass1!", stored.Password);
                Assert.Equal("NewPass1!", Settings.Password);
            }
        }

        [Fact]
        public void AnInvitationCodeJoinsTheInvitingAccountOnce()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                var customer = app.Store.FindByEmail(AppSession.Customer);
                var supplier = app.Store.FindByEmail(AppSession.Supplier);
                // AcceptInvitation is called on the REST bridge directly, without the UI, and
                // .Result blocks until the reply arrives.
                var wrong = App.RestBridge.AcceptInvitation(new InvitationAcceptRequestArgs() { AccountID = customer.Account.ID, InvitationCode = "NO-SUCH" }).Result;
                Assert.False(wrong.Success);
                Assert.Equal("InvalidInvitationCode", wrong.StatusDesc);

                // Accepting SUPPLIER-JOIN copies the inviting supplier's account type and user
                // groups onto the customer.
                var accepted = App.RestBridge.AcceptInvitation(new InvitationAcceptRequestArgs() { AccountID = customer.Account.ID, InvitationCode = "SUPPLIER-JOIN" }).Result;
                Assert.True(accepted.Success);
                Assert.Equal(supplier.Account.TypeID, customer.Account.TypeID);
                Assert.Equal(supplier.UserGroupIDs, customer.UserGroupIDs);

                // The same code presented by another account must fail, so a code joins only one
                // account.
                var again = App.RestBridge.AcceptInvitation(new InvitationAcceptRequestArgs() { AccountID = app.Store.FindByEmail(AppSession.Reseller).Account.ID, InvitationCode = "SUPPLIER-JOIN" }).Result;
                Assert.False(again.Success);
            }
        }
    }
}
