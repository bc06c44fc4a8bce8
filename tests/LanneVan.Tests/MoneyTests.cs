/*
 * Runs end-to-end money-management scenarios as the admin: adding balances, exchange rates,
 * payment types, account groups, feedback and transaction history. Each test opens an AppSession
 * and reaches pages through Open. It drives the UI with app.Driver and checks the outcome both on
 * app.Screen and in app.Store. The last test calls LanneVan.App.RestBridge directly to check the
 * rejection codes the server side returns without any UI.
 */
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Management.Accounting;
using LanneVan.Pages.Management.AccountGroups;
using LanneVan.Pages.Management.ExchangeRate;
using LanneVan.Pages.Management.Feedback;
using LanneVan.Pages.Management.PaymentTypes;
using Xunit;

namespace LanneVan.Tests
{
    public class MoneyTests
    {
        /// <summary>
        /// Every menu entry used here sits behind the lblOps tab, so that tab must be tapped before
        /// the entry name.
        /// </summary>
        static void Open(AppSession app, string menuItem)
        {
            app.Driver.Tap("lblOps");
            app.Driver.Tap(menuItem);
        }

        [Fact]
        public void AddABalanceToAReseller()
        {
            // The using block disposes the session at the end, so no state from this test carries
            // into the next one.
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                Open(app, "Money");
                Assert.True(app.Driver.WaitForText("Sue"));
                Assert.Contains("Sam", app.Screen);
                // Typing "Rita" into the filter must hide Sam, which proves the list is filtered.
                // The list option that follows then acts on the remaining row.
                app.Driver.Type("filterText", "Rita");
                Assert.DoesNotContain("Sam", app.Screen);
                app.Driver.Tap("btnListOption");
                app.Driver.Tap("Add Balance");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is NewBalance));
                // Saving an empty form must show the required-field message and store nothing.
                app.Driver.Tap("btnSave");
                Assert.True(app.Driver.WaitForText("Form.FillRequiredField"));
                // The test waits for the toast to leave so the next WaitForText cannot match the
                // previous toast's text.
                app.Driver.WaitFor(() => !app.Screen.Contains("ToastPage"));
                Assert.Empty(app.Store.Transactions);
                app.Driver.Pick("cmbType", "Cash");
                app.Driver.Pick("cmbCurrency", "Türk Lirası");
                // An empty amount and a zero amount must both mark the input layout around
                // txtBalance as in error and block the save. Each round again waits for its toast
                // to leave.
                foreach (var amount in new[] { "", "0" })
                {
                    app.Driver.Type("txtBalance", amount);
                    Assert.True(app.Driver.Ui.Invoke(() => ((Syncfusion.XForms.TextInputLayout.SfTextInputLayout)app.Driver.Find("txtBalance").Parent).HasError));
                    app.Driver.Tap("btnSave");
                    Assert.True(app.Driver.WaitForText("Form.FillRequiredField"), app.Screen);
                    app.Driver.WaitFor(() => !app.Screen.Contains("ToastPage"));
                }
                Assert.Empty(app.Store.Transactions);
                app.Driver.Type("txtBalance", "325");
                app.Driver.Type("txtNote", "Advance");
                // A random name keeps parallel runs apart. The bytes begin with the JPEG
                // start-of-image marker, so the content reads as a JPEG.
                var photo = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "invoice-" + System.Guid.NewGuid().ToString("N") + ".jpg");
                System.IO.File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 });
                app.Driver.Tap("btnFromCamera");
                Assert.True(app.Driver.Photo(photo), app.Screen);
                app.Driver.Tap("btnSave");
                Assert.True(app.Driver.WaitForText("Dialog.CreateBalance"));
                app.Driver.Tap("Yes");
                Assert.True(app.Driver.WaitForText("Dialog.UpdateSuccess"));
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is MoneyManagement));
                // 325 is typed in lira but the expected debit is 10, so the stored amount is
                // converted, not kept as typed.
                Assert.Equal(10m, app.Store.FindAccount(3).Account.Debit);
                var transaction = Assert.Single(app.Store.Transactions);
                Assert.Equal(("Cash", 1, 3, "Advance"), (transaction.TransactionType, transaction.FromAccountID, transaction.ToAccountID, transaction.Note));
                // The stored attachment name is built from the new transaction's ID, not from the
                // random file name that was delivered.
                Assert.Equal("invoice-" + transaction.ID + ".jpg", transaction.Attachment);
                System.IO.File.Delete(photo);
                Assert.True(app.Driver.WaitForText("$10.00"));
            }
        }

        [Fact]
        public void ExchangeRatesAreListedAndSearched()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                // The rate is changed in the store before the page opens, so the list must show
                // the new value.
                app.Store.Currencies.Single(x => x.Code == "TRY").Rate = 33.25m;
                Open(app, "Exchange rates");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ExchangeRatesListPage));
                Assert.True(app.Driver.WaitForText("Chinese Yuan"));
                Assert.Contains("33.25", app.Screen);
                // "yuan" in lower case still matches "Chinese Yuan", and the row shows the CNY
                // code while other currencies drop out.
                app.Driver.Type("filterText", "yuan");
                Assert.Contains("CNY", app.Screen);
                Assert.DoesNotContain("US Dollar", app.Screen);
            }
        }

        [Fact]
        public void PaymentTypeIsDisabledAndGivenGroups()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                Open(app, "Payment types");
                Assert.True(app.Driver.WaitForText("Credit card"));
                // Here the search field is addressed by "(Search...)" instead of filterText.
                app.Driver.Type("(Search...)", "credit");
                app.Driver.Tap("btnListOption");
                app.Driver.Tap("Set Disable");
                // Disabling goes through to the store, and the row then shows "off" in quotes.
                Assert.True(app.Driver.WaitFor(() => !app.Store.PaymentTypes.Single(x => x.Name == "Credit card").IsEnabled));
                Assert.Contains("\"off\"", app.Screen);
                app.Driver.Tap("btnListOption");
                app.Driver.Tap("Edit Groups");
                Assert.True(app.Driver.WaitForText("VIP"));
                app.Driver.Tap("VIP");
                app.Driver.Tap("Resellers");
                app.Driver.Tap("Button.Save");
                Assert.True(app.Driver.WaitForText("Dialog.UpdateSuccess"));
                // Tapping VIP and Resellers, then saving, must leave exactly two groups on the
                // payment type.
                Assert.True(app.Driver.WaitFor(() => app.Store.PaymentTypes.Single(x => x.Name == "Credit card").PaymentTypesGroups?.Count == 2));
                // A disabled payment type must not be offered. The result is serialized to JSON
                // only to search it for the name.
                var offered = LanneVan.App.RestBridge.GetPaymentTypes().Result;
                Assert.DoesNotContain("Credit card", Newtonsoft.Json.JsonConvert.SerializeObject(offered.ExpectedObject));
            }
        }

        [Fact]
        public void AccountGroupsAreListedAndOpened()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                Open(app, "Account groups");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is AccountGroupListPage));
                Assert.True(app.Driver.WaitForText("VIP"));
                Assert.Contains("Parent Group : Customers", app.Screen);
                Assert.Contains("5%", app.Screen);
                app.Driver.Type("filterText", "sup");
                Assert.Contains("Suppliers", app.Screen);
                Assert.DoesNotContain("VIP", app.Screen);
            }
        }

        [Fact]
        public void AdminAnswersAFeedbackAndSetsItInProgress()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                Open(app, "Feedback");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is FeedbackList));
                Assert.True(app.Driver.WaitForText("Missing invoice"));
                // app.Numbered picks the ToolButton that belongs to the "Missing invoice" row.
                app.Driver.Tap(app.Numbered("Missing invoice", "ToolButton"));
                app.Driver.Tap("Button.ViewDetails");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is FeedbackDetails));
                app.Driver.Type("txtEditor", "We are checking it");
                app.Driver.Tap("btnSend");
                Assert.True(app.Driver.WaitForText("We are checking it"));
                // The reply is stored on feedback 1 with creator 1, the signed-in admin.
                Assert.Contains(app.Store.Feedbacks.Single(x => x.ID == 1).FeedbackMessages, m => m.Message == "We are checking it" && m.CreatorID == 1);
                app.Driver.Tap("btnToolbarItem");
                app.Driver.Tap("Button.SetInProgress");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is FeedbackList));
                // Setting the feedback in progress returns to the list and stores status 2.
                Assert.Equal(2, app.Store.Feedbacks.Single(x => x.ID == 1).StatusID);

                // the customer sees the reply and the status
                Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("ToastPage")), app.Screen);
                app.Driver.Back();
                app.Driver.Tap("lblMore");
                app.Driver.Tap("btnLogout");
                app.Driver.Tap("Yes");
                // After logout the app must return to the guest home page before the customer
                // signs in.
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is LanneVan.Pages.MMHomeV2 && LanneVan.App.IsGuestUser), app.Screen);
                app.SignIn(AppSession.Customer, AppSession.CustomerPassword);
                app.Driver.Tap("lblMore");
                app.Driver.Tap("Feedback");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is LanneVan.Pages.Common.Feedback.FeedbackList && app.Screen.Contains("In progress")), app.Screen);
                app.Driver.Tap("Missing invoice");
                Assert.True(app.Driver.WaitForText("We are checking it"), app.Screen);
            }
        }

        [Fact]
        public void BalanceHistoryListsTheTransaction()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                // The balance is added straight through RestBridge, so the history pages have one
                // transaction to show. Transaction type 2 appears as "Wire transfer".
                Assert.True(LanneVan.App.RestBridge.AddBalanceToAccount(new AddBalanceRequestArgs { FromAccountID = 1, ToAccountID = 3, Debit = 10, CurrencyID = 1, TransactionTypeID = 2, Note = "Advance" }).Result.Success);
                Open(app, "Money");
                Assert.True(app.Driver.WaitForText("Rita"));
                app.Driver.Tap("Rita");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is BalanceDetails));
                Assert.True(app.Driver.WaitForText("Wire transfer"), app.Screen);
                // The loading dialog must be gone before the page's text is checked.
                Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("LoadingDialogPage")), app.Screen);
                Assert.Contains("Rita", app.Screen);
                Assert.Contains("Debt : 10.00 USD", app.Screen);
                app.Driver.Tap("Wire transfer");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is TransactionDetails && app.Screen.Contains("$10.00")), app.Screen);
                app.Driver.Back();
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is BalanceDetails), app.Screen);
                var photo = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "invoice-" + System.Guid.NewGuid().ToString("N") + ".jpg");
                System.IO.File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 });
                app.Driver.Tap("btnListOption");
                app.Driver.Tap("Label.AddInvoice");
                Assert.True(app.Driver.WaitForText("btnFromCamera"), app.Screen);
                app.Driver.Tap("btnFromCamera");
                Assert.True(app.Driver.Photo(photo), app.Screen);
                app.Driver.Tap("Button.Save");
                // Saving the invoice must give the single transaction an attachment in the store.
                Assert.True(app.Driver.WaitFor(() => app.Store.Transactions.Single().Attachment != null), app.Screen);
                Assert.True(app.Driver.WaitForText("Dialog.UpdateSuccess"), app.Screen);
                System.IO.File.Delete(photo);
                // The popup must close before Back, or Back would act on the popup rather than on
                // the page.
                Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("popup")), app.Screen);
                app.Driver.Back();
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is MoneyManagement), app.Screen);
                app.Driver.Tap("Sam");
                // Sam has no transactions, so his history shows the empty-history label.
                Assert.True(app.Driver.WaitForText("Label.NoTransactionHistory"), app.Screen);
                Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("LoadingDialogPage")), app.Screen);
            }
        }

        [Fact]
        public void BalanceTransactionAndFeedbackRulesOfTheServer()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                var rest = LanneVan.App.RestBridge;
                // A zero debit and currency 9 are each rejected as InvalidBalance, and account 99
                // as AccountNotFound. None of the three may create a transaction.
                Assert.Equal("InvalidBalance", rest.AddBalanceToAccount(new AddBalanceRequestArgs { FromAccountID = 1, ToAccountID = 4, Debit = 0, CurrencyID = 1, TransactionTypeID = 1 }).Result.StatusDesc);
                Assert.Equal("InvalidBalance", rest.AddBalanceToAccount(new AddBalanceRequestArgs { FromAccountID = 1, ToAccountID = 4, Debit = 5, CurrencyID = 9, TransactionTypeID = 1 }).Result.StatusDesc);
                Assert.Equal("AccountNotFound", rest.AddBalanceToAccount(new AddBalanceRequestArgs { FromAccountID = 1, ToAccountID = 99, Debit = 5, CurrencyID = 1, TransactionTypeID = 1 }).Result.StatusDesc);
                Assert.Empty(app.Store.Transactions);
                Assert.True(rest.AddBalanceToAccount(new AddBalanceRequestArgs { FromAccountID = 1, ToAccountID = 4, Debit = 71, CurrencyID = 3, TransactionTypeID = 2 }).Result.Success);
                // The list for account 4 holds the one transaction added above. Its debit reads
                // 10, not the 71 sent in currency 3, so the amount is converted.
                var listed = ((System.Collections.Generic.List<TransactionsModel>)rest.GetTransactions(new GetAccountTransactionsRequestArgs { AccountID = 4 }).Result.ExpectedObject).Single();
                Assert.Equal((10m, "Wire transfer"), (listed.Debit, listed.TransactionType));
                // Editing a transaction without InvoiceData is refused. Any non-empty byte array
                // is accepted and sets the attachment.
                Assert.Equal("InvoiceMissing", rest.EditTransaction(new EditTransactionRequestArgs { TransactionID = listed.ID }).Result.StatusDesc);
                Assert.True(rest.EditTransaction(new EditTransactionRequestArgs { TransactionID = listed.ID, InvoiceData = new byte[] { 1 } }).Result.Success);
                Assert.NotNull(app.Store.Transactions.Single().Attachment);
                // Group 42 does not exist, so the edit fails with GroupNotFound.
                Assert.Equal("GroupNotFound", rest.AdminEditPaymentTypesGroups(new EditGroupsPaymentTypesRequestArgs { PaymentTypeID = 2, GroupID = new System.Collections.Generic.List<int> { 42 } }).Result.StatusDesc);
                // Status 3 marks the feedback closed. A later IsDelete call removes it from the
                // store.
                Assert.True(rest.SetFeedbackStatus(new SetFeedbackStatusRequestArgs { FeedbackID = 1, StatusID = 3 }).Result.Success);
                Assert.True(app.Store.Feedbacks.Single(x => x.ID == 1).IsClosed);
                Assert.True(rest.SetFeedbackStatus(new SetFeedbackStatusRequestArgs { FeedbackID = 1, IsDelete = true }).Result.Success);
                Assert.Empty(app.Store.Feedbacks.Where(x => x.ID == 1));
            }
        }
    }
}
