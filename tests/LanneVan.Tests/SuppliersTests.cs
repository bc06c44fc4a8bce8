/*
 * Drives supplier and admin screens end to end through an AppSession, then checks both what the
 * screen shows and what ended up in the session's Store. Most tests log in, open a menu entry
 * through SupplierOnMenu and move between pages by tapping named controls, typing into fields and
 * answering popups. Before each next step they wait with WaitFor on the TopPage type or the Show()
 * text, and the failure message is the current Show() text, so a failed wait prints the screen.
 * The last two tests skip the UI, call App.RestBridge directly, and check the StatusDesc each
 * refused call returns and that the Store is left unchanged.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Supplier;
using LanneVan.Pages.Supplier.Products;
using LanneVan.Pages.Supplier.SelfOffers;
using Xunit;

namespace LanneVan.Tests
{
    public class SuppliersTests
    {
        /// <summary>
        /// Logs in with the given credentials, which default to the supplier account, taps lblOps
        /// and then the named menu entry, and returns the open session for the caller to dispose.
        /// It doesn't wait for the menu page, so each caller begins with a WaitFor on the page it
        /// expects.
        /// </summary>
        static AppSession SupplierOnMenu(string menuButton, string email = AppSession.Supplier, string password = AppSession.SupplierPassword)
        {
            var app = new AppSession(email, password);
            app.Driver.Tap("lblOps");
            app.Driver.Tap(menuButton);
            return app;
        }

        [Fact]
        public void SupplierShipsTheRequestedSamples()
        {
            using (var app = SupplierOnMenu("Samples"))
            {
                var d = app.Driver;
                // The wait checks both the page type and the sample code, because the type alone
                // would let the Contains check below read the screen before SMP-0001 is listed.
                Assert.True(d.WaitFor(() => d.TopPage is Samples && d.Show().Contains("SMP-0001")), d.Show());
                Assert.Contains("Requested for 2 Items", d.Show());
                d.Tap("SMP-0001");
                Assert.True(d.WaitFor(() => d.TopPage is SampleRequestDetails && d.Show().Contains("OFR-0001")), d.Show());
                d.Tap("btnCreateShipment");
                Assert.True(d.WaitForText("Sample desk"), d.Show());
                // Tapping the two product names selects the lines to ship, and the Store check
                // below expects exactly these two in ShipmentProducts.
                d.Tap("iPhone 11 LCD Screen Black");
                d.Tap("iPhone 12 Battery");
                d.Type("txtShipmentDetails", "Courier 42");
                d.Tap("btnCreateShipment");
                // Two popups are answered in turn, Yes to the confirmation and then OK.
                d.Answer("Yes");
                d.Answer("OK");
                Assert.True(d.WaitFor(() => d.TopPage is Samples), d.Show());
                // Reads the stored sample directly: it must have one shipment with the typed
                // details and both tapped products, and its status must have moved to Shipped.
                var sample = app.Store.Samples.Single(x => x.ID == 1);
                var shipment = Assert.Single(sample.Shipments);
                Assert.Equal("Courier 42", shipment.ShipmentDetails);
                Assert.Equal(2, shipment.ShipmentProducts.Count);
                Assert.Equal("Shipped", sample.Status);
            }
        }

        [Fact]
        public void SupplierSeesAndSearchesTheirCatalogue()
        {
            using (var app = SupplierOnMenu("My products"))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is SupplierProductList && d.Show().Contains("iPhone 12")), d.Show());
                // Galaxy S10 is absent while LCD Screen items appear, so the list holds only this
                // supplier's products.
                Assert.DoesNotContain("Galaxy S10", d.Show());
                Assert.Contains("LCD Screen", d.Show());
                // Typing battery into filterText narrows the list, so the iPhone 11 items drop out
                // while the iPhone 12 entry can still be tapped.
                d.Type("filterText", "battery");
                Assert.DoesNotContain("iPhone 11", d.Show());
                d.Tap("iPhone 12");
                // Tapping a product opens a choice popup, and View Details leads to
                // ProductViewSimple.
                d.Answer("View Details");
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Common.Products.ProductViewSimple), d.Show());
            }
        }
    
        [Fact]
        public void SupplierOffersOwnProductWithPhoto()
        {
            // A temporary file holding five fixed bytes is handed to the gallery picker. Its
            // contents are compared with the stored image at the end, and the file is deleted
            // after the session is disposed.
            var photo = Path.GetTempFileName();
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 7 });
            using (var app = SupplierOnMenu("Offer a product"))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is NewSelfProductOffer), d.Show());
                d.Tap("From Gallery");
                // Photo feeds the file to the picker that From Gallery opened, and its bool result
                // is asserted in the same way as a wait.
                Assert.True(d.Photo(photo), d.Show());
                d.Type("txtBrand", "Sam");
                d.Type("txtName", "USB-C charging port");
                d.Type("txtProductPrice", "3.5");
                // The first send has no product type picked. After Yes the screen asks to select a
                // product type, and once the popup is gone the Store still holds its single
                // earlier self offer.
                d.Tap("btnSendOffer");
                d.Answer("Yes");
                Assert.True(d.WaitForText("Select a product type"), d.Show());
                Assert.True(d.WaitFor(() => !d.Show().Contains("== popup")), d.Show());
                Assert.Single(app.Store.SelfOffers);

                // With Battery picked and chkCanMany ticked, the second send succeeds and adds the
                // new offer at index 1.
                d.Pick("cmbType", "Battery");
                d.Tap("chkCanMany");
                d.Tap("btnSendOffer");
                d.Answer("Yes");
                Assert.True(d.WaitFor(() => app.Store.SelfOffers.Count == 2), d.Show());
                var offer = app.Store.SelfOffers[1];
                // Checks every field the form set in one tuple. SupplierID 4 is the id the other
                // tests pair with AppSession.Supplier.
                Assert.Equal(("USB-C charging port", "Sam", 3.5m, "Battery", 4, true), (offer.Name, offer.Brand, offer.Price.Value, offer.PartType, offer.SupplierID, offer.CanProvideMany));
                // The single stored image must match the file byte for byte.
                Assert.Equal(File.ReadAllBytes(photo), Assert.Single(offer.SpoImages).ImageBytes);
            }
            File.Delete(photo);
        }
    
        [Fact]
        public void AdminReviewsSupplierSelfOffers()
        {
            // Logs in as admin instead of the default supplier, so the same menu path reaches the
            // management pages.
            using (var app = SupplierOnMenu("Supplier offers", AppSession.Admin, AppSession.AdminPassword))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Management.SelfOffers.SelfOffersPage && d.Show().Contains("Flex cable with charging port")), d.Show());
                Assert.Contains("Sam Components Co", d.Show());
                d.Tap("Flex cable with charging port");
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.SelfOfferDetail), d.Show());
                // The detail page shows Brand and Name lines that differ from the list title, so
                // the test checks that the detail page opened for this offer.
                Assert.Contains("Brand: Samsung", d.Show());
                Assert.Contains("Name: Galaxy S10 charging flex", d.Show());
            }
        }
    
        [Fact]
        public void SupplierAcceptsATenderInvitation()
        {
            using (var app = SupplierOnMenu("Invitations"))
            {
                var d = app.Driver;
                // Show() lists control names as well as text, so waiting for lstSupplierInvites
                // confirms the invite list control is on screen.
                Assert.True(d.WaitFor(() => d.TopPage is Invites && d.Show().Contains("lstSupplierInvites")), d.Show());
                d.Tap("Tender Name");
                Assert.True(d.WaitForText("iPhone 12 batteries"), d.Show());
                Assert.Contains("Quotes for 50 pieces, please", d.Show());
                // The regex requires the quantity label on the line right after the product label,
                // which ties the 50 to iPhone 12 Battery and not to any 50 elsewhere on screen.
                Assert.Matches("Label \"iPhone 12 Battery\"\n *Label \"50\"", d.Show());
                d.Tap("btnAcceptInvite");
                d.Answer("Yes");
                // Polls the Store until invite 2 reaches StatusID 2.
                Assert.True(d.WaitFor(() => app.Store.TenderInvites.Single(x => x.ID == 2).StatusID == 2), d.Show());
                Assert.True(d.WaitForText("No new tender invitations found."), d.Show());
                // Waits until the Invitation Accepted message has left the screen before going
                // back to the menu.
                Assert.True(d.WaitFor(() => !d.Show().Contains("Invitation Accepted!")), d.Show());
                d.Back();
                d.Tap("Tenders");
                // TND-0011 is now listed next to TND-0001. The next test shows TND-0011 is absent
                // when the invitation has not been accepted.
                Assert.True(d.WaitFor(() => d.TopPage is Tenders && d.Show().Contains("TND-0011")), d.Show());
                Assert.Contains("TND-0001", d.Show());
            }
        }

        [Fact]
        public void SupplierOffersOnATenderAndCancelsTheOffer()
        {
            using (var app = SupplierOnMenu("Tenders"))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is Tenders && d.Show().Contains("TND-0001")), d.Show());
                // Without an accepted invitation TND-0011 is not listed for this supplier.
                Assert.DoesNotContain("TND-0011", d.Show());
                d.Tap("TND-0001");
                Assert.True(d.WaitFor(() => d.TopPage is TenderDetails && d.Show().Contains("OFR-0002")), d.Show());
                d.Tap("Create New Offer");
                Assert.True(d.WaitFor(() => d.TopPage is TenderNewOffer), d.Show());
                // Sending with no price or pieces entered raises a message mentioning at least one
                // product. OK closes it and the form stays open for the values typed next.
                d.Tap("btnSendOffer");
                Assert.True(d.WaitForText("at least one product"), d.Show());
                d.Answer("OK");
                // Price and Pieces are typed by control name and become OfferPrice 7.25 and
                // ItemCount 15 on the offer's only product.
                d.Type("Price", "7.25");
                d.Type("Pieces", "15");
                d.Tap("btnSendOffer");
                d.Answer("Yes");
                d.Answer("OK");
                // The new offer shows as OFR-0003, which is the ID 3 the Store lookup below uses.
                Assert.True(d.WaitFor(() => d.TopPage is TenderDetails && d.Show().Contains("OFR-0003")), d.Show());
                var offer = app.Store.Tenders.Single(x => x.ID == 1).Offers.Single(x => x.ID == 3);
                Assert.Equal((4, 15, 7.25m), (offer.SupplierID, offer.OfferProducts.Single().ItemCount, offer.OfferProducts.Single().OfferPrice.Value));
                d.Tap("OFR-0003");
                Assert.True(d.WaitFor(() => d.Show().Contains("Offer Items")), d.Show());
                d.Tap("Cancel Offer");
                d.Answer("Yes");
                // offer is the stored object read above, so the wait sees its Status change to
                // Cancelled in place.
                Assert.True(d.WaitFor(() => offer.Status == "Cancelled"), d.Show());
            }
        }

        [Fact]
        public void SupplierShipsATenderOrderAndAsksToCancelAnother()
        {
            using (var app = SupplierOnMenu("Tender orders"))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is TenderOrders && d.Show().Contains("TO-0011")), d.Show());
                d.Tap("TO-0001");
                Assert.True(d.WaitFor(() => d.TopPage is TenderOrderDetails && d.Show().Contains("TOS-0011")), d.Show());
                d.Tap("btnCreateShipment");
                d.Answer("Yes");
                Assert.True(d.WaitFor(() => d.TopPage is TenderOrderNewShipment), d.Show());
                d.Type("txtShipmentDetails", "Truck 9");
                // Submitting with only the details typed and no product tapped leaves the order
                // with its one existing shipment. The next submit adds a shipment only after
                // Galaxy S10 LCD Screen Black is tapped.
                d.Tap("btnCreateShipment");
                Assert.Single(app.Store.TenderOrders.Single(x => x.ID == 1).Shipments);
                d.Tap("Galaxy S10 LCD Screen Black");
                d.Tap("btnCreateShipment");
                d.Answer("Yes");
                d.Answer("OK");
                Assert.True(d.WaitFor(() => d.TopPage is TenderOrders), d.Show());
                // Last() is the shipment just added. It carries the typed details and one product
                // with InvestingProductID 104, the line tapped above.
                var shipment = app.Store.TenderOrders.Single(x => x.ID == 1).Shipments.Last();
                Assert.Equal(("Truck 9", 104), (shipment.ShipmentDetails, shipment.ShipmentProducts.Single().InvestingProductID));

                d.Tap("TO-0011");
                Assert.True(d.WaitFor(() => d.TopPage is TenderOrderDetails && d.Show().Contains("OFR-0002")), d.Show());
                Assert.Contains("Galaxy S10 screens", d.Show());
                // On the details page btnCancelOrder opens the cancel request form, and on that
                // form the same control name submits the request.
                d.Tap("btnCancelOrder");
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Supplier.TenderOrder.TenderOrderCancelRequestForms), d.Show());
                d.Pick("cmbReason", "Out of Stock");
                d.Type("txtNote", "Factory closed");
                d.Tap("btnCancelOrder");
                d.Answer("Yes");
                d.Answer("OK");
                Assert.True(d.WaitFor(() => d.TopPage is TenderOrders), d.Show());
                // The order is not cancelled outright. Its status becomes Cancel Requested, and
                // one cancel request is stored with the picked reason text, the note and
                // IsCompleteCancellation set to true.
                var order = app.Store.TenderOrders.Single(x => x.ID == 11);
                Assert.Equal("Cancel Requested", order.Status);
                Assert.Equal(("Out of Stock", "Factory closed", true), (app.Store.TenderOrderCancelRequests.Single().CancellationReasonText, app.Store.TenderOrderCancelRequests.Single().CancellationNote, app.Store.TenderOrderCancelRequests.Single().IsCompleteCancellation));
            }
        }

        [Fact]
        public void AdminAddsAndEditsASupplier()
        {
            using (var app = SupplierOnMenu("Suppliers", AppSession.Admin, AppSession.AdminPassword))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Management.Supplier.SupplierList && d.Show().Contains("Sam")), d.Show());
                d.Tap("Sam");
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Management.Supplier.SupplierDetails && d.Show().Contains("iPhone 11 LCD Screen Black")), d.Show());
                d.Tap("Options");
                d.Answer("Edit Details");
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Management.Supplier.SupplierEdit && d.Show().Contains("txtSupplierPhone \"+1 555 0104\"")), d.Show());
                Assert.Contains("txtSupplierTitle \"Sam Components Co\"", d.Show());
                // Saving with abc in txtDebit must add nothing to d.Ui.Errors, and the toast must
                // then clear before the test goes back.
                d.Type("txtDebit", "abc");
                d.Tap("btnSave");
                Assert.Empty(d.Ui.Errors);
                Assert.True(d.WaitFor(() => !d.Show().Contains("ToastPage")), d.Show());
                d.Back();
                d.Tap("iPhone 11 LCD Screen Black");
                // Delete Product is confirmed with Yes. Afterwards SupplierProducts[4], the
                // product id list for supplier 4, must hold only 2.
                d.Answer("Delete Product");
                d.Answer("Yes");
                Assert.True(d.WaitFor(() => !d.Show().Contains("iPhone 11 LCD Screen Black")), d.Show());
                Assert.Equal(new[] { 2 }, app.Store.SupplierProducts[4]);
                Assert.True(d.WaitFor(() => !d.Show().Contains("Operation Succeed")), d.Show());
                d.Back();
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Management.Supplier.SupplierList), d.Show());
                d.Tap("New");
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Management.Supplier.SupplierNew && d.Show().Contains("Huaqiang Electronics Market")), d.Show());
                d.Type("txtSupplierName", "Lin Parts");
                d.Type("txtSupplerEmail", "lin@parts.example");
                // The first save has no bazaar selected, and no Lin Parts account exists
                // afterwards. The test then adds a new bazaar and selects it before saving again.
                d.Tap("btnSave");
                Assert.DoesNotContain(app.Store.Accounts, x => x.Account.Name == "Lin Parts");
                d.Tap("Add New Bazaar");
                d.Type("txtBazaarName", "Futian Parts Centre");
                d.Tap("btnSaveBazaar");
                // Waits for the new bazaar to be listed and for its popup to close before tapping
                // it.
                Assert.True(d.WaitFor(() => d.Show().Contains("Futian Parts Centre") && !d.Show().Contains("== popup")), d.Show());
                d.Tap("Futian Parts Centre");
                d.Tap("btnSave");
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Management.Supplier.SupplierCreated), d.Show());
                // lin is the stored AccountModel object itself, so the later wait on PhoneLand
                // sees the edit made through the UI.
                var lin = app.Store.Accounts.Single(x => x.Account.Name == "Lin Parts").Account;
                Assert.Equal((true, "Futian Parts Centre", "lin@parts.example"), (lin.IsSupplier, lin.Bazaar, lin.Email));
                d.Tap("Show Details");
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Management.Supplier.SupplierDetails && d.Show().Contains("lin@parts.example")), d.Show());
                d.Tap("Options");
                d.Answer("Edit Details");
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Management.Supplier.SupplierEdit), d.Show());
                d.Type("txtSupplierPhone", "+86 755 1234");
                d.Tap("btnSave");
                Assert.True(d.WaitFor(() => lin.PhoneLand == "+86 755 1234"), d.Show());
                // Editing the phone leaves the name unchanged.
                Assert.Equal("Lin Parts", lin.Name);
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Management.Supplier.SupplierDetails && d.Show().Contains("lblSupplierPhone \"+86 755 1234\"")), d.Show());
            }
        }

        [Fact]
        public void AdminAddsProductsToASupplier()
        {
            using (var app = SupplierOnMenu("Suppliers", AppSession.Admin, AppSession.AdminPassword))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Management.Supplier.SupplierList && d.Show().Contains("Sam")), d.Show());
                d.Tap("Sam");
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Management.Supplier.SupplierDetails && d.Show().Contains("iPhone 12 Battery")), d.Show());
                d.Tap("Options");
                d.Answer("Add Products");
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Management.Supplier.SupplierProductAdd && d.Show().Contains("Samsung")), d.Show());
                d.Tap("Samsung");
                // Runs the same wizard twice for Galaxy S10 LCD Screen Black. The first pass adds
                // product 4. The second pass shows the already-added notice, and the final check
                // on {1, 2, 4} shows no duplicate was added.
                for (int pass = 0; pass < 2; pass++)
                {
                    Assert.True(d.WaitForText("Galaxy S10"), d.Show());
                    d.Tap("Galaxy S10");
                    foreach (var choice in new[] { "SM-G973F", "LCD Screen", "Premium copy", "Black" })
                    {
                        Assert.True(d.WaitForText(choice), d.Show());
                        // On the first pass only, Back Cover is tapped before and after LCD
                        // Screen. The check then expects LCD Screen on the line right after a line
                        // ending in >, so the last taps must leave it marked that way.
                        if (pass == 0 && choice == "LCD Screen")
                            d.Tap("Back Cover");
                        d.Tap(choice);
                        if (pass == 0 && choice == "LCD Screen")
                        {
                            d.Tap("Back Cover");
                            Assert.True(d.Show().Contains(">\r\nLCD Screen"), d.Show());
                        }
                        d.Tap("NEXT");
                    }
                    Assert.True(d.WaitForText("Galaxy S10 LCD Screen Black"), d.Show());
                    // The already-added notice must appear on the second pass and not on the
                    // first.
                    Assert.Equal(pass == 1, d.Show().Contains("And already added to supplier!"));
                    d.Tap("SAVE");
                    d.Answer("Back to Model List");
                    // The wait passes on both passes, since the second save keeps product 4 in the
                    // list.
                    Assert.True(d.WaitFor(() => app.Store.SupplierProducts[4].Contains(4)), d.Show());
                }
                Assert.Equal(new[] { 1, 2, 4 }, app.Store.SupplierProducts[4]);
            }
        }

        [Fact]
        public void SupplierOpensTheirHome()
        {
            using (var app = SupplierOnMenu("Home"))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is SupplierHome), d.Show());
                d.Tap("btnMore");
                // btnMore leads to a page titled More. Only the title is checked, not the page
                // type.
                Assert.True(d.WaitFor(() => d.TopPage.Title == "More"), d.Show());
            }
        }

        [Fact]
        public void SupplierTenderCallsRefuseWhatTheRulesForbid()
        {
            using (var app = new AppSession(AppSession.Supplier, AppSession.SupplierPassword))
            {
                // Calls go straight to App.RestBridge while the session is open. Each one returns
                // a Task whose Result is read synchronously.
                var api = App.RestBridge;
                // Desc blocks on the task and returns its StatusDesc, the code each refusal below
                // is checked against.
                string Desc(System.Threading.Tasks.Task<RestResponseModel> call) => call.Result.StatusDesc;
                // Invite 1 has already been answered, so declining it is refused.
                Assert.Equal("InvitationAlreadyAnswered", Desc(api.AccepOrDeclineTenderInviation(new AcceptOrDeclineTenderInvitationRequestArgs { InviteID = 1, IsDeclined = true })));
                var line = new List<InvestingProductModel> { new InvestingProductModel { InvestingProductID = 111, ItemCount = 5, OfferPrice = 2 } };
                // The same offer line, product 111 with 5 pieces at 2, is refused as NotInvited on
                // tender 11 and as OfferProductsRequired on tender 1.
                Assert.Equal("NotInvited", Desc(api.AddTenderOffer(new AddTenderOfferRequestArgs { TenderID = 11, SupplierID = 4, Products = line })));
                Assert.Equal("OfferProductsRequired", Desc(api.AddTenderOffer(new AddTenderOfferRequestArgs { TenderID = 1, SupplierID = 4, Products = line })));
                // Offer 1 is refused as not cancellable for supplier 4 but reported as not found
                // for supplier 9, so the lookup depends on the supplier.
                Assert.Equal("OfferNotCancellable", Desc(api.CancelTenderOffer(new CancelTenderOfferRequestArgs { OfferID = 1, SupplierID = 4 })));
                Assert.Equal("OfferNotFound", Desc(api.CancelTenderOffer(new CancelTenderOfferRequestArgs { OfferID = 1, SupplierID = 9 })));
                // Supplier 9 gets tender 1 with an empty Offers list.
                Assert.Empty(((InvestingModel)api.GetTenderDetails(new GetTenderDetailsRequestArgs { TenderID = 1, SupplierID = 9 }).Result.ExpectedObject).Offers);
                Assert.Equal("NoProductsToShip", Desc(api.AddOrEditTenderOrderShipment(new AddOrEditTenderOrderShipmentRequestArgs { InvestingOrderID = 11, ShipmentProducts = new List<InvestingOrderShipmentProductModel> { new InvestingOrderShipmentProductModel { InvestingProductID = 111 } } })));
                // Order 1 can't be cancelled. On order 11, a full cancellation with no reason and
                // a partial one with a reason but no items are both refused, and the stored
                // StatusID stays 1.
                Assert.Equal("OrderNotCancellable", Desc(api.CancelInvestingOrder(new CancelInvestingOrderRequestArgs { InvestingOrderID = 1, CancellationReasonID = 1, IsCompleteCancellation = true })));
                Assert.Equal("ReasonRequired", Desc(api.CancelInvestingOrder(new CancelInvestingOrderRequestArgs { InvestingOrderID = 11, IsCompleteCancellation = true })));
                Assert.Equal("NoItemsSelected", Desc(api.CancelInvestingOrder(new CancelInvestingOrderRequestArgs { InvestingOrderID = 11, CancellationReasonID = 2 })));
                Assert.Equal(1, app.Store.TenderOrders.Single(x => x.ID == 11).StatusID);
                // Supplier 4's tender orders include both TO-0011 and TO-0001. The message lists
                // the codes so a failure shows what came back.
                var codes = ((List<InvestingOrdersModel>)api.GetTenderOrdersForSupplier(new GetSupplierTenderOrderRequestArgs { SupplierID = 4 }).Result.ExpectedObject).Select(x => x.Code).ToList();
                Assert.True(codes.Contains("TO-0011") && codes.Contains("TO-0001"), string.Join(",", codes));
                Assert.Empty((List<InvestingOrdersModel>)api.GetTenderOrdersForSupplier(new GetSupplierTenderOrderRequestArgs { SupplierID = 9 }).Result.ExpectedObject);

                // A new tender with one product and supplier 4 in Suppliers is added as admin. It
                // then appears first among supplier 4's invitations with StatusID 1, ahead of
                // iPhone 12 batteries, with status Waiting.
                var tender = new InvestingModel { Name = "Back covers", Products = new List<InvestingProductModel> { new InvestingProductModel { ID = 3, Name = "Galaxy S10 Back Cover White", ItemCount = 10 } }, Suppliers = new List<AccountModel> { new AccountModel { ID = 4 } } };
                Assert.True(api.AdminAddTender(new AddTenderRequestArgs { Tender = tender }).Result.Success);
                var invites = (List<InvestingModel>)api.GetTenderInvitationsForSupplier(new GetTenderInvitationsRequestArgs { SupplierID = 4, StatusID = 1 }).Result.ExpectedObject;
                Assert.Equal(new[] { "Back covers", "iPhone 12 batteries" }, invites.Select(x => x.Name));
                Assert.Equal("Waiting", invites[0].InviteStatus);
            }
        }

        [Fact]
        public void SupplierCallsRefuseWhatTheRulesForbid()
        {
            using (var app = new AppSession(AppSession.Supplier, AppSession.SupplierPassword))
            {
                var api = App.RestBridge;
                // ship targets warehouse 50. The same products sent to warehouse 1 are refused as
                // WarehouseNotFound, the first send to 50 succeeds, and an identical second send
                // is refused with NoProductsToShip.
                var ship = new AddOrEditSampleShipmentRequestArgs { SampleID = 1, WarehouseID = 50, ShipmentProducts = new List<InvestingSampleShipmentProductsModel> { new InvestingSampleShipmentProductsModel { InvestingProductID = 101 } } };
                Assert.Equal("WarehouseNotFound", api.AddOrEditSamplesShipment(new AddOrEditSampleShipmentRequestArgs { SampleID = 1, WarehouseID = 1, ShipmentProducts = ship.ShipmentProducts }).Result.StatusDesc);
                Assert.True(api.AddOrEditSamplesShipment(ship).Result.Success);
                Assert.Equal("NoProductsToShip", api.AddOrEditSamplesShipment(ship).Result.StatusDesc);
                // This shipment leaves sample 1 Requested, while the UI test, which ships two
                // products, sees it become Shipped.
                Assert.Equal("Requested", app.Store.Samples.Single(x => x.ID == 1).Status);
                Assert.Empty((System.Collections.IEnumerable)api.GetSamplesForSupplier(new GetSupplierSamplesRequestArgs { SupplierID = 2 }).Result.ExpectedObject);
                // Sample 99 is reported as SampleNotFound.
                Assert.Equal("SampleNotFound", api.GetSampleDetails(new GetSampleDetailRequestArgs { SampleID = 99 }).Result.StatusDesc);

                // offer has a name but an empty ImageList and is refused with
                // NameAndPhotoRequired. With account 2 and still no image it is refused as
                // SupplierNotFound, so the supplier check comes before the photo check. Neither
                // call adds a self offer.
                var offer = new NewSupplierSPORequestArgs { SupplierAccountID = 4, ProductTypeID = 1, Name = "Frame", ImageList = new List<SupplierSOPImagesModel>() };
                Assert.Equal("NameAndPhotoRequired", api.AddSupplierSelfProductOffer(offer).Result.StatusDesc);
                offer.SupplierAccountID = 2;
                Assert.Equal("SupplierNotFound", api.AddSupplierSelfProductOffer(offer).Result.StatusDesc);
                Assert.Single(app.Store.SelfOffers);
                // Account 3 has no self offers, and here ExpectedObject comes back as a Json.NET
                // JArray.
                Assert.Empty((Newtonsoft.Json.Linq.JArray)api.GetSupplierSOPs(new GetSupplierSOPsRequestArgs { SupplierAccountID = 3 }).Result.ExpectedObject);

                // Both supplier additions are refused, one with no name and one with an unknown
                // BazaarID 9, and the account count is unchanged.
                int accounts = app.Store.Accounts.Count;
                Assert.Equal("SupplierNameRequired", api.AddSupplier(new NewSupplierRequest { SupplierData = new AccountModel { BazaarID = 1 }, SupplierTypeID = 1 }).Result.StatusDesc);
                Assert.Equal("BazaarNotFound", api.AddSupplier(new NewSupplierRequest { SupplierData = new AccountModel { Name = "Lin Parts", BazaarID = 9 }, SupplierTypeID = 1 }).Result.StatusDesc);
                Assert.Equal(accounts, app.Store.Accounts.Count);
                // A bazaar whose name already exists is refused with BazaarExists.
                Assert.Equal("BazaarExists", api.AddOrEditBazaar(new AddOrEditBazaarRequest { Bazaar = new BazaarModel { Name = "yuanwang digital mall" } }).Result.StatusDesc);
                // Product 3 is not among supplier 4's products, so deleting it is refused with
                // ProductNotFound.
                Assert.Equal("ProductNotFound", api.DeleteProductOfSupplier(new SupplierProductDeleteRequest { SupplierID = 4, SupplierProductID = 3 }).Result.StatusDesc);
                // A search for sam returns exactly one supplier.
                Assert.Single((List<AccountModel>)api.CheckIfSupplierExists(new CheckSupplierExistsRequestArgs { SupplierName = "sam" }).Result.ExpectedObject);
            }
        }
    }
}
