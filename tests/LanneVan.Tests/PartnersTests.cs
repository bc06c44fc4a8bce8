/*
 * Drives the admin management screens through an AppSession driver and checks both the screen text
 * and the records in app.Store after each step. Small helpers open a menu entry through "lblOps",
 * wait for a page type or a text, and wait for a toast to go away. WithOrder writes an order
 * straight into the store under its Sync lock, so the order tests start from a chosen status
 * without the ordering screens. The last test starts the server on a free local port, posts JSON
 * to its API, and checks each refusal code and that refused requests leave the store's records as
 * they were.
 */
using System.Linq;
using LanneVan.Api;
using LanneVan.Models;
using LanneVan.Pages.Common.Team;
using LanneVan.Pages.Management.AccountGroups;
using LanneVan.Pages.Management.Customer;
using LanneVan.Pages.Management.Employees;
using LanneVan.Pages.Management.Orders;
using LanneVan.Pages.Management.Reseller;
using LanneVan.Pages.Management.Shipments;
using LanneVan.Pages.Management.Shops;
using Xunit;

namespace LanneVan.Tests
{
    public class PartnersTests
    {
        /// <summary>
        /// Opens Contacts from the operations menu and uses "Rosa" appearing as the sign the list
        /// has loaded; on failure the whole screen text is the assert message.
        /// </summary>
        static void OpenContacts(AppSession app)
        {
            app.Driver.Tap("lblOps");
            app.Driver.Tap("Contacts");
            Assert.True(app.Driver.WaitForText("Rosa"), app.Screen);
        }

        [Fact]
        public void AdminFindsAContactAndEditsIt()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                OpenContacts(app);
                // The quotes make this match a whole displayed value, as the screen text shows
                // values in quotes, not a substring of a longer name.
                Assert.Contains("\"Sam Components Co\"", app.Screen);
                // Typing "ros" must hide Lin; the filter is then emptied so the sort below works
                // on all three contacts.
                app.Driver.Type("filterText", "ros");
                Assert.DoesNotContain("\"Lin\"", app.Screen);
                app.Driver.Type("filterText", "");
                app.Driver.Tap("btnSort");
                app.Driver.Tap("Name");
                // The screen is read only once EmployeeListPage is on top again, so the order
                // check sees the list after the sort choice.
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is EmployeeListPage));
                var screen = app.Screen;
                // The name sort is checked by position in the screen text: Lin must come before
                // Rosa, and Rosa before Tom.
                Assert.True(screen.IndexOf("\"Lin\"") < screen.IndexOf("\"Rosa\"") && screen.IndexOf("\"Rosa\"") < screen.IndexOf("\"Tom\""), screen);
                app.Driver.Tap("Lin");
                Assert.True(app.Driver.WaitForText("linwei88"), app.Screen);
                Assert.Contains("Sales manager", app.Screen);
                Assert.Contains("Sam Components Co", app.Screen);
                app.Driver.Tap("Button.Edit");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is EmployeeEdit));
                app.Driver.Type("txtJobTitle", "Export manager");
                // Tapping the checkbox turns IsDefault on for Lin, which the store check below
                // expects.
                app.Driver.Tap("chkIsDefault");
                app.Driver.Tap("btnSave");
                Assert.True(app.Driver.WaitForText("Dialog.EmployeeSavedSuccess"), app.Screen);
                app.Driver.Tap("OK");
                // Waiting for the new title on EmployeeDetails shows the details page reloaded the
                // saved value, not just that the dialog closed.
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is EmployeeDetails && app.Screen.Contains("Export manager")), app.Screen);
                // The same change must reach both the employee record and the account found by the
                // employee's ID.
                var lin = app.Store.Employees.Single(x => x.Name == "Lin");
                Assert.Equal("Export manager", lin.JobTitle);
                Assert.True(lin.IsDefault);
                Assert.Equal("Export manager", app.Store.FindAccount(lin.ID).Account.JobTitle);

                // A new GUID in the name keeps the temp file from clashing with other runs.
                var photo = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "wechat-" + System.Guid.NewGuid().ToString("N") + ".jpg");
                // These bytes are only file content; the test needs them to come back unchanged in
                // WeChatPhoto.
                System.IO.File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 4, 5, 6 });
                app.Driver.Tap("WeChat");
                Assert.Contains("Label.NoWeChatImage", app.Screen);
                app.Driver.Tap("Button.EditImage");
                app.Driver.Tap("Gallery.Pick");
                Assert.True(app.Driver.Photo(photo), app.Screen);
                // Waits on the lin record read from the store above, so the picked photo must be
                // saved onto that same object before its bytes are compared with the file.
                Assert.True(app.Driver.WaitFor(() => lin.WeChatPhoto != null), app.Screen);
                Assert.Equal(System.IO.File.ReadAllBytes(photo), lin.WeChatPhoto);
                Assert.DoesNotContain("Label.NoWeChatImage", app.Screen);
                System.IO.File.Delete(photo);
            }
        }

        [Fact]
        public void AContactWithoutANameIsNotSaved()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                OpenContacts(app);
                // Tom is the contact with ID 903 checked at the end of this test.
                app.Driver.Tap("Tom");
                Assert.True(app.Driver.WaitForText("Shop assistant"), app.Screen);
                app.Driver.Tap("Button.Edit");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is EmployeeEdit));
                app.Driver.Type("txtEmployeeFirstName", "");
                app.Driver.Tap("btnSave");
                // A negative wait needs a bound; two seconds without the success dialog counts as
                // the save being refused.
                Assert.False(app.Driver.WaitForText("Dialog.EmployeeSavedSuccess", System.TimeSpan.FromSeconds(2)));
                Assert.True(app.Driver.TopPage is EmployeeEdit);
                // The store still holds "Tom", so an empty first name left the record unchanged.
                Assert.Equal("Tom", app.Store.Employees.Single(x => x.ID == 903).Name);
            }
        }

        /// <summary>
        /// Opens a menu entry and waits for a text that proves its page loaded.
        /// </summary>
        static void Open(AppSession app, string entry, string text)
        {
            app.Driver.Tap("lblOps");
            app.Driver.Tap(entry);
            Assert.True(app.Driver.WaitForText(text), app.Screen);
        }

        // The row's options icon (an unnamed image button bound to the item's ID), tapped by the number `show` gives it.
        static void TapRowOptions(AppSession app, string rowText) => app.Driver.Tap(app.Numbered("\"" + rowText + "\"", "ToolButton"));

        /// <summary>
        /// Called before the next tap whenever a toast was shown, so steps wait until "ToastPage"
        /// is no longer in the screen text.
        /// </summary>
        static void WaitToastGone(AppSession app) => Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("ToastPage")), app.Screen);

        /// <summary>
        /// Waits for a page of type T on top; the failure message names T and shows the screen.
        /// </summary>
        static void WaitForPage<T>(AppSession app) => Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is T), typeof(T).Name + " expected:\n" + app.Screen);

        // An order of the customer Defne as PlaceOrder leaves it: product 2, two pieces, in stock.
        static OrderModel WithOrder(AppSession app, int status) => WithOrder(app.Store, status);

        /// <summary>
        /// Builds the order through the cart endpoints: takes customer 910's cart, adds two pieces
        /// of product 2, turns the cart into an order view, then stamps a transaction code of "LV"
        /// plus the ID padded to six digits (ID 42 gives "LV000042"), sets the status ID and name,
        /// drops the cart and adds the order. The work runs under store.Sync, which the server test
        /// also relies on because the server shares that store.
        /// </summary>
        static OrderModel WithOrder(Store store, int status)
        {
            lock (store.Sync)
            {
                var cart = CartEndpoints.CartOf(store, 910);
                BuyingEndpoints.AddItem(store, cart, new OrderDetailModel() { ProductID = 2, OrderCount = 2 });
                var order = CartEndpoints.CartView(store, cart);
                order.TransactionCode = "LV" + order.ID.ToString("D6");
                order.StatusID = status;
                // The status name comes from the enum, so Processing gives "Processing", the text
                // the details page checks wait for.
                order.OrderStatus = ((OrderStatus)status).ToString();
                // The cart is removed once its content is in the order, so cart 910 no longer
                // holds those items.
                store.Carts.Remove(910);
                store.Orders.Add(order);
                return order;
            }
        }

        [Fact]
        public void AdminShipsACustomerOrderAndSetsItsStatus()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                var order = WithOrder(app, (int)OrderStatus.Processing);
                Open(app, "Orders", order.TransactionCode);
                Assert.Contains("Defne Demir", app.Screen);
                // One order line of two pieces, and the total as ConvertToUserCurrency formats it.
                Assert.Contains("\"1 Label.Items\"", app.Screen);
                Assert.Contains("\"2 Pieces\"", app.Screen);
                Assert.Contains("\"" + LanneVan.Statics.ConvertToUserCurrency(order.TotalAmount.Value) + "\"", app.Screen);
                app.Driver.Tap(order.TransactionCode);
                WaitForPage<OrderDetails>(app);
                Assert.True(app.Driver.WaitForText("Processing"), app.Screen);

                app.Driver.Tap("btnSetOrderStatus");
                app.Driver.Tap("Products Preparing");
                app.Driver.Tap("Yes");
                // The new status is checked on the order object in the store first, then on the
                // screen once the toast is gone.
                Assert.True(app.Driver.WaitFor(() => order.StatusID == (int)OrderStatus.ProductsPreparing), app.Screen);
                Assert.True(app.Driver.WaitFor(() => app.Screen.Contains("ProductsPreparing") && !app.Screen.Contains("ToastPage")), app.Screen);

                app.Driver.Tap("btnCreateShipment");
                WaitForPage<NewShipment>(app);
                Assert.True(app.Driver.WaitForText("Harbour Express"), app.Screen);
                // An unknown code must bring the invalid-code toast; the toast has to go before
                // the next code is typed.
                app.Driver.Type("txtQrCode", "LV-NOSUCH-1");
                app.Driver.Enter("txtQrCode");
                Assert.True(app.Driver.WaitForText("Invalid QR Code!"), app.Screen);
                WaitToastGone(app);
                // Codes typed and entered with Enter add stock items 4 and 5 to the shipment.
                app.Driver.Type("txtQrCode", "LV-STK-00004");
                app.Driver.Enter("txtQrCode");
                app.Driver.Type("txtQrCode", "LV-STK-00005");
                app.Driver.Enter("txtQrCode");
                Assert.True(app.Driver.WaitForText("LV-STK-00005"), app.Screen);
                // the company picked stays after the scanner page was opened and closed
                app.Driver.Pick("cmbShippingCompany", "Road Cargo");
                app.Driver.Tap("btnQRCode");
                // Scanning LV-STK-00005 a second time, through the scanner page; Scan must return
                // 1, and NewShipment must come back on top with the company picked before.
                Assert.Equal(1, app.Driver.Scan("LV-STK-00005"));
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is NewShipment), app.Screen);
                WaitToastGone(app);
                app.Driver.Tap("btnCreateShipment");
                // Confirms the create-shipment question.
                app.Driver.Answer("Yes");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is OrderDetails), app.Screen);
                var shipment = app.Store.OrderShipments.Single();
                Assert.Equal(order.ID, shipment.OrderID);
                // Code 00005 went in twice, by typing and by the scanner, yet the shipment must
                // hold stock IDs 4 and 5 once each.
                Assert.Equal(new[] { 4, 5 }, shipment.StockIDs.OrderBy(x => x));
                // Company ID 2 is what picking "Road Cargo" must save.
                Assert.Equal(2, shipment.ShipmentCompanyID);
                // Shipping marks the stock item as on transport and moves the order to Shipped.
                Assert.True(app.Store.Stock.Single(x => x.ID == 4).OnTransport);
                Assert.Equal((int)OrderStatus.Shipped, order.StatusID);
            }
        }

        [Fact]
        public void AdminCancelsAnOrderThatIsNotShipped()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                var order = WithOrder(app, (int)OrderStatus.PaymentWaiting);
                Open(app, "Orders", order.TransactionCode);
                app.Driver.Tap(order.TransactionCode);
                WaitForPage<OrderDetails>(app);
                Assert.True(app.Driver.WaitForText("PaymentWaiting"), app.Screen);
                // With the order still waiting for payment, the create-shipment button must be
                // disabled.
                Assert.False(((Xamarin.Forms.Button)app.Driver.Find("btnCreateShipment")).IsEnabled);
                app.Driver.Tap("btnCancel");
                app.Driver.Tap("Yes");
                Assert.True(app.Driver.WaitFor(() => order.StatusID == (int)OrderStatus.Cancelled), app.Screen);
                // Cancelling must not create any shipment.
                Assert.Empty(app.Store.OrderShipments);
            }
        }

        [Fact]
        public void AdminInvitesACustomerAndEditsAnother()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                Open(app, "Customers", "Omar Ozturk");
                app.Driver.Tap("Omar Ozturk");
                WaitForPage<CustomerDetails>(app);
                Assert.True(app.Driver.WaitForText("omar.ozturk@customer.example"), app.Screen);
                app.Driver.Tap("btnInviteToMM");
                Assert.True(app.Driver.WaitForText("Dialog.InvitationSent"), app.Screen);
                app.Driver.Tap("OK");
                // Customer Omar is account 911; the invitation sets IsMMInvited, stores an
                // invitation with the account's code and sends a mail whose body holds that code.
                var omar = app.Store.FindAccount(911).Account;
                Assert.True(omar.IsMMInvited);
                Assert.Contains(app.Store.Invitations, x => x.AccountID == 911 && x.Code == omar.InvitationCode);
                Assert.Contains(app.Store.Mails, x => x.To == omar.Email && x.Body.Contains(omar.InvitationCode));

                app.Driver.Tap("Edit Details");
                WaitForPage<CustomerEdit>(app);
                // The phone typed into this field must be saved as the account's PhoneLand.
                app.Driver.Type("txtSupplierPhone", "+90 555 0999");
                app.Driver.Tap("btnSave");
                Assert.True(app.Driver.WaitForText("Dialog.CustomerUpdated"), app.Screen);
                app.Driver.Tap("OK");
                Assert.Equal("+90 555 0999", omar.PhoneLand);

                // Three Back steps leave the details and edit pages and return to CustomerList.
                app.Driver.Back(); app.Driver.Back(); app.Driver.Back();
                WaitForPage<CustomerList>(app);
                app.Driver.Tap("Invite");
                WaitForPage<CustomerInvite>(app);
                app.Driver.Type("txtName", "Ayse");
                // This email already belongs to an account, so the invite must be refused with
                // EmailAlreadyRegistered.
                app.Driver.Type("txtEmail", "customer@lannevan.example");
                app.Driver.Tap("btnInvite");
                Assert.True(app.Driver.WaitForText("EmailAlreadyRegistered"), app.Screen);
                WaitToastGone(app);
                app.Driver.Type("txtEmail", "ayse@customer.example");
                app.Driver.Tap("btnInvite");
                Assert.True(app.Driver.WaitForText("Dialog.InvitationSent"), app.Screen);
                var ayse = app.Store.FindByEmail("ayse@customer.example").Account;
                // An invited customer is created as an account of type 2, already marked invited.
                Assert.Equal(2, ayse.TypeID);
                Assert.True(ayse.IsMMInvited);
            }
        }

        [Fact]
        public void AdminEditsAResellerAndItsGroups()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                Open(app, "Resellers", "Rita");
                app.Driver.Tap("Rita");
                WaitForPage<ResellerDetails>(app);
                Assert.True(app.Driver.WaitForText("reseller@lannevan.example"), app.Screen);
                app.Driver.Tap("Employees");
                Assert.True(app.Driver.WaitForText("Rosa Ruiz"), app.Screen);
                app.Driver.Tap("Details");

                app.Driver.Tap("Options");
                app.Driver.Answer("Edit Details");
                WaitForPage<ResellerEdit>(app);
                // An empty name must be refused with the name-and-email dialog, and account 3 must
                // still be named "Rita".
                app.Driver.Type("txtName", "");
                app.Driver.Tap("btnSave");
                Assert.True(app.Driver.WaitForText("Dialog.NameAndEmailRequired"), app.Screen);
                app.Driver.Tap("OK");
                Assert.Equal("Rita", app.Store.FindAccount(3).Account.Name);
                app.Driver.Type("txtName", "Rita");
                app.Driver.Type("txtWeChat", "ritaparts");
                app.Driver.Tap("btnSave");
                Assert.True(app.Driver.WaitForText("Dialog.ResellerSaved"), app.Screen);
                app.Driver.Tap("OK");
                WaitForPage<ResellerDetails>(app);
                Assert.True(app.Driver.WaitForText("ritaparts"), app.Screen);
                Assert.Equal("ritaparts", app.Store.FindAccount(3).Account.WeChat);

                app.Driver.Tap("Options");
                app.Driver.Answer("Edit Groups");
                WaitForPage<AccountGroupSetPage>(app);
                Assert.True(app.Driver.WaitForText("VIP"), app.Screen);
                // Switching group 6 on adds it next to the reseller's group 2, giving IDs 2 and 6.
                app.Driver.Tap("swGroup6");
                app.Driver.Tap("btnSave");
                Assert.True(app.Driver.WaitForText("Dialog.GroupsUpdated"), app.Screen);
                app.Driver.Tap("OK");
                Assert.Equal(new[] { 2, 6 }, app.Store.FindAccount(3).Account.AccountGroups.Select(x => x.ID).OrderBy(x => x));
                Assert.True(app.Driver.WaitForText("VIP"), app.Screen);
            }
        }

        [Fact]
        public void AdminRenamesAShopAndAddsOne()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                Open(app, "Shops", "Sue");
                // Shop rows are opened through their options icon, then "Show Details".
                TapRowOptions(app, "Sue");
                app.Driver.Answer("Show Details");
                WaitForPage<ShopDetails>(app);
                Assert.True(app.Driver.WaitForText("shop@lannevan.example"), app.Screen);
                app.Driver.Tap("Employees");
                Assert.True(app.Driver.WaitForText("Tom Tan"), app.Screen);
                app.Driver.Tap("Details");
                app.Driver.Tap("Options");
                app.Driver.Answer("Edit Details");
                WaitForPage<AddOrEditShop>(app);
                // An empty name is refused before the shop is renamed; account 5 then carries the
                // new name.
                app.Driver.Type("txtName", "");
                app.Driver.Tap("btnSave");
                Assert.True(app.Driver.WaitForText("Dialog.NameRequired"), app.Screen);
                app.Driver.Tap("OK");
                app.Driver.Type("txtName", "Harbour Shop");
                app.Driver.Tap("btnSave");
                Assert.True(app.Driver.WaitForText("Dialog.ShopSaved"), app.Screen);
                app.Driver.Tap("OK");
                Assert.Equal("Harbour Shop", app.Store.FindAccount(5).Account.Name);
                Assert.True(app.Driver.WaitForText("Harbour Shop"), app.Screen);

                // Back on ShopManagement, a new shop is added, and it must be stored as an account
                // with IsShop set.
                app.Driver.Back();
                WaitForPage<ShopManagement>(app);
                app.Driver.Tap("Add New");
                WaitForPage<AddOrEditShop>(app);
                app.Driver.Type("txtName", "Airport Kiosk");
                app.Driver.Tap("btnSave");
                Assert.True(app.Driver.WaitForText("Dialog.ShopSaved"), app.Screen);
                Assert.Contains(app.Store.Accounts, x => x.Account.IsShop && x.Account.Name == "Airport Kiosk");
            }
        }

        [Fact]
        public void AdminInvitesATeamMemberAndSetsPermissions()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                Open(app, "My team", "Tara Kaya");
                app.Driver.Tap("Invite");
                WaitForPage<TeamInvite>(app);
                Assert.True(app.Driver.WaitForText("\"News stream\""), app.Screen);
                app.Driver.Type("txtNameSurname", "Lin Wei");
                app.Driver.Type("txtEmail", "lin.wei@samcomponents.example");
                // This name and email must bring up the invite-employee warning; after OK, the
                // second set of values is used.
                app.Driver.Tap("Send invitation");
                Assert.True(app.Driver.WaitForText("Dialog.WarningInviteEmployee"), app.Screen);
                app.Driver.Tap("OK");
                app.Driver.Type("txtNameSurname", "Ece Yilmaz");
                app.Driver.Type("txtEmail", "ece.yilmaz@lannevan.example");
                app.Driver.Type("txtPosition", "Buyer");
                // Only the SalesPage permission is switched on, so it must be the single page
                // stored for the new member.
                app.Driver.Tap("SalesPage");
                app.Driver.Tap("Send invitation");
                app.Driver.Tap("Yes");
                Assert.True(app.Driver.WaitForText("Invitation created"), app.Screen);
                var ece = app.Store.Employees.Single(x => x.Email == "ece.yilmaz@lannevan.example");
                // The new member gets ParentID 1, an invitation mail with its code, and a user
                // with CompanyID 0.
                Assert.Equal(1, ece.ParentID);
                Assert.Equal(new[] { "SalesPage" }, app.Store.EmployeePermissions[ece.ID].EmployeePages.Select(x => x.Name));
                Assert.Contains(app.Store.Mails, x => x.To == ece.Email && x.Body.Contains(ece.InvitationCode));
                Assert.Equal(0, app.Store.UserOf(app.Store.FindAccount(ece.ID)).CompanyID);
                app.Driver.Tap("OK");
                WaitForPage<TeamList>(app);
                Assert.True(app.Driver.WaitForText("Ece Yilmaz"), app.Screen);

                // The options here belong to member 920, whose stored permissions and job title
                // are checked below.
                app.Driver.Tap("btnOptions");
                app.Driver.Answer("Permissions");
                WaitForPage<TeamEditPermissions>(app);
                // The count label drops from 38 to 37 when Feedback is tapped, and the stored list
                // must have 37 names without "FeedbackList".
                Assert.True(app.Driver.WaitForText("38 Selected"), app.Screen);
                app.Driver.Tap("Feedback");
                Assert.True(app.Driver.WaitForText("37 Selected"), app.Screen);
                app.Driver.Tap("btnSavePermissions");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is TeamList), app.Screen);
                var pages = app.Store.EmployeePermissions[920].EmployeePages.Select(x => x.Name).ToList();
                Assert.Equal(37, pages.Count);
                Assert.DoesNotContain("FeedbackList", pages);
                WaitToastGone(app);
                app.Driver.Tap("btnOptions");
                app.Driver.Answer("Details");
                WaitForPage<TeamDetails>(app);
                Assert.True(app.Driver.WaitForText("Warehouse clerk"), app.Screen);
                // The details of member 920 must not show "Company Admin".
                Assert.DoesNotContain("Company Admin", app.Screen);
                app.Driver.Tap("btnEdit");
                WaitForPage<TeamEdit>(app);
                app.Driver.Type("txtJobTitle", "Warehouse lead");
                app.Driver.Tap("btnSave");
                // Saving is checked by waiting on the store, as the test checks no dialog here.
                Assert.True(app.Driver.WaitFor(() => app.Store.Employees.Single(x => x.ID == 920).JobTitle == "Warehouse lead"), app.Screen);
            }
        }

        [Fact]
        public void TheServerKeepsThePartnerRules()
        {
            // Port 0 lets the OS pick a free port; Program.Address gives the address the server
            // actually bound.
            var server = Program.Build(new string[0], "http://127.0.0.1:0");
            server.StartAsync().Wait();
            try
            {
                var store = Program.StoreOf(server);
                var http = new System.Net.Http.HttpClient();
                // Posts the body as JSON to /api/route and returns null when the answer's Success
                // is true, or else its StatusDesc, the refusal code the asserts compare.
                string Refusal(string route, object body)
                {
                    var content = new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json");
                    var answer = Newtonsoft.Json.Linq.JObject.Parse(http.PostAsync(Program.Address(server) + "/api/" + route, content).Result.Content.ReadAsStringAsync().Result);
                    return (bool)answer["Success"] ? null : (string)answer["StatusDesc"];
                }
                var order = WithOrder(store, (int)OrderStatus.Processing);
                var shipment = new LanneVan.Models.Request.CreateOrderShipmentRequestArgs { OrderID = order.ID, ShipmentCompanyID = 1, ShipmentProducts = new System.Collections.Generic.List<StockModel> { new StockModel { ID = 1 } } };
                // Stock item 1 is refused as not available, while item 4 gets past that check.
                Assert.Equal("StockItemNotAvailable", Refusal("Order/CreateOrderShipment", shipment));
                shipment.ShipmentProducts[0].ID = 4;
                shipment.IsTrackable = true;
                // A trackable shipment without a tracking code is refused; with "HX-1" the same
                // request is accepted.
                Assert.Equal("TrackingCodeRequired", Refusal("Order/CreateOrderShipment", shipment));
                shipment.TrackingCode = "HX-1";
                Assert.Null(Refusal("Order/CreateOrderShipment", shipment));
                // Sending the accepted request again is refused, as the order can no longer be
                // shipped.
                Assert.Equal("OrderCannotBeShipped", Refusal("Order/CreateOrderShipment", shipment));
                var second = WithOrder(store, (int)OrderStatus.Processing);
                shipment.OrderID = second.ID;
                // A second order with the same stock item 4 is refused, so only one shipment is
                // stored.
                Assert.Equal("StockItemNotAvailable", Refusal("Order/CreateOrderShipment", shipment));
                Assert.Single(store.OrderShipments);

                Assert.Equal("AlreadyJoined", Refusal("Account/SendLanneVanInvitation", new { SupplierAccountID = 2 }));
                Assert.Equal("EmailAlreadyRegistered", Refusal("Customers/AddOrEditCustomer", new { CustomerData = new { Name = "Cem", Email = "customer@lannevan.example" } }));
                Assert.Equal("EmailAlreadyRegistered", Refusal("Employees/InviteSomeone", new { ParentID = 1, NameSurname = "Cem", Email = "customer@lannevan.example" }));
                Assert.Equal("GroupRequired", Refusal("Account/SetGroupsOfAccount", new { AccountID = 3, Groups = new object[0] }));
                Assert.Equal("PermissionRequired", Refusal("Employees/EditEmployeePermissions", new { EmployeeID = 920, Pages = new object[0] }));
                // A name of one space counts as missing.
                Assert.Equal("NameRequired", Refusal("Store/AddOrEditStore", new { IsEdit = true, ID = 5, Name = " " }));
                // Each refused request left its target unchanged: account 3 keeps only group 2,
                // shop 5 keeps "Sue", and member 920 has no permissions entry.
                Assert.Equal(new[] { 2 }, store.FindAccount(3).Account.AccountGroups.Select(x => x.ID));
                Assert.Equal("Sue", store.FindAccount(5).Account.Name);
                Assert.DoesNotContain(store.EmployeePermissions.Keys, x => x == 920);
            }
            finally
            {
                // The server is stopped in finally, so it is stopped even when an assert fails.
                server.StopAsync().Wait();
            }
        }
    }
}
