/*
 * End-to-end tests drive the admin screens for samples, quality tests, tenders and tender orders
 * through app.Driver, then check the records left in app.Store. All but one test open their own
 * AppSession through AdminOnMenu and dispose it with using. Each step acts with Tap, Type or Pick,
 * closes any dialog with Answer, then waits on a page type or a text before the next step. The
 * remaining test skips the screens and calls App.RestBridge directly, to show the same rules
 * refuse bad requests.
 */
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Management.Samples;
using LanneVan.Pages.Management.Tender;
using LanneVan.Pages.Management.Tests;
using Xunit;

namespace LanneVan.Tests
{
    public class TendersTests
    {
        /// <summary>
        /// Signs in as admin, taps lblOps and then the given menu entry, and returns the session
        /// still open; the caller owns it and must dispose it.
        /// </summary>
        static AppSession AdminOnMenu(string menuButton)
        {
            var app = new AppSession(AppSession.Admin, AppSession.AdminPassword);
            app.Driver.Tap("lblOps");
            app.Driver.Tap(menuButton);
            return app;
        }

        [Fact]
        public void AdminReceivesASampleShipment()
        {
            using (var app = AdminOnMenu("Samples"))
            {
                var d = app.Driver;
                // WaitFor returns whether the condition became true, and Show() is passed as the
                // failure message, so a failed wait reports the screen's text at that moment.
                Assert.True(d.WaitFor(() => d.TopPage is SampleManagement && d.Show().Contains("SMP-0002")), d.Show());
                d.Tap("SMP-0002");
                Assert.True(d.WaitFor(() => d.TopPage is SampleDetails && d.Show().Contains("OFR-0002")), d.Show());
                d.Tap("Shipments");
                Assert.True(d.WaitForText("SHP-0021"), d.Show());
                d.Tap("SHP-0021");
                Assert.True(d.WaitForText("Courier 4411"), d.Show());
                d.Tap("btnSetAsReceived");
                // The first btnSetAsReceived tap, on the shipment details, only opens the
                // SampleReceived page; the second tap, on that page, asks for confirmation.
                Assert.True(d.WaitFor(() => d.TopPage is SampleReceived), d.Show());
                d.Tap("btnSetAsReceived");
                d.Answer("Yes");
                Assert.True(d.WaitForText("Dialog.GenerateBarcodes"), d.Show());
                d.Answer("OK");
                Assert.True(d.WaitFor(() => d.TopPage is SampleManagement), d.Show());
                // Receiving must mark the single shipment received, set the sample's status text,
                // and add a stock row tying shipment 21 to product 4 in warehouse 50.
                var sample = app.Store.Samples.Single(x => x.ID == 2);
                Assert.True(sample.Shipments.Single().IsReceived);
                Assert.Equal("Received", sample.Status);
                Assert.Contains(app.Store.Stock, x => x.SampleShipmentID == 21 && x.ProductID == 4 && x.WarehouseID == 50);
            }
        }
    

        [Fact]
        public void AdminRecordsAFailedQualityTestAndEmptyNumberIsRefused()
        {
            using (var app = AdminOnMenu("Quality tests"))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is TestManagement && d.Show().Contains("LV-SMP-00060")), d.Show());
                d.Tap("LV-SMP-00060");
                Assert.True(d.WaitFor(() => d.TopPage is TestDetails && d.Show().Contains("Tested by : Ada Admin")), d.Show());
                // The existing test is opened only to check its details page, then Back returns to
                // the list before a new test is started.
                d.Back();
                Assert.True(d.WaitFor(() => d.TopPage is TestManagement), d.Show());
                d.Tap("btnNew");
                Assert.True(d.WaitFor(() => d.TopPage is NewTestStep1), d.Show());
                // Continuing with no stock number must raise the prompt and stay on step 1; the
                // number 60 is typed only after that prompt is dismissed.
                d.Tap("btnContinue");
                Assert.True(d.WaitForText("Enter the stock number"), d.Show());
                d.Answer("OK");
                d.Type("txtStockID", "60");
                d.Tap("btnContinue");
                Assert.True(d.WaitFor(() => d.TopPage is NewTestStep2), d.Show());
                // Ticking chk1 is what stores Value1 as "True", and tapping "Test Failed" is what
                // stores TestStatusID 4; the sample code SMP-0003 comes from stock item 60.
                d.Tap("chk1");
                d.Type("txtEditor", "Colour mismatch");
                d.Tap("Test Failed");
                Assert.True(d.WaitForText("Operation Succeed"), d.Show());
                d.Answer("OK");
                Assert.True(d.WaitFor(() => d.TopPage is TestManagement), d.Show());
                // The comment text is unique to this run, so it is used to find the new test
                // record.
                var test = app.Store.Tests.Single(x => x.Comments == "Colour mismatch");
                Assert.Equal(4, test.TestStatusID);
                Assert.Equal("True", test.Value1);
                Assert.Equal("SMP-0003", test.SampleCode);
            }
        }

        [Fact]
        public void AdminCancelsATender()
        {
            using (var app = AdminOnMenu("Tenders"))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is TenderManagement && d.Show().Contains("TND-0001")), d.Show());
                d.Tap("TND-0001");
                Assert.True(d.WaitFor(() => d.TopPage is TenderDetails && d.Show().Contains("Sam Components Co")), d.Show());
                // After confirming, the page must show "Cancelled" and tender 1 must be stored
                // with StatusID 2.
                d.Tap("btnSetTenderCancel");
                d.Answer("Yes");
                Assert.True(d.WaitForText("Cancelled"), d.Show());
                Assert.Equal(2, app.Store.Tenders.Single(x => x.ID == 1).StatusID);
            }
        }

        [Fact]
        public void AdminReceivesATenderOrderShipment()
        {
            using (var app = AdminOnMenu("Tender orders"))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is TenderOrders && d.Show().Contains("TO-0001")), d.Show());
                // ToString("d") uses the current culture's short date pattern, so the expected
                // quoted text follows the machine's settings.
                Assert.Contains("\" " + new System.DateTime(2026, 11, 26).ToString("d") + "\"", d.Show());
                // Filtering by the tender code must still list TO-0001 and record no UI errors, a
                // non-matching filter must hide it, and an empty filter must bring it back.
                d.Type("filterText", "TND-0001");
                Assert.True(d.WaitForText("TO-0001") && d.Ui.Errors.Count == 0, d.Show());
                d.Type("filterText", "TO-9");
                Assert.True(d.WaitFor(() => !d.Show().Contains("TO-0001")), d.Show());
                d.Type("filterText", "");
                Assert.True(d.WaitForText("TO-0001"), d.Show());
                d.Tap("TO-0001");
                Assert.True(d.WaitFor(() => d.TopPage is TenderOrderDetails && d.Show().Contains("Galaxy S10 LCD Screen Black")), d.Show());
                d.Tap("Shipments");
                d.Tap("TOS-0011");
                Assert.True(d.WaitForText("Truck 7"), d.Show());
                // Receiving shipment TOS-0011 must set that shipment's StatusID to 2 and move the
                // order itself to StatusID 3.
                d.Tap("btnSetOrderReceived");
                d.Answer("Yes");
                Assert.True(d.WaitForText("Operation Succeed"), d.Show());
                var order = app.Store.TenderOrders.Single(x => x.ID == 1);
                Assert.Equal(2, order.Shipments.Single().StatusID);
                Assert.Equal(3, order.StatusID);
            }
        }

        [Fact]
        public void AdminCreatesATender()
        {
            using (var app = AdminOnMenu("Tenders"))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is TenderManagement && d.Show().Contains("TND-0001")), d.Show());
                d.Tap("New Tender");
                Assert.True(d.WaitFor(() => d.TopPage is AddTenderStep1), d.Show());
                // Continuing with no name must raise the prompt; the name and note are typed only
                // after it is dismissed.
                d.Tap("btnContinue");
                Assert.True(d.WaitForText("Enter the tender name"), d.Show());
                d.Answer("OK");
                d.Type("txtName", "Winter batteries");
                d.Type("txtNote", "For the winter orders");
                d.Tap("btnContinue");
                Assert.True(d.WaitFor(() => d.TopPage is AddTenderStep2), d.Show());
                Assert.True(d.WaitForText("Load all products?"), d.Show());
                d.Answer("OK");
                d.Tap("Other Products");
                Assert.True(d.WaitForText("iPhone 12 Battery"), d.Show());
                d.Tap("iPhone 12 Battery");
                d.Tap("Add Selected to Tender");
                // The empty-list placeholder disappearing is the sign that the selected product
                // was added.
                Assert.True(d.WaitFor(() => !d.Show().Contains("No products added to tender")), d.Show());
                d.Tap("Continue");
                Assert.True(d.WaitFor(() => d.TopPage is AddTenderStep3), d.Show());
                d.Tap("All suppliers");
                Assert.True(d.WaitForText("Sam"), d.Show());
                d.Tap("Sam");
                d.Tap("btnAddSupplierToList");
                d.Tap("btnContinue");
                Assert.True(d.WaitFor(() => d.TopPage is AddTenderStep4), d.Show());
                d.Type("txtInviteNote", "Quote by Friday");
                d.Tap("Create Tender and Continue");
                d.Answer("Yes");
                // Waits on both the page and the store, since the list page can appear before the
                // new tender is found in the store.
                Assert.True(d.WaitFor(() => d.TopPage is TenderManagement && app.Store.Tenders.Any(x => x.Name == "Winter batteries")), d.Show());
                var tender = app.Store.Tenders.Single(x => x.Name == "Winter batteries");
                // The code is generated on save, so it is read from the stored tender before being
                // looked for on screen.
                Assert.True(d.WaitForText(tender.InvestingCode), d.Show());
                Assert.Equal("Quote by Friday", tender.InviteNote);
                // The stored product must be the selected battery with ID 2, and the single
                // supplier must be the one picked as "Sam", ID 4.
                Assert.Equal(("iPhone 12 Battery", 2), (tender.Products.Single().OrderName, tender.Products.Single().ID));
                Assert.Equal(4, tender.Suppliers.Single().ID);
            }
        }
    

        [Fact]
        public void AdminOrdersFromASupplierOfferAndNoWarehouseIsRefused()
        {
            using (var app = AdminOnMenu("Tenders"))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is TenderManagement && d.Show().Contains("TND-0001")), d.Show());
                d.Tap("TND-0001");
                Assert.True(d.WaitFor(() => d.TopPage is TenderDetails && d.Show().Contains("Galaxy S10 LCD Screen Black")), d.Show());
                d.Tap("Galaxy S10 LCD Screen Black");
                Assert.True(d.WaitFor(() => d.TopPage is ProductOffers && d.Show().Contains("OFR-0002")), d.Show());
                // Both offers for the product are listed; OFR-0002 is the one at 8.50 per piece.
                Assert.Contains("OFR-0001", d.Show());
                d.Tap("OFR-0002");
                Assert.True(d.WaitFor(() => d.TopPage is OfferDetails && d.Show().Contains("8.50/piece")), d.Show());
                Assert.Contains("Sam Components Co", d.Show());
                d.Tap("Create Tender Order");
                Assert.True(d.WaitFor(() => d.TopPage is AddTenderOrder && d.Show().Contains("TND-0001")), d.Show());
                // The order form shows 255.00, which is 30 pieces at 8.50, matching OrderTotalQty
                // and OrderTotalAmount asserted below.
                Assert.Contains("255.00", d.Show());
                // The order count is taken before saving so the refused save can be shown to add
                // nothing and the valid save to add exactly one.
                var orders = app.Store.TenderOrders.Count;
                d.Tap("btnSave");
                Assert.True(d.WaitForText("Please select the warehouse for delivery."), d.Show());
                d.Answer("OK");
                Assert.Equal(orders, app.Store.TenderOrders.Count);
                d.Pick("cmbWarehouse", "Main warehouse");
                d.Type("txtOrderNote", "Deliver before March");
                d.Tap("btnSave");
                Assert.True(d.WaitFor(() => d.TopPage is TenderOrders && app.Store.TenderOrders.Count == orders + 1), d.Show());
                var order = app.Store.TenderOrders.Single(x => x.Note == "Deliver before March");
                Assert.True(d.WaitForText(order.Code), d.Show());
                Assert.Equal(2, order.InvestingOfferID);
                Assert.Equal(1, order.StatusID);
                Assert.Equal("Deliver before March", order.Note);
                // The delivery address comes from the picked "Main warehouse", and the single
                // order line must point to tender product 104.
                Assert.Equal("100 Harbour Road", order.WarehouseAddress);
                Assert.Equal(30, order.OrderTotalQty);
                Assert.Equal(255m, order.OrderTotalAmount);
                Assert.Equal((104, 4), (order.Products.Single().InvestingProductID, order.Products.Single().ID));
            }
        }

        [Fact]
        public void TenderRulesRefuseWhatThePagesCheck()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                // These calls go straight to App.RestBridge with no page in between, showing that
                // the rules the pages check are also enforced on the request side.
                var rest = App.RestBridge;
                var count = app.Store.Tenders.Count;
                // One request lacks products and the other lacks a name; each is refused with its
                // own status, and neither changes the tender count.
                var noProducts = rest.AdminAddTender(new AddTenderRequestArgs { Tender = new InvestingModel { Name = "Empty" } }).Result;
                Assert.Equal("TenderProductsRequired", noProducts.StatusDesc);
                var noName = rest.AdminAddTender(new AddTenderRequestArgs { Tender = new InvestingModel { Products = new List<InvestingProductModel> { new InvestingProductModel { ID = 2, ItemCount = 5 } } } }).Result;
                Assert.Equal("TenderNameRequired", noName.StatusDesc);
                Assert.Equal(count, app.Store.Tenders.Count);

                // Finishing tender 1 with StatusID 3 succeeds and stores the status "Finished"; a
                // later cancel with StatusID 2 is refused because the tender is no longer ongoing.
                Assert.True(rest.SetTenderStatus(new SetTenderStatusRequestArgs { TenderID = 1, StatusID = 3 }).Result.Success);
                Assert.Equal("TenderNotOngoing", rest.SetTenderStatus(new SetTenderStatusRequestArgs { TenderID = 1, StatusID = 2 }).Result.StatusDesc);
                Assert.Equal("Finished", app.Store.Tenders.Single(x => x.ID == 1).Status);
                var orders = app.Store.TenderOrders.Count;
                var order = new NewInvestingOrderRequestArgs { InvestingID = 1, InvestingOfferID = 2, WareHouseID = 1, InvestingOrderProducts = new List<InvestingOrderProductsModel> { new InvestingOrderProductsModel { InvestingProductID = 104 } } };
                Assert.Equal("TenderNotOngoing", rest.AddNewInvestingOrder(order).Result.StatusDesc);
                // The tender's StatusID is set back to 1 directly in the store so the next
                // requests get past the ongoing check and reach the later rules.
                app.Store.Tenders.Single(x => x.ID == 1).StatusID = 1;
                // Each step changes one field so a different rule is hit; with product ID 1 still
                // set, the final OfferNotFound also shows the offer is checked before the
                // products.
                order.WareHouseID = 99;
                Assert.Equal("WarehouseNotFound", rest.AddNewInvestingOrder(order).Result.StatusDesc);
                order.WareHouseID = 1;
                order.InvestingOrderProducts[0].InvestingProductID = 1;
                Assert.Equal("OrderProductsRequired", rest.AddNewInvestingOrder(order).Result.StatusDesc);
                order.InvestingOfferID = 9;
                Assert.Equal("OfferNotFound", rest.AddNewInvestingOrder(order).Result.StatusDesc);
                Assert.Equal(orders, app.Store.TenderOrders.Count);
                Assert.Equal("OfferNotFound", rest.GetOfferDetails(new GetOfferDetailsRequestArgs { OfferID = 9 }).Result.StatusDesc);
                Assert.Equal("TenderNotFound", rest.GetProductOffers(new GetTenderProductOffersRequestArgs { TenderID = 9, InvestingProductID = 104 }).Result.StatusDesc);

                // StatusID 9 is refused as a status change, and receiving shipment 11 works once
                // but is refused the second time.
                Assert.Equal("InvalidStatusChange", rest.SetInvestingOrderStatus(new SetTenderOrderStatusRequestArgs { TenderOrderID = 1, StatusID = 9 }).Result.StatusDesc);
                Assert.True(rest.SetTenderOrderShipmentReceived(new SetTenderOrderShipmentReceivedRequestArgs { OrderShipmentID = 11 }).Result.Success);
                Assert.Equal("ShipmentAlreadyReceived", rest.SetTenderOrderShipmentReceived(new SetTenderOrderShipmentReceivedRequestArgs { OrderShipmentID = 11 }).Result.StatusDesc);

                // Receiving sample shipment 21 twice must add exactly one stock row, so the
                // refused second call adds none.
                var stock = app.Store.Stock.Count;
                Assert.True(rest.SetSamplesShipmentReceived(new SetShipmentReceivedRequestArgs { SampleID = 2, ShipmentID = 21 }).Result.Success);
                Assert.Equal("ShipmentAlreadyReceived", rest.SetSamplesShipmentReceived(new SetShipmentReceivedRequestArgs { SampleID = 2, ShipmentID = 21 }).Result.StatusDesc);
                Assert.Equal(stock + 1, app.Store.Stock.Count);

                // Stock item 1 yields no product for a test, the same case the screen test below
                // refuses.
                Assert.False(rest.GetProductForTest(new GetTestProductRequestArgs { StockID = 1 }).Result.Success);
            }
        }

        [Fact]
        public void AWrongStockNumberOpensNoTest()
        {
            using (var app = AdminOnMenu("Quality tests"))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is TestManagement), d.Show());
                d.Tap("btnNew");
                d.Type("txtStockID", "1");
                d.Tap("btnContinue");
                Assert.True(d.WaitForText("No sample item with this number"), d.Show());
                d.Answer("OK");
                // The page stays on step 1 and the store still holds exactly one test, so a wrong
                // number creates nothing.
                Assert.True(d.TopPage is NewTestStep1);
                Assert.Single(app.Store.Tests);
            }
        }
    }
}
