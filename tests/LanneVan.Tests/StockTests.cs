/*
 * Exercises stock handling in two ways: most tests drive the app through an admin AppSession and
 * then read the shared Store to check what was recorded, while the last two start the API host
 * directly and post JSON to its actions to check refusals and status rules without the UI. The
 * static helpers wrap the driver so a failed wait or text check prints the screen together with
 * the UI errors. OpenStock and OpenReceiving return an open session that the caller's using block
 * must dispose. Tests that seed data change the Store under its Sync lock before touching the UI,
 * because the store is shared with the running app.
 */
using System;
using System.Linq;
using LanneVan.Pages.Management.Stock;
using Xunit;

namespace LanneVan.Tests
{
    public class StockTests
    {
        /// <summary>
        /// Failure message for the helpers below: the rendered screen followed by each recorded UI
        /// error on its own line.
        /// </summary>
        static string Info(AppSession app) => app.Screen + string.Join("\n", app.Driver.Ui.Errors);

        static void Wait(AppSession app, Func<bool> condition) => Assert.True(app.Driver.WaitFor(condition), Info(app));

        static void See(AppSession app, string text) => Assert.True(app.Driver.WaitForText(text), Info(app));

        /// <summary>
        /// Waits up to fifteen seconds for any toast to leave the screen, so that a later text
        /// check cannot be satisfied by an old toast; tests call it after each refusal message
        /// before entering the next code.
        /// </summary>
        static void ToastGone(AppSession app) => Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("ToastPage"), TimeSpan.FromSeconds(15)), Info(app));

        /// <summary>
        /// Signs in as admin, opens Stock from the operations tab and waits for the main warehouse
        /// to be listed before any option is tapped; with a null option the session is left on the
        /// stock page.
        /// </summary>
        static AppSession OpenStock(string option = null)
        {
            var app = new AppSession(AppSession.Admin, AppSession.AdminPassword);
            app.Driver.Tap("lblOps");
            app.Driver.Tap("Stock");
            Wait(app, () => app.Driver.TopPage is StockManagement);
            See(app, "Main warehouse");
            if (option != null)
            {
                app.Driver.Tap("btnOptions");
                app.Driver.Tap(option);
            }
            return app;
        }

        /// <summary>
        /// Types into the named field and then presses Enter on it, which is how the QR fields
        /// below submit a code.
        /// </summary>
        static void Enter(AppSession app, string name, string text)
        {
            app.Driver.Type(name, text);
            app.Driver.Enter(name);
        }

        [Fact]
        public void RemoveStockByQRCode()
        {
            using (var app = OpenStock("Button.RemoveStock"))
            {
                Wait(app, () => app.Driver.TopPage is RemoveStockWithQRCode);
                // Used items are counted first so the end of the test can check that exactly one
                // more became used.
                int used = app.Store.Stock.Count(x => x.IsUsed);
                app.Driver.Tap("btnQRCode");
                // btnQRCode opens the scanner and Scan feeds it a code; the unknown code typed
                // afterwards must be refused without dropping the item already listed.
                app.Driver.Scan("LV-STK-00001");
                See(app, "LV-STK-00001");
                Enter(app, "txtQrCode", "NO-SUCH-CODE");
                See(app, "No product found with this QR Code!");
                ToastGone(app);
                // Removing asks whether to keep removing, and No returns to the stock page.
                app.Driver.Tap("btnRemoveStock");
                See(app, "Dialog.KeepRemoving");
                app.Driver.Tap("No");
                Wait(app, () => app.Driver.TopPage is StockManagement);
                Assert.True(app.Store.Stock.Single(x => x.QRCode == "LV-STK-00001").IsUsed);
                Assert.Equal(used + 1, app.Store.Stock.Count(x => x.IsUsed));
            }
        }

        [Fact]
        public void StocktakingAddsScannedItemsToTheChosenWarehouse()
        {
            using (var app = OpenStock("Button.NewStock"))
            {
                // The count is taken before three codes are entered, so the final check proves
                // only the one free label was added.
                int before = app.Store.Stock.Count;
                Wait(app, () => app.Driver.TopPage is ProductListToFreeStock);
                app.Driver.Type("filterText", "iPhone 12");
                See(app, "iPhone 12 Battery");
                app.Driver.Tap("iPhone 12 Battery");
                Wait(app, () => app.Driver.TopPage is AddStockWithQRCode);
                // No warehouse is chosen yet, so the page asks for one and City shop storage is
                // picked from the warehouse list.
                See(app, "Label.SelectWarehouse");
                app.Driver.Tap("btnChangeWarehouse");
                Wait(app, () => app.Driver.TopPage is AddWareHouseToFreeStock);
                See(app, "City shop storage");
                app.Driver.Tap("City shop storage");
                Wait(app, () => app.Driver.TopPage is AddStockWithQRCode);
                See(app, "City shop storage");
                Assert.Empty(app.Driver.Ui.Errors);
                Enter(app, "txtQrCode", "LV-QR-00001");
                // A count starting with (1 shows the free label was accepted; an unknown label and
                // one already used by stock item LV-STK-00002 are then each refused.
                See(app, "(1 ");
                Enter(app, "txtQrCode", "LV-QR-99999");
                See(app, "There is no such QR Code in the system!");
                ToastGone(app);
                Enter(app, "txtQrCode", "LV-STK-00002");
                See(app, "A product with this QR code has already been added to stock!");
                ToastGone(app);
                app.Driver.Tap("btnSaveStock");
                See(app, "Dialog.KeepAdding");
                app.Driver.Tap("No");
                Wait(app, () => !(app.Driver.TopPage is AddStockWithQRCode));
                var added = app.Store.Stock.Single(x => x.QRCode == "LV-QR-00001");
                // The added item must carry the battery's product ID 2 and the chosen warehouse's
                // ID 2, and the total grows by one only.
                Assert.Equal(2, added.ProductID);
                Assert.Equal(2, added.WarehouseID);
                Assert.Equal(before + 1, app.Store.Stock.Count);
            }
        }

        [Fact]
        public void TransferSendsAPackOfItemsToAnotherWarehouse()
        {
            using (var app = OpenStock("Button.TransferOfStock"))
            {
                Wait(app, () => app.Driver.TopPage is StockTransportStep1);
                // The pack code is typed without Enter, and Continue must be refused until a
                // destination warehouse is chosen.
                app.Driver.Type("txtQrCode", "LV-PACK-001");
                app.Driver.Tap("btnContinue");
                See(app, "Form.FillRequiredField");
                ToastGone(app);
                app.Driver.Tap("btnChangeWarehouse");
                Wait(app, () => app.Driver.TopPage is StockTransportWarehouses);
                See(app, "City shop storage");
                app.Driver.Tap("City shop storage");
                Wait(app, () => app.Driver.TopPage is StockTransportStep1);
                See(app, "City shop storage");
                app.Driver.Type("txtNote", "For the shop");
                app.Driver.Tap("btnContinue");
                Wait(app, () => app.Driver.TopPage is StockTransportStep2);
                // Each item must appear in the list before the next code is entered.
                Enter(app, "txtQrCode", "LV-STK-00004");
                See(app, "LV-STK-00004");
                Enter(app, "txtQrCode", "LV-STK-00005");
                See(app, "LV-STK-00005");
                app.Driver.Tap("btnSave");
                See(app, "Dialog.KeepAddItems");
                app.Driver.Tap("No");
                Wait(app, () => app.Driver.TopPage is StockManagement);
                // Exactly one pack is recorded, with the typed code, destination warehouse 2,
                // status 6 and the typed note.
                var pack = app.Store.Packs.Single();
                Assert.Equal("LV-PACK-001", pack.QRCode);
                Assert.Equal(2, pack.ToWarehouseID);
                Assert.Equal(6, pack.StatusID);
                Assert.Equal("For the shop", pack.Note);
                // Until the pack is accepted the sent items stay in warehouse 1 and are only
                // flagged as on transport.
                Assert.All(app.Store.Stock.Where(x => x.QRCode == "LV-STK-00004" || x.QRCode == "LV-STK-00005"), x => Assert.True(x.OnTransport && x.WarehouseID == 1));
            }
        }

        [Fact]
        public void ReceivingWarehouseAcceptsADeliveredPack()
        {
            using (var app = OpenStock())
            {
                // Seeds a pack with status 3 from account 1 to warehouse 2; PackStocks maps pack
                // ID 1 to stock IDs 6 and 7, which are flagged on transport to match.
                lock (app.Store.Sync)
                {
                    app.Store.Packs.Add(new LanneVan.Models.StockTransportPackModel { ID = 1, QRCode = "LV-PACK-009", StatusID = 3, Status = "On Transport", FromAccountID = 1, ToAccountID = 1, ToWarehouseID = 2 });
                    app.Store.PackStocks[1] = new System.Collections.Generic.List<int> { 6, 7 };
                    app.Store.Stock.Where(x => x.ID == 6 || x.ID == 7).ToList().ForEach(x => x.OnTransport = true);
                }
                app.Driver.Tap("btnOptions");
                app.Driver.Tap("Transfer Details");
                Wait(app, () => app.Driver.TopPage is StockTransferWarehouseFilterPage);
                See(app, "City shop storage");
                app.Driver.Tap("City shop storage");
                Wait(app, () => app.Driver.TopPage is StockTransferList);
                See(app, "LV-PACK-009");
                // The screen is split into lines and the value line after each label is read: the
                // pack must show two stocks and zero samples.
                var lines = app.Screen.Split('\n');
                Assert.Contains("\"2\"", lines[Array.FindIndex(lines, x => x.Contains("\"Stocks\"")) + 1]);
                Assert.Contains("\"0\"", lines[Array.FindIndex(lines, x => x.Contains("\"Sample Count\"")) + 1]);
                // Delivery is marked first, which shows Confirmation Waiting, and only then is
                // Accept Package chosen on the same row.
                app.Driver.Tap("LV-PACK-009");
                app.Driver.Tap("Package Delivered");
                See(app, "Confirmation Waiting");
                app.Driver.Tap("LV-PACK-009");
                app.Driver.Tap("Accept Package");
                See(app, "Accept");
                // Accepting sets the pack to status 2 and moves both items to warehouse 2, naming
                // it and clearing their transport flag.
                Assert.Equal(2, app.Store.Packs.Single().StatusID);
                Assert.All(app.Store.Stock.Where(x => x.ID == 6 || x.ID == 7), x => Assert.True(!x.OnTransport && x.WarehouseID == 2 && x.Warehouse == "City shop storage"));
            }
        }

        [Fact]
        public void WarehouseStockListsLeadToAnItemsDetails()
        {
            using (var app = OpenStock())
            {
                // Product 3 loses its OemCode before the pages open, and the empty Ui.Errors check
                // at the end shows the lists still render it.
                lock (app.Store.Sync)
                    app.Store.Products.Single(x => x.ID == 3).OemCode = null;
                app.Driver.Tap("Main warehouse");
                Wait(app, () => app.Driver.TopPage is StockManagementProductFilterList);
                See(app, "iPhone 12 Battery");
                See(app, "Galaxy S10 Back Cover White");
                // Filtering by battery hides the back cover, and clearing the filter restores the
                // list before the battery is opened.
                app.Driver.Type("filterText", "battery");
                Assert.DoesNotContain("Galaxy S10 Back Cover White", app.Screen);
                app.Driver.Type("filterText", "");
                app.Driver.Tap("iPhone 12 Battery");
                app.Driver.Tap("Details");
                Wait(app, () => app.Driver.TopPage is StockWarehouseFilterList);
                See(app, "LV-STK-00004");
                app.Driver.Tap("LV-STK-00004");
                app.Driver.Tap("Details");
                Wait(app, () => app.Driver.TopPage is StockDetails);
                See(app, "Main warehouse");
                See(app, "Brand New");
                Assert.Contains("Packed", app.Screen);
                app.Driver.Tap("Button.Edit");
                Wait(app, () => app.Driver.TopPage is EditStockDetails);
                // Changing the code to one already used by another item is refused; a free label
                // is then saved onto item 4.
                Enter(app, "txtQrCode", "LV-STK-00001");
                See(app, "A product with this QR code has already been added to stock!");
                ToastGone(app);
                Enter(app, "txtQrCode", "LV-QR-00002");
                app.Driver.Tap("btnSave");
                Wait(app, () => app.Driver.TopPage is StockDetails && app.Screen.Contains("LV-QR-00002"));
                Assert.Equal("LV-QR-00002", app.Store.Stock.Single(x => x.ID == 4).QRCode);
                Assert.Empty(app.Driver.Ui.Errors);
            }
        }

        /// <summary>
        /// Rows carry an options image button beside their text, so the found label's parent is
        /// cast to a layout and its single ImageButton is clicked through Ui.Invoke; Single throws
        /// if the row has none or several, and Settle lets the app react before the next tap.
        /// </summary>
        static void TapRowOptions(AppSession app, string rowText)
        {
            var row = app.Driver.Find(rowText);
            Assert.NotNull(row);
            app.Driver.Ui.Invoke(() => ((Xamarin.Forms.Layout<Xamarin.Forms.View>)row.Parent).Children.OfType<Xamarin.Forms.ImageButton>().Single().SendClicked());
            app.Driver.Settle();
        }

        [Fact]
        public void WarehousesAreAddedEditedAndGivenKeepers()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                app.Driver.Tap("lblOps");
                app.Driver.Tap("Warehouses");
                Wait(app, () => app.Driver.TopPage is LanneVan.Pages.Management.Warehouse.WarehouseManagement);
                See(app, "City shop storage");
                int before = app.Store.Warehouses.Count;
                app.Driver.Tap("Add New");
                Wait(app, () => app.Driver.TopPage is LanneVan.Pages.Management.Warehouse.AddOrEditWarehouse);
                // Saving with empty fields must add nothing.
                app.Driver.Tap("btnSave");
                Assert.Equal(before, app.Store.Warehouses.Count);
                app.Driver.Type("txtWarehouseName", "North depot");
                app.Driver.Type("txtWarehouseAddress", "5 North Road");
                app.Driver.Tap("btnSave");
                See(app, "Complete");
                app.Driver.Tap("OK");
                Wait(app, () => app.Driver.TopPage is LanneVan.Pages.Management.Warehouse.WarehouseManagement);
                See(app, "North depot");
                Assert.Equal("5 North Road", app.Store.Warehouses.Single(x => x.Name == "North depot").Address);

                TapRowOptions(app, "Main warehouse");
                app.Driver.Tap("Assign Keepers");
                Wait(app, () => app.Driver.TopPage is LanneVan.Pages.Management.Warehouse.WarehousesManaging);
                See(app, "Kim Keeper");
                // Kim Keeper is employee 951, and the assignment must show on both sides: the
                // warehouse's Keepers and the employee's AssignedWarehouses.
                app.Driver.Tap("Kim Keeper");
                app.Driver.Tap("btnSave");
                Wait(app, () => app.Driver.TopPage is LanneVan.Pages.Management.Warehouse.WarehouseManagement);
                Assert.Equal(951, app.Store.Warehouses.Single(x => x.ID == 1).Keepers.Single().ID);
                Assert.Equal("Main warehouse", app.Store.Employees.Single(x => x.ID == 951).AssignedWarehouses.Single().Name);

                // The toast from the keeper save is waited out before the next row is looked up.
                ToastGone(app);
                TapRowOptions(app, "North depot");
                app.Driver.Tap("Edit Details");
                Wait(app, () => app.Driver.TopPage is LanneVan.Pages.Management.Warehouse.AddOrEditWarehouse);
                app.Driver.Type("txtWarehouseName", "North depot 2");
                app.Driver.Tap("btnSave");
                app.Driver.Tap("OK");
                See(app, "North depot 2");
                // Editing renames in place, so the count stays one above the start.
                Assert.Equal(before + 1, app.Store.Warehouses.Count);
            }
        }

        /// <summary>
        /// Signs in as admin, opens Receive goods and taps the given source button, btnSamplesOrder
        /// or btnProductsOrder.
        /// </summary>
        static AppSession OpenReceiving(string source)
        {
            var app = new AppSession(AppSession.Admin, AppSession.AdminPassword);
            app.Driver.Tap("lblOps");
            app.Driver.Tap("Receive goods");
            Wait(app, () => app.Driver.TopPage is StockAddItemsStep1);
            app.Driver.Tap(source);
            return app;
        }

        [Fact]
        public void ReceivedSampleItemsAreLabelledIntoStock()
        {
            using (var app = OpenReceiving("btnSamplesOrder"))
            {
                See(app, "SMP-0070");
                app.Driver.Tap("SMP-0070");
                app.Driver.Tap("btnContinue");
                Wait(app, () => app.Driver.TopPage is StockAddItemsStep2);
                See(app, "iPhone 12 Battery");
                app.Driver.Tap("iPhone 12 Battery");
                app.Driver.Tap("btnContinue");
                Wait(app, () => app.Driver.TopPage is StockAddItemFromSample);
                // An unknown label is refused, and the item count then rises with each accepted
                // code, whether typed or scanned.
                Enter(app, "txtQrCode", "LV-QR-99999");
                See(app, "Invalid QR Code!");
                ToastGone(app);
                Enter(app, "txtQrCode", "LV-QR-00003");
                See(app, "(1 Items)");
                app.Driver.Tap("btnScan");
                app.Driver.Scan("LV-QR-00004");
                See(app, "(2 Items)");
                int before = app.Store.Stock.Count;
                app.Driver.Tap("btnSave");
                See(app, "Items added to stock! What's next?");
                // Answer picks an option in the follow-up prompt, here returning to stock
                // management.
                app.Driver.Answer("Back to Stock Management");
                Wait(app, () => app.Driver.TopPage is StockManagement);
                See(app, "Sample room");
                // Both items must belong to sample 70 and shipment 71, with product 2, warehouse
                // 50 and stock type Sample, in code order LV-QR-00003 then LV-QR-00004.
                var added = app.Store.Stock.Where(x => x.SampleID == 70).ToList();
                Assert.Equal(new[] { "LV-QR-00003", "LV-QR-00004" }, added.Select(x => x.QRCode).OrderBy(x => x));
                Assert.All(added, x => Assert.True(x.ProductID == 2 && x.WarehouseID == 50 && x.SampleShipmentID == 71 && x.StockType == "Sample"));
                app.Driver.Tap("Sample room");
                Wait(app, () => app.Driver.TopPage is StockManagementProductFilterList && app.Screen.Contains("iPhone 12 Battery"));
                // The Sample room list must show 2 for the battery, the store must grow by two and
                // sample 70 must reach status 4.
                Assert.Contains("Label \"2\"", app.Screen);
                Assert.Equal(before + 2, app.Store.Stock.Count);
                Assert.Equal(4, app.Store.Samples.Single(x => x.ID == 70).SampleStatusID);
            }
        }

        [Fact]
        public void ReceivedTenderOrderItemsGoToTheOrdersWarehouse()
        {
            using (var app = OpenReceiving("btnProductsOrder"))
            {
                See(app, "TO-0070");
                app.Driver.Tap("TO-0070");
                app.Driver.Tap("btnContinue");
                Wait(app, () => app.Driver.TopPage is StockAddItemsStep3);
                See(app, "iPhone 11 LCD Screen Black");
                app.Driver.Tap("iPhone 11 LCD Screen Black");
                app.Driver.Tap("btnContinue");
                Wait(app, () => app.Driver.TopPage is StockAddItemFromProduct);
                Enter(app, "txtQrCode", "LV-QR-00005");
                See(app, "(1 Items)");
                // Entering the same label twice in one session is refused before any save.
                Enter(app, "txtQrCode", "LV-QR-00005");
                See(app, "This QR Code already added!");
                ToastGone(app);
                app.Driver.Tap("btnSave");
                See(app, "Items added to stock! What's next?");
                app.Driver.Answer("Back to Stock Management");
                Wait(app, () => app.Driver.TopPage is StockManagement);
                var added = app.Store.Stock.Single(x => x.QRCode == "LV-QR-00005");
                // Order items take the order and shipment IDs and land in warehouse 1; the label
                // becomes used and tender order 70 reaches status 4.
                Assert.True(added.OrderID == 70 && added.OrderShipmentID == 71 && added.ProductID == 1 && added.WarehouseID == 1);
                Assert.True(app.Store.Barcodes.Single(x => x.Barcode == "LV-QR-00005").IsUsed);
                Assert.Equal(4, app.Store.TenderOrders.Single(x => x.ID == 70).StatusID);
            }
        }

        [Fact]
        public void NewStockItemsWizardWalksThroughThePartsAndTakesLabels()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                app.Driver.Tap("lblOps");
                app.Driver.Tap("Add stock items");
                Wait(app, () => app.Driver.TopPage is StockAddItems);
                // Each tap narrows the next list, so choosing Apple must hide Samsung's models,
                // and the full chosen path is shown before labels are taken.
                See(app, "LCD Screen");
                app.Driver.Tap("LCD Screen");
                See(app, "Samsung");
                app.Driver.Tap("Apple");
                See(app, "iPhone 12");
                Assert.DoesNotContain("Galaxy S10", app.Screen);
                app.Driver.Tap("iPhone 11");
                See(app, "iPhone 11 Pro");
                app.Driver.Tap("iPhone 11 Pro");
                See(app, "Premium copy");
                app.Driver.Tap("Original");
                See(app, "White");
                app.Driver.Tap("Black");
                See(app, "LCD Screen / Apple / iPhone 11 / iPhone 11 Pro / Original / Black");
                // The field is found by its label text, trailing space included.
                Enter(app, "QR Code ", "LV-QR-00009");
                See(app, "(1 Items)");
                Enter(app, "QR Code ", "NO-SUCH-LABEL");
                See(app, "Invalid QR Code!");
            }
        }

        [Fact]
        public void BarcodesPageListsFreeLabelsOnly()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                // LV-QR-00007 is marked used before the page opens, so it must be refused while
                // the free LV-QR-00006 is listed.
                lock (app.Store.Sync)
                    app.Store.Barcodes.Single(x => x.Barcode == "LV-QR-00007").IsUsed = true;
                app.Driver.Tap("lblOps");
                app.Driver.Tap("Barcodes");
                Wait(app, () => app.Driver.TopPage is AddBarcode);
                Enter(app, "txtQrCode", "LV-QR-00006");
                See(app, "LV-QR-00006");
                Enter(app, "txtQrCode", "LV-QR-00007");
                See(app, "This QR Code already in stock!");
                ToastGone(app);
                Enter(app, "txtQrCode", "NO-SUCH-LABEL");
                See(app, "Invalid QR Code!");
            }
        }

        /// <summary>
        /// Serializes the body to JSON, posts it to api/ plus the action and parses the reply;
        /// .Result blocks, so each call finishes before the next starts.
        /// </summary>
        static Newtonsoft.Json.Linq.JObject Post(System.Net.Http.HttpClient client, string api, string action, object body) =>
            Newtonsoft.Json.Linq.JObject.Parse(client.PostAsync(api + "/api/" + action, new System.Net.Http.StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(body), System.Text.Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result);

        /// <summary>
        /// A refusal has Success false and a StatusDesc beginning with the given code, and the
        /// whole reply is printed on failure.
        /// </summary>
        static void Refused(Newtonsoft.Json.Linq.JObject res, string desc)
        {
            Assert.False((bool)res["Success"], res.ToString());
            Assert.StartsWith(desc, (string)res["StatusDesc"]);
        }

        [Fact]
        public void StoreRefusesWhatItCannotHoldAndTransfersFollowTheirStatusOrder()
        {
            // The API host is built on port 0 so the system picks a free port; Address reads the
            // bound address, StoreOf gives direct access to its store, and the host is stopped in
            // finally even when an assertion fails.
            var server = LanneVan.Api.Program.Build(new string[0], "http://127.0.0.1:0");
            server.StartAsync().Wait();
            try
            {
                var api = LanneVan.Api.Program.Address(server);
                var store = LanneVan.Api.Program.StoreOf(server);
                var client = new System.Net.Http.HttpClient();
                int before = store.Stock.Count;
                // item builds a stock entry for a QR code with fixed product, type, item status
                // and packing status IDs.
                Func<string, object> item = qr => new { QRCode = qr, ProductID = 1, StockTypeID = 2, ItemStatusID = 1, PackingStatusID = 1 };

                // Warehouse 99 does not exist, UNPRINTED is not a known label and LV-STK-00003 is
                // already in stock, so all three are refused; CheckSystemBarcode answers ID 0 for
                // the unknown label.
                Refused(Post(client, api, "Stock/AddProductToStock", new { ToWarehouseID = 99, StockItems = new[] { item("LV-QR-00002") } }), "WarehouseNotFound");
                Refused(Post(client, api, "Stock/AddProductToStock", new { ToWarehouseID = 1, StockItems = new[] { item("UNPRINTED") } }), "QRCodeNotAvailable");
                Refused(Post(client, api, "Stock/AddProductToStock", new { ToWarehouseID = 1, StockItems = new[] { item("LV-STK-00003") } }), "QRCodeNotAvailable");
                Assert.Equal(0, (int)Post(client, api, "Stock/CheckSystemBarcode", new { QRCode = "UNPRINTED" })["Barcode"]["ID"]);
                // A free label is accepted once and refused the second time, so the count rises by
                // one.
                Assert.True((bool)Post(client, api, "Stock/AddProductToStock", new { ToWarehouseID = 1, StockItems = new[] { item("LV-QR-00002") } })["Success"]);
                Refused(Post(client, api, "Stock/AddProductToStock", new { ToWarehouseID = 1, StockItems = new[] { item("LV-QR-00002") } }), "QRCodeNotAvailable");
                Assert.Equal(before + 1, store.Stock.Count);

                // Transport to warehouse 1 is refused for this item, while to warehouse 2 it
                // succeeds; after that the item can neither join a second pack nor be removed, and
                // pack P1 can be looked up by its code.
                Refused(Post(client, api, "Stock/TransportOfStock", new { PackDetails = new { QRCode = "P1", ToWarehouseID = 1 }, StockItems = new[] { new { QRCode = "LV-STK-00001" } } }), "StockItemNotAvailable");
                Assert.True((bool)Post(client, api, "Stock/TransportOfStock", new { PackDetails = new { QRCode = "P1", ToWarehouseID = 2 }, StockItems = new[] { new { QRCode = "LV-STK-00001" } } })["Success"]);
                Refused(Post(client, api, "Stock/TransportOfStock", new { PackDetails = new { QRCode = "P2", ToWarehouseID = 2 }, StockItems = new[] { new { QRCode = "LV-STK-00001" } } }), "StockItemNotAvailable");
                Refused(Post(client, api, "Stock/RemoveProductToStock", new { StockItems = new[] { new { QRCode = "LV-STK-00001" } } }), "StockItemNotFound");
                Assert.NotNull(Post(client, api, "Stock/CheckPackageQRCode", new { QRCode = "P1" })["StockTransportPack"]["ID"]);

                int pack = store.Packs.Single().ID;
                // A change with IsApproved and no status is refused with InvalidPackStatus;
                // statuses 3, 5 and 1 are then accepted in that order.
                Refused(Post(client, api, "Stock/EditStockTransferPackStatus", new { PackID = pack, IsApproved = true }), "InvalidPackStatus");
                Assert.True((bool)Post(client, api, "Stock/EditStockTransferPackStatus", new { PackID = pack, StatusID = 3 })["Success"]);
                Assert.True((bool)Post(client, api, "Stock/EditStockTransferPackStatus", new { PackID = pack, StatusID = 5 })["Success"]);
                Assert.True((bool)Post(client, api, "Stock/EditStockTransferPackStatus", new { PackID = pack, StatusID = 1, Note = "Damaged box" })["Success"]);
                // After status 1 with a note the item is still on transport in warehouse 1, and
                // the pack holds the note.
                var first = store.Stock.Single(x => x.QRCode == "LV-STK-00001");
                Assert.True(first.OnTransport && first.WarehouseID == 1);
                Assert.Equal("Damaged box", store.Packs.Single().Note);
                // IsRetransfer is then accepted, and the pack's history must hold five entries in
                // all.
                Assert.True((bool)Post(client, api, "Stock/EditStockTransferPackStatus", new { PackID = pack, IsRetransfer = true })["Success"]);
                Assert.Equal(5, store.PackHistory.Count);

                // Cancelling a second pack with a note frees its item from transport.
                Assert.True((bool)Post(client, api, "Stock/TransportOfStock", new { PackDetails = new { QRCode = "P3", ToWarehouseID = 2 }, StockItems = new[] { new { QRCode = "LV-STK-00002" } } })["Success"]);
                int other = store.Packs.Single(x => x.QRCode == "P3").ID;
                Assert.True((bool)Post(client, api, "Stock/EditStockTransferPackStatus", new { PackID = other, IsCancelled = true, Note = "Not needed" })["Success"]);
                Assert.False(store.Stock.Single(x => x.QRCode == "LV-STK-00002").OnTransport);
            }
            finally
            {
                server.StopAsync().Wait();
            }
        }
    

        [Fact]
        public void ReceivingAndKeeperCallsRefuseWhatTheStoreCannotHold()
        {
            var server = LanneVan.Api.Program.Build(new string[0], "http://127.0.0.1:0");
            server.StartAsync().Wait();
            try
            {
                var api = LanneVan.Api.Program.Address(server);
                var store = LanneVan.Api.Program.StoreOf(server);
                var client = new System.Net.Http.HttpClient();
                // order wraps one item in order 70, shipment 71 and shipment product 101.
                Func<string, object> item = qr => new { QRCode = qr, ProductID = 1 };
                Func<string, object> order = qr => new { InvestingOrderID = 70, InvestingOrderShipmentID = 71, InvestingOrderShipmentInvestingProductID = 101, StockItems = new[] { item(qr) } };

                // CheckIfBarcodeExists returns a null Barcode for an unknown label.
                Assert.Equal(Newtonsoft.Json.Linq.JTokenType.Null, Post(client, api, "Products/CheckIfBarcodeExists", new { Barcode = "UNPRINTED" })["Barcode"].Type);
                // Receiving refuses an empty item list, an unknown label, a label already in
                // stock, and sample shipment 99, which holds no such product.
                Refused(Post(client, api, "Stock/AddItemsToStock", new { InvestingOrderID = 70, StockItems = new object[0] }), "NoStockItems");
                Refused(Post(client, api, "Stock/AddItemsToStock", order("UNPRINTED")), "QRCodeNotAvailable");
                Refused(Post(client, api, "Stock/AddItemsToStock", order("LV-STK-00001")), "QRCodeNotAvailable");
                Refused(Post(client, api, "Stock/AddItemsToStock", new { IsSample = true, InvestingSampleID = 70, InvestingSampleShipmentID = 99, StockItems = new[] { item("LV-QR-00008") } }), "ShipmentProductNotFound");
                // A free label is received once, is then reported as used and is refused a second
                // time.
                Assert.True((bool)Post(client, api, "Stock/AddItemsToStock", order("LV-QR-00008"))["Success"]);
                Assert.True((bool)Post(client, api, "Products/CheckIfBarcodeExists", new { Barcode = "LV-QR-00008" })["Barcode"]["IsUsed"]);
                Refused(Post(client, api, "Stock/AddItemsToStock", order("LV-QR-00008")), "QRCodeNotAvailable");

                // Keeper links are refused for an unknown warehouse or employee, whether set from
                // the warehouse or from the employee.
                Refused(Post(client, api, "Tender/EditWarehouseAccounts", new { WarehouseID = 99, AccountIDs = new[] { 951 } }), "WarehouseNotFound");
                Refused(Post(client, api, "Tender/EditWarehouseAccounts", new { WarehouseID = 1, AccountIDs = new[] { 12345 } }), "EmployeeNotFound");
                Refused(Post(client, api, "Employees/EditEmployeeWarehouses", new { AccountID = 951, WarehouseIDs = new[] { 99 } }), "WarehouseNotFound");
                // Assigning 951 to warehouse 1 and then setting 951's warehouses to only 2 must
                // leave warehouse 1 with no keepers, so each call replaces the links rather than
                // adding to them.
                Assert.True((bool)Post(client, api, "Tender/EditWarehouseAccounts", new { WarehouseID = 1, AccountIDs = new[] { 951 } })["Success"]);
                Assert.True((bool)Post(client, api, "Employees/EditEmployeeWarehouses", new { AccountID = 951, WarehouseIDs = new[] { 2 } })["Success"]);
                Assert.Empty(store.Warehouses.Single(x => x.ID == 1).Keepers);
                Assert.Equal(951, store.Warehouses.Single(x => x.ID == 2).Keepers.Single().ID);
                // The employee details must list warehouse 2 as the only assigned warehouse.
                Assert.Equal(2, ((Newtonsoft.Json.Linq.JArray)Post(client, api, "Employees/GetEmployeeDetails", new { EmployeeID = 951 })["Employee"]["AssignedWarehouses"]).Single()["ID"]);
            }
            finally
            {
                server.StopAsync().Wait();
            }
        }
    }
}
