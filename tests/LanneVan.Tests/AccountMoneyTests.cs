/*
 * UI tests drive the app through an AppSession that logs in a seeded user, taps controls by name
 * or visible text, and checks both the rendered screen text (app.Screen) and the in-memory Store
 * behind App.RestBridge. Some tests seed data first, either through RestBridge calls or by editing
 * app.Store directly under its Sync lock. Each WaitFor or WaitForText assertion passes app.Screen
 * as its message, so a timeout reports what was on screen. Every session lives in a using block
 * and is disposed when its test ends.
 */
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages;
using LanneVan.Pages.Account;
using LanneVan.Pages.Common.Chat;
using LanneVan.Pages.Management.AccountGroups;
using LanneVan.Pages.Management.Accounting;
using LanneVan.Pages.Management.ExchangeRate;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LanneVan.Tests
{
    public class AccountMoneyTests
    {
        /// <summary>
        /// A user who starts with no company: the invitation test expects CompanyID 0 right after
        /// login and relies on that starting state.
        /// </summary>
        const string Newcomer = "newcomer@lannevan.example", NewcomerPassword = "Newcomer123!";

        /// <summary>
        /// Taps the "lblOps" menu, then its "Dashboard" entry, and waits until the top page is
        /// AdminHome; later taps assume the dashboard tabs are on screen.
        /// </summary>
        static void OpenDashboard(AppSession app)
        {
            app.Driver.Tap("lblOps");
            app.Driver.Tap("Dashboard");
            Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is AdminHome), app.Screen);
        }

        [Fact]
        public void DashboardTabsShowTheLedgerAndOpenATransaction()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                // Seeds a transfer of 10 in currency 1 from account 1 to account 3. The finance
                // tab later expects it as the incoming "$10.00 from ..." entry, and tapping it
                // opens the details page.
                Assert.True(App.RestBridge.AddBalanceToAccount(new AddBalanceRequestArgs { FromAccountID = 1, ToAccountID = 3, Debit = 10, CurrencyID = 1, TransactionTypeID = 2, Note = "Advance" }).Result.Success);
                OrderModel order;
                // Turns customer 2's cart into an order directly in the store, holding Sync
                // because the endpoint helpers read and write the same store. Product 3 is added,
                // and the transaction code is "LV" plus the ID padded to six digits (ID 7 gives
                // LV000007). The status becomes PaymentWaiting, and the cart is removed so it is
                // no longer an open cart.
                lock (app.Store.Sync)
                {
                    var cart = LanneVan.Api.CartEndpoints.CartOf(app.Store, 2);
                    LanneVan.Api.BuyingEndpoints.AddItem(app.Store, cart, new OrderDetailModel { ProductID = 3, OrderCount = 1 });
                    order = LanneVan.Api.CartEndpoints.CartView(app.Store, cart);
                    order.TransactionCode = "LV" + order.ID.ToString("D6");
                    order.StatusID = (int)OrderStatus.PaymentWaiting;
                    app.Store.Carts.Remove(2);
                    app.Store.Orders.Add(order);
                }
                // The wire payment for that order is expected to add the "$12.00 from ..." ledger
                // entry and the "Customer Order" line carrying the order's transaction code.
                Assert.True(App.RestBridge.PayWithIntlWire(new PayWithIntlWireRequestArgs { CustomerID = 2, OrderID = order.ID }).Result.Success);
                // A tender order for investing product 104 is expected to produce the "$255.00 to
                // ..." entry. Its code is read from the last tender order in the store to match
                // the "Tender Order" label.
                Assert.True(App.RestBridge.AddNewInvestingOrder(new NewInvestingOrderRequestArgs { InvestingID = 1, InvestingOfferID = 2, WareHouseID = 1, InvestingOrderProducts = new List<InvestingOrderProductsModel> { new InvestingOrderProductsModel { InvestingProductID = 104 } } }).Result.Success);
                var tenderOrder = app.Store.TenderOrders.Last().Code;
                OpenDashboard(app);
                app.Driver.Tap("lblFinance");
                Assert.True(app.Driver.WaitForText("$10.00 from Ada Admin"), app.Screen);
                Assert.DoesNotContain("lblNoHistory", app.Screen);
                Assert.Contains("\"$12.00 from Cem Customer\"", app.Screen);
                Assert.Contains("\"Customer Order" + order.TransactionCode + "\"", app.Screen);
                Assert.Contains("\"$255.00 to Sam Components Co\"", app.Screen);
                Assert.Contains("\"Tender Order" + tenderOrder + "\"", app.Screen);
                // The "$22.00" label equals the two incoming entries, 10 + 12, and "$255.00"
                // equals the single outgoing entry.
                Assert.Contains("Label \"$22.00\"", app.Screen);
                Assert.Contains("Label \"$255.00\"", app.Screen);
                // The tapped entry is the seeded transfer with TransactionTypeID 2, and its
                // details page is expected to read "Wire transfer".
                app.Driver.Tap("$10.00 from Ada Admin");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is TransactionDetails), app.Screen);
                Assert.True(app.Driver.WaitForText("Wire transfer"), app.Screen);
                app.Driver.Back();
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is AdminHome), app.Screen);
                // After going back, the More tab must still offer the logout button, which shows
                // the dashboard's tabs work after the round trip.
                app.Driver.Tap("lblMore");
                Assert.Contains("btnLogout", app.Screen);
            }
        }

        [Fact]
        public void MyAccountSwitchesDarkModeAndChangesTheLanguage()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                OpenDashboard(app);
                app.Driver.Tap("imgAvatar");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is MyAccount), app.Screen);
                Assert.Contains("lblNameSurname \"Ada Admin\"", app.Screen);
                Assert.Contains("swDarkMode \"off\"", app.Screen);
                // Toggling the switch changes Settings.ActiveTheme at once, with no save step in
                // between.
                app.Driver.Tap("swDarkMode");
                Assert.Equal("DarkTheme", Settings.ActiveTheme);

                app.Driver.Tap("btnLang");
                Assert.True(app.Driver.WaitForText("Türkçe"), app.Screen);
                // Cancelling the language picker must leave the stored LanguageID at 1.
                app.Driver.Tap("Cancel");
                Assert.Equal(1, app.Store.FindByEmail(AppSession.Admin).LanguageID);
                app.Driver.Tap("btnLang");
                Assert.True(app.Driver.WaitForText("Türkçe"), app.Screen);
                // Choosing Türkçe and applying returns to MMHomeV2 and stores LanguageID 2. The
                // tr-TR culture must then appear in three places: the logged user,
                // Settings.UserCulture and Statics.LanguageCash.
                app.Driver.Tap("Türkçe");
                app.Driver.Tap("Apply");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is MMHomeV2), app.Screen);
                Assert.Equal(2, app.Store.FindByEmail(AppSession.Admin).LanguageID);
                Assert.Equal(("tr-TR", "tr-TR"), (App.LoggedUser.Language.Culture, Settings.UserCulture));
                Assert.Equal("tr-TR", Statics.LanguageCash.Culture);
            }
        }

        [Fact]
        public void ANewcomerJoinsAnAccountWithAnInvitationCode()
        {
            using (var app = new AppSession(Newcomer, NewcomerPassword))
            {
                Assert.Equal(0, App.LoggedUser.CompanyID);
                app.Driver.Tap("lblMore");
                app.Driver.Tap("btnInvite");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is AccountInvitationCheck), app.Screen);
                app.Driver.Tap("btnAccept");
                // An empty code is rejected. The check accepts either the raw resource key or any
                // text containing "required" as the alert.
                Assert.True(app.Driver.WaitForText("Dialog.FillRequiredFields") || app.Screen.Contains("required"), app.Screen);
                app.Driver.Tap("OK");
                app.Driver.Type("txtInvitationCode", "NO-SUCH");
                app.Driver.Tap("btnAccept");
                Assert.True(app.Driver.WaitForText("The invitation code is not valid."), app.Screen);
                app.Driver.Tap("OK");
                // An unknown code must not attach the user to any company.
                Assert.Equal(0, app.Store.FindByEmail(Newcomer).CompanyID);
                // "SUPPLIER-JOIN" attaches the user to company 4 of type 3, checked on
                // App.LoggedUser. Afterwards the More tab no longer offers the invite button.
                app.Driver.Type("txtInvitationCode", "SUPPLIER-JOIN");
                app.Driver.Tap("btnAccept");
                Assert.True(app.Driver.WaitForText("Invitation accepted."), app.Screen);
                app.Driver.Tap("OK");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is MMHomeV2), app.Screen);
                Assert.Equal((4, 3), (App.LoggedUser.CompanyID, App.LoggedUser.CompanyTypeID));
                app.Driver.Tap("lblMore");
                Assert.DoesNotContain("btnInvite", app.Screen);
            }
        }

        [Fact]
        public void ChatPageShowsAndSendsMessages()
        {
            using (var app = new AppSession(AppSession.Supplier, AppSession.SupplierPassword))
            {
                app.Driver.Tap("lblOps");
                app.Driver.Tap("Home");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is LanneVan.Pages.Supplier.SupplierHome), app.Screen);
                // the chat tab's button is hidden (IsVisible="False", its column taken by More): run what its tap runs
                app.Driver.Ui.Invoke(() => ((LanneVan.Pages.Supplier.SupplierHome)app.Driver.TopPage).SwapTabs(4));
                Assert.True(app.Driver.WaitForText("Lin Wei"), app.Screen);
                app.Driver.Tap("Lin Wei");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ChatPage), app.Screen);
                Assert.Contains("Lin Wei", app.Driver.TopPage.Title);
                // The message is typed into the control named "editor" and sent. It must then
                // appear in the chat's rendered text.
                app.Driver.Type("editor", "Hello Lin");
                app.Driver.Tap("btnSend");
                Assert.True(app.Driver.WaitForText("Hello Lin"), app.Screen);
            }
        }

        [Fact]
        public void ExchangeRateIsEditedAndSaved()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                app.Driver.Tap("lblOps");
                app.Driver.Tap("Exchange rates");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ExchangeRatesListPage), app.Screen);
                Assert.True(app.Driver.WaitForText("Chinese Yuan"), app.Screen);
                app.Driver.Tap("Chinese Yuan");
                Assert.True(app.Driver.WaitForText("txtRate"), app.Screen);
                // Clearing the rate and saving must show the required-field toast and keep the
                // stored CNY rate at its seeded 7.1. The test waits for the toast page to close
                // before typing again.
                app.Driver.Type("txtRate", "");
                app.Driver.Tap("Button.Save");
                Assert.True(app.Driver.WaitForText("Form.FillRequiredField"), app.Screen);
                Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("ToastPage")), app.Screen);
                Assert.Equal(7.1m, app.Store.Currencies.Single(x => x.Code == "CNY").Rate);
                // A valid rate of 7.25 is saved to the store and shown again on the page.
                app.Driver.Type("txtRate", "7.25");
                app.Driver.Tap("Button.Save");
                Assert.True(app.Driver.WaitForText("Dialog.UpdateSuccess"), app.Screen);
                Assert.Equal(7.25m, app.Store.Currencies.Single(x => x.Code == "CNY").Rate);
                Assert.True(app.Driver.WaitForText("7.25"), app.Screen);
            }
        }

        [Fact]
        public void AccountGroupIsRenamedAndGivenADiscount()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                app.Driver.Tap("lblOps");
                app.Driver.Tap("Account groups");
                Assert.True(app.Driver.WaitForText("VIP"), app.Screen);
                app.Driver.Tap("VIP");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is AccountGroupEditPage), app.Screen);
                Assert.Contains("lblParent \"Customers\"", app.Screen);
                // An empty name is refused with the same required-field toast, and group 6 keeps
                // the name "VIP".
                app.Driver.Type("txtName", "");
                app.Driver.Tap("btnSave");
                Assert.True(app.Driver.WaitForText("Form.FillRequiredField"), app.Screen);
                Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("ToastPage")), app.Screen);
                Assert.Equal("VIP", app.Store.AccountGroups.Single(x => x.ID == 6).Name);
                app.Driver.Type("txtName", "VIP Gold");
                // The discount typed as "7.5" is stored as 7.5m and listed as "7.5%". The parent
                // group is expected to stay "Customers" after the edit.
                app.Driver.Type("txtDiscount", "7.5");
                app.Driver.Tap("btnSave");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is AccountGroupListPage), app.Screen);
                Assert.True(app.Driver.WaitForText("VIP Gold"), app.Screen);
                Assert.Contains("7.5%", app.Screen);
                var group = app.Store.AccountGroups.Single(x => x.ID == 6);
                Assert.Equal(("VIP Gold", 7.5m, "Customers"), (group.Name, group.DiscountPercent, group.ParentName));
            }
        }

        [Fact]
        public void CurrencyGroupLanguageAndLedgerRulesOfTheServer()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                var rest = App.RestBridge;
                // Local helper that builds a currency named after its code. An ID of 0 means a new
                // currency, and any other ID targets an existing one for edits.
                CurrencyModel Currency(string code, decimal? rate, int id = 0) => new CurrencyModel { ID = id, Name = code + " money", Code = code, Rate = rate };
                // Three rejected requests: a zero rate gives InvalidData, and editing unknown ID
                // 42 gives CurrencyNotFound. Lowercase "usd" gives CurrencyExists, so codes are
                // compared without case. None of them adds a currency, so the count stays 3.
                Assert.Equal("InvalidData", rest.AddOrEditCurrency(new AddOrEditCurrencyRequestArgs { Currency = Currency("EUR", 0) }).Result.StatusDesc);
                Assert.Equal("CurrencyNotFound", rest.AddOrEditCurrency(new AddOrEditCurrencyRequestArgs { Currency = Currency("EUR", 0.9m, 42), IsEdit = true }).Result.StatusDesc);
                Assert.Equal("CurrencyExists", rest.AddOrEditCurrency(new AddOrEditCurrencyRequestArgs { Currency = Currency("usd", 1m) }).Result.StatusDesc);
                Assert.Equal(3, app.Store.Currencies.Count);
                // Lowercase "eur" is stored as "EUR" with the next ID, 4. GetCurrencies is
                // expected to return it with its 0.92 rate.
                var added = rest.AddOrEditCurrency(new AddOrEditCurrencyRequestArgs { Currency = Currency("eur", 0.92m) }).Result;
                Assert.Equal((4, "EUR"), (((JToken)added.ExpectedObject).ToObject<CurrencyModel>().ID, app.Store.Currencies.Last().Code));
                Assert.Contains(((JToken)rest.GetCurrencies().Result.ExpectedObject).ToObject<List<CurrencyModel>>(), x => x.Code == "EUR" && x.Rate == 0.92m);
                AccountGroupModel Group(string name, decimal discount, int id = 0) => new AccountGroupModel { ID = id, Name = name, DiscountPercent = discount };
                // A 150 percent discount gives InvalidData, editing unknown ID 42 gives
                // GroupNotFound, and "vip" clashes with the existing VIP group. The accepted
                // "Gold" group gets ID 7 and, with a 10 percent discount, is flagged
                // IsDiscountGroup.
                Assert.Equal("InvalidData", rest.AddOrEditGroup(new AddOrEditGroupRequestArgs { Group = Group("Gold", 150) }).Result.StatusDesc);
                Assert.Equal("GroupNotFound", rest.AddOrEditGroup(new AddOrEditGroupRequestArgs { Group = Group("Gold", 10, 42), IsEdit = true }).Result.StatusDesc);
                Assert.Equal("GroupExists", rest.AddOrEditGroup(new AddOrEditGroupRequestArgs { Group = Group("vip", 10) }).Result.StatusDesc);
                Assert.True(rest.AddOrEditGroup(new AddOrEditGroupRequestArgs { Group = Group("Gold", 10) }).Result.Success);
                Assert.Contains(((JToken)rest.GetAccountGroups().Result.ExpectedObject).ToObject<List<AccountGroupModel>>(), x => x.ID == 7 && x.IsDiscountGroup && x.DiscountPercent == 10);
                // Languages must come back in this order: en-US, then tr-TR.
                Assert.Equal(new[] { "en-US", "tr-TR" }, ((JToken)rest.GetLanguages().Result.ExpectedObject).ToObject<List<LanguagesModel>>().Select(x => x.Culture));

                // Two transfers are added, from account 1 to 3 and from account 1 to 4. The
                // unfiltered query must return exactly these two, and filtering by AccountID 4
                // must return one. This call's ExpectedObject is cast straight to a list, whereas
                // the other calls here convert a JToken.
                Assert.True(rest.AddBalanceToAccount(new AddBalanceRequestArgs { FromAccountID = 1, ToAccountID = 3, Debit = 10, CurrencyID = 1, TransactionTypeID = 2 }).Result.Success);
                Assert.True(rest.AddBalanceToAccount(new AddBalanceRequestArgs { FromAccountID = 1, ToAccountID = 4, Debit = 20, CurrencyID = 1, TransactionTypeID = 2 }).Result.Success);
                Assert.Equal(2, ((List<TransactionsModel>)rest.GetTransactions(new GetAccountTransactionsRequestArgs()).Result.ExpectedObject).Count);
                Assert.Single((List<TransactionsModel>)rest.GetTransactions(new GetAccountTransactionsRequestArgs { AccountID = 4 }).Result.ExpectedObject);
            }
        }
    }
}
