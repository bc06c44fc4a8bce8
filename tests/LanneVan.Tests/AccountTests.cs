/*
 * End-to-end tests of the account area. Each test opens an AppSession, which is the app plus its
 * own server, and drives the UI through app.Driver by element names or visible texts. It then
 * checks both the screen dump in app.Screen and the server's data in app.Store. UI tests sign in
 * as the customer first. The last two tests call App.RestBridge directly on a guest session to
 * collect the server's refusal codes from StatusDesc. Saves, navigation and toasts finish
 * asynchronously, so results are awaited with Driver.WaitFor or WaitForText, and the screen dump
 * is passed as the failure message.
 */
using System;
using System.IO;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages;
using LanneVan.Pages.Account;
using LanneVan.Pages.Common.Feedback;
using Xunit;

namespace LanneVan.Tests
{
    public class AccountTests
    {
        /// <summary>
        /// Opens an entry of the More tab. The tab label is tapped first so that the entry's
        /// element is on screen when it is looked up by name.
        /// </summary>
        static void More(AppSession app, string button)
        {
            app.Driver.Tap("lblMore");
            app.Driver.Tap(button);
        }

        /// <summary>
        /// Waits up to ten seconds for a text, typically a toast, to leave the screen, and fails
        /// with the dump otherwise. Tests call it before the next tap or text check so a toast
        /// still shown cannot match or cover it.
        /// </summary>
        static void WaitToastGone(AppSession app, string text) =>
            Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains(text), TimeSpan.FromSeconds(10)), app.Screen);

        [Fact]
        public void EditProfileUpdatesTheServerAndTheMoreTab()
        {
            // The constructor signs in and waits for the home page, so the More tab is reachable
            // at once.
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                More(app, "AccountInfo");
                // The dump shows an element as its name followed by its quoted value, so this
                // checks that the stored first name was loaded into the field before it is
                // overwritten.
                Assert.Contains("txtEmployeeFirstName \"Cem\"", app.Screen);
                app.Driver.Type("txtEmployeeFirstName", "Can");
                app.Driver.Type("txtJobTitle", "Buyer");
                app.Driver.Type("txtWhatsApp", "+1 555 0199");
                app.Driver.Tap("btnSave");
                // Saving shows a confirmation text and then returns to MMHomeV2. The header label
                // is checked only once that page is on top, because before then the dump may still
                // show the edit form.
                Assert.True(app.Driver.WaitForText("Profile updated"), app.Screen);
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is MMHomeV2), app.Screen);
                // The header joins the new first name with the unchanged surname, so the More tab
                // reflects the edit without a restart.
                Assert.Contains("lblNameSurname \"Can Customer\"", app.Screen);
                // Account 2 is the signed-in customer's record on the server. Comparing one tuple
                // checks that all three edited fields reached the server and not just the page.
                var account = app.Store.FindAccount(2).Account;
                Assert.Equal(("Can", "Buyer", "+1 555 0199"), (account.Name, account.JobTitle, account.PhoneWhatsApp));
            }
        }

        [Fact]
        public void AvatarFromPresetsAndFromTheCamera()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                // Tapping the avatar on the More tab opens the avatar dialog, which is recognised
                // by its title text.
                app.Driver.Tap("lblMore");
                app.Driver.Tap("imgAvatar2");
                Assert.True(app.Driver.WaitForText("Dialog.Title.AvatarChange"), app.Screen);
                // Picking a preset and saving stores the preset's name as the account's avatar on
                // the server. The app's logged-in user then holds the same value.
                app.Driver.Tap("imgAvatar");
                app.Driver.Tap("Button.Save");
                Assert.True(app.Driver.WaitFor(() => app.Store.FindAccount(2).Account.Avatar == "Avatar0"), app.Screen);
                Assert.Equal("Avatar0", App.LoggedUser.Account.Avatar);

                // A uniquely named temporary file holds a few bytes for the camera step to return.
                // The GUID keeps separate runs from sharing a file.
                var photo = Path.Combine(Path.GetTempPath(), "avatar-" + Guid.NewGuid().ToString("N") + ".jpg");
                File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 });
                app.Driver.Tap("imgAvatar2");
                app.Driver.Tap("btnCaptureImage");
                // Photo hands the file to the capture started by btnCaptureImage. The test fails
                // at once if it reports false, instead of timing out later.
                Assert.True(app.Driver.Photo(photo), app.Screen);
                app.Driver.Tap("Button.Save");
                // Uploads are kept per account ID. The server must store the bytes unchanged, and
                // the user's avatar switches from a preset name to a path built from the account
                // ID, here 2.jpg.
                Assert.True(app.Driver.WaitFor(() => app.Store.AvatarImages.ContainsKey(2)), app.Screen);
                Assert.Equal(File.ReadAllBytes(photo), app.Store.AvatarImages[2]);
                Assert.EndsWith("/Assets/Avatars/2.jpg", App.LoggedUser.Account.Avatar);
                // The file is deleted only after the byte comparison above, which reads it again.
                File.Delete(photo);
            }
        }

        [Fact]
        public void AddressesAreAddedMadeDefaultAndDeleted()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                // The customer starts with one address, 12 Pine Street, titled Home. It is address
                // 1 and the default, as the later steps show.
                More(app, "MyAddresses");
                Assert.Contains("12 Pine Street", app.Screen);
                app.Driver.Tap("Button.New");
                app.Driver.Type("txtTitle", "Office");
                app.Driver.Type("txtContactName", "Cem");
                app.Driver.Type("txtAddress1", "5 Harbour Road");
                // Country, province and city are picked in this order. The server's city lookup is
                // keyed by both country and province, as GetCities in the rules test shows.
                app.Driver.Pick("cmbCountry", "Türkiye");
                app.Driver.Pick("cmbProvince", "İstanbul");
                app.Driver.Pick("cmbCity", "Kadıköy");
                app.Driver.Type("txtPostCode", "34710");
                app.Driver.Tap("Button.Save");
                // Saving returns to the MyAddress list. The wait needs both that page and the new
                // city, so it does not pass while the form is still on top.
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is MyAddress && app.Screen.Contains("Kadıköy")), app.Screen);
                var office = app.Store.Addresses.Single(x => x.Title == "Office");
                // The stored record holds owner account 2, country ID 2, city ID 2, the post code
                // parsed to the number 34710, and IsDefault false, since the form never asked for
                // default.
                Assert.Equal((2, 2, 2, 34710, false), (office.AccountID, office.CountryID.Value, office.CityID.Value, office.PostCode, office.IsDefault.Value));
                WaitToastGone(app, "Dialog.UpdateSuccess");

                // The address row is selected by its title. SetDefault then moves the flag: the
                // new address becomes default and address 1 loses it, so the account keeps a
                // single default.
                app.Driver.Tap("Office");
                app.Driver.Tap("Button.SetDefault");
                // office is the object held in the Store's list, so this wait relies on the server
                // changing that same object's flag.
                Assert.True(app.Driver.WaitFor(() => office.IsDefault == true), app.Screen);
                Assert.False(app.Store.Addresses.Single(x => x.ID == 1).IsDefault.Value);
                WaitToastGone(app, "Form.DefaultChanged");

                // Home is address 1's title. Deleting asks for confirmation. The list stops
                // showing the address, but the server keeps the row and marks it IsDeleted.
                app.Driver.Tap("Home");
                app.Driver.Tap("Button.Delete");
                app.Driver.Tap("OK");
                Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("12 Pine Street")), app.Screen);
                Assert.True(app.Store.Addresses.Single(x => x.ID == 1).IsDeleted);
            }
        }

        [Fact]
        public void SettingsKeepTheTrackingChoiceAndChangeTheCurrency()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                More(app, "Settings");
                // Tracking starts on. A single tap turns it off both in the app's Settings and in
                // App Center analytics, whose async check is read synchronously through Result.
                Assert.Contains("swAppTracking \"on\"", app.Screen);
                app.Driver.Tap("swAppTracking");
                Assert.False(Settings.AppTrackingEnabled);
                Assert.False(Microsoft.AppCenter.Analytics.Analytics.IsEnabledAsync().Result);

                // Choosing a currency and applying it saves currency ID 2 on the server account
                // and in the logged-in user. The Settings button label then shows the code in
                // brackets.
                app.Driver.Tap("btnCurrency");
                Assert.True(app.Driver.WaitForText("Türk Lirası"), app.Screen);
                app.Driver.Tap("Türk Lirası");
                app.Driver.Tap("Apply");
                Assert.True(app.Driver.WaitForText("btnCurrency [TRY]"), app.Screen);
                Assert.Equal(2, app.Store.FindAccount(2).Account.DefaultCurrencyID);
                Assert.Equal("TRY", App.LoggedUser.Currency.Code);
                // Back leaves Settings so the tab bar is reachable. The Products tab then prints
                // prices converted and in Turkish number format, with a dot for thousands and a
                // comma for decimals.
                app.Driver.Back();
                app.Driver.Tap("lblProducts");
                Assert.True(app.Driver.WaitForText("₺1.121,25"), app.Screen); // iPhone 12 Battery, 34.50 at 32.5
            }
        }

        [Fact]
        public void NotificationsAreReadAndDeleted()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                // The customer starts with one counted notification. Deleting the shipped one
                // brings the count to 0, so that notification is the one being counted.
                Assert.Equal(1, App.LoggedUser.NotificationsCount);
                More(app, "Notifications");
                Assert.Contains("Welcome to LanneVan", app.Screen);
                app.Driver.Tap("Your order has shipped");
                Assert.True(app.Driver.WaitForText("lblTitle \"Your order has shipped\""), app.Screen);
                // Deleting removes notification 1 from the Store's list entirely instead of
                // flagging it. The app's count drops from 1 to 0 at the same time.
                app.Driver.Tap("Button.Delete");
                Assert.True(app.Driver.WaitForText("Item Deleted"), app.Screen);
                Assert.DoesNotContain(app.Store.Notifications, x => x.ID == 1);
                Assert.Equal(0, App.LoggedUser.NotificationsCount);
                WaitToastGone(app, "Item Deleted");
                // The welcome notice is opened and closed without deleting it, so it remains as
                // the single notification left for account 2.
                app.Driver.Tap("Welcome to LanneVan");
                app.Driver.Tap("Button.Close");
                Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("lblTitle")), app.Screen);
                Assert.Single(app.Store.Notifications, x => x.AccountID == 2);
            }
        }

        [Fact]
        public void NewsShowsWhatTheUsersGroupsMaySeeAndOpensAnItem()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                // The customer's news list leaves out the supplier price item but shows the other
                // news, which opens to its full content.
                More(app, "News");
                Assert.DoesNotContain("Supplier price review", app.Screen);
                app.Driver.Tap("New Galaxy parts in stock");
                Assert.True(app.Driver.WaitForText("lblContent \"Screens and back covers for the Galaxy S10 range are now in stock.\""), app.Screen);
                app.Driver.Tap("Button.Close");
            }
            // A second AppSession builds its own server and preferences folder, so nothing from
            // the customer's session carries over. The supplier's list then includes the item the
            // customer could not see.
            using (var app = new AppSession(AppSession.Supplier, AppSession.SupplierPassword))
            {
                More(app, "News");
                Assert.Contains("Supplier price review", app.Screen);
            }
        }

        [Fact]
        public void FaqOpensTheAnswer()
        {
            // No sign-in is done, so the FAQ is reached as a guest.
            using (var app = new AppSession())
            {
                More(app, "FAQ");
                app.Driver.Tap("Can I return a part?");
                Assert.True(app.Driver.WaitForText("Unused parts can be returned within 14 days."), app.Screen);
                app.Driver.Tap("Button.Close");
            }
        }

        [Fact]
        public void FeedbackIsSentAndItsThreadFollowed()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                More(app, "Feedback");
                // Saving an empty form keeps NewFeedback on top and shows Required messages
                // instead of sending anything.
                app.Driver.Tap("Button.New");
                app.Driver.Tap("btnsave");
                Assert.IsType<NewFeedback>(app.Driver.TopPage);
                Assert.Contains("Required", app.Screen);
                app.Driver.Type("txtTitle", "Late delivery");
                app.Driver.Type("txtMessage", "My order is late");
                app.Driver.Pick("cmbType", "Problem");
                app.Driver.Tap("btnsave");
                // Saving asks for confirmation. Yes sends the ticket and returns to FeedbackList,
                // where the new title must appear.
                app.Driver.Tap("Yes");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is FeedbackList && app.Screen.Contains("Late delivery")), app.Screen);
                var feedback = app.Store.Feedbacks.Single(x => x.Title == "Late delivery");
                Assert.Equal((2, "Problem"), (feedback.AccountID, feedback.FeedbackType));
                // StartsWith lets the stored message carry text after what was typed. The ticket
                // must hold exactly one message.
                Assert.StartsWith("My order is late", feedback.FeedbackMessages.Single().Message);
                WaitToastGone(app, "Dialog.ItemsAdded");

                app.Driver.Tap("Missing invoice");
                Assert.True(app.Driver.WaitForText("We sent it again to your e-mail address."), app.Screen);
                app.Driver.Type("txtEditor", "Thanks, got it");
                app.Driver.Tap("btnSend");
                Assert.True(app.Driver.WaitForText("Thanks, got it"), app.Screen);
                Assert.Equal("Thanks, got it", app.Store.Feedbacks.Single(x => x.ID == 1).FeedbackMessages.Last().Message);
            }
        }

        [Fact]
        public void AddressRulesKeepOneDefaultAndRefuseIncompleteOrForeignAddresses()
        {
            using (var app = new AppSession())
            {
                // These calls skip the UI and talk to the server through the app's bridge. .Result
                // blocks on each one, and StatusDesc carries the refusal code.
                var rest = App.RestBridge;
                // An address with only an owner and a title is refused as InvalidAddress. Deleting
                // address 1 while claiming account 3 is refused as AddressNotFound, because the
                // address belongs to account 2. Neither call changes the store, which still holds
                // one address for account 2.
                Assert.Equal("InvalidAddress", rest.AddOreditAccountAddress(new AddOrEditAccountAddressRequest() { Address = new AccountAddresModel() { AccountID = 2, Title = "Empty" } }).Result.StatusDesc);
                Assert.Equal("AddressNotFound", rest.AddOreditAccountAddress(new AddOrEditAccountAddressRequest() { Address = new AccountAddresModel() { AccountID = 3, ID = 1 }, IsEdit = true, IsDelete = true }).Result.StatusDesc);
                Assert.Single(app.Store.Addresses, x => x.AccountID == 2);

                // Adding a new default for account 2 clears the old one's flag. In store order,
                // the old address reads false and the new one true.
                var added = rest.AddOreditAccountAddress(new AddOrEditAccountAddressRequest() { Address = new AccountAddresModel() { AccountID = 2, Address = "5 Harbour Road", CountryID = 2, IsDefault = true } }).Result;
                Assert.True(added.Success);
                Assert.Equal(new[] { false, true }, app.Store.Addresses.Where(x => x.AccountID == 2).Select(x => x.IsDefault.Value));
                // The added address is the last in the store. Deleting it, although it is the
                // current default, hands the flag back to address 1, so the account is not left
                // without a default.
                Assert.True(rest.AddOreditAccountAddress(new AddOrEditAccountAddressRequest() { Address = new AccountAddresModel() { AccountID = 2, ID = app.Store.Addresses.Last().ID }, IsEdit = true, IsDelete = true }).Result.Success);
                Assert.True(app.Store.Addresses.Single(x => x.ID == 1).IsDefault.Value);

                // ExpectedObject arrives as JSON tokens. Country 1 has a single province, and
                // country 2 with province 2 has a single city, each read by its Name.
                Assert.Equal("California", ((Newtonsoft.Json.Linq.JToken)rest.GetProvinces(new ProvienceRequest() { CountryID = 1 }).Result.ExpectedObject).Single().Value<string>("Name"));
                Assert.Equal("Kadıköy", ((Newtonsoft.Json.Linq.JToken)rest.GetCities(new CityRequest() { CountryID = 2, ProvinceID = 2 }).Result.ExpectedObject).Single().Value<string>("Name"));
            }
        }

        [Fact]
        public void FeedbackRulesRefuseEmptyClosedAndForeignTickets()
        {
            using (var app = new AppSession())
            {
                var rest = App.RestBridge;
                // Builds a message-only reply to feedback 1 from the given creator, so each case
                // below varies only the creator and the text.
                AddOrEditFeedbackRequestArgs Reply(int creator, string text) => new AddOrEditFeedbackRequestArgs()
                {
                    IsMessageOnly = true, CreatorID = creator, Feedback = new FeedbackModel() { ID = 1 }, FeedbackMessage = new FeedbackMessagesModel() { Message = text }
                };
                // A whitespace-only title is refused as InvalidFeedback even though a message is
                // supplied.
                Assert.Equal("InvalidFeedback", rest.AddorEditFeedback(new AddOrEditFeedbackRequestArgs() { CreatorID = 2, Feedback = new FeedbackModel() { Title = " ", TypeID = 1 }, FeedbackMessage = new FeedbackMessagesModel() { Message = "x" } }).Result.StatusDesc);
                // A whitespace-only reply is refused as EmptyMessage. Account 3 replying to
                // feedback 1, which belongs to the customer, gets FeedbackNotFound.
                Assert.Equal("EmptyMessage", rest.AddorEditFeedback(Reply(2, " ")).Result.StatusDesc);
                Assert.Equal("FeedbackNotFound", rest.AddorEditFeedback(Reply(3, "Hello")).Result.StatusDesc);
                // A reply from creator 1 is accepted. The ticket is then closed directly in the
                // store, and the customer's next reply is refused as FeedbackClosed.
                Assert.True(rest.AddorEditFeedback(Reply(1, "Closing this")).Result.Success);
                app.Store.Feedbacks.Single().IsClosed = true;
                Assert.Equal("FeedbackClosed", rest.AddorEditFeedback(Reply(2, "One more")).Result.StatusDesc);
                // The count of 3 is the two earlier messages plus the one accepted reply, so none
                // of the refused requests added a message.
                Assert.Equal(3, app.Store.Feedbacks.Single().FeedbackMessages.Count);
                // Account 3 owns no feedback, so its list comes back empty. An unknown
                // notification ID is refused as NotificationNotFound.
                Assert.Empty((System.Collections.Generic.List<FeedbackModel>)rest.GetFeedbacks(new GetFeedbackListRequestArgs() { AccountID = 3 }).Result.ExpectedObject);
                Assert.Equal("NotificationNotFound", rest.SetNotificationRead(new SetNotificationRequestArgs() { NotificationID = 99 }).Result.StatusDesc);
            }
        }
    }
}
