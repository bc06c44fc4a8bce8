/*
 * Runs shop, reseller and customer sessions through the sales, cart and stream-interest screens,
 * checking the screen text and the store after the key steps. See and WaitForPage wait for a text
 * or a page type and put the screen into the failure message. Open only taps through the "lblOps"
 * menu, so each call is followed by a wait. ShopID and ResellerID are the account IDs whose cart
 * counts and interests are read from the store.
 */
using System;
using System.Linq;
using LanneVan.Pages.Common.Order;
using LanneVan.Pages.Shop;
using Xunit;

namespace LanneVan.Tests
{
    public class ShopTests
    {
        const int ShopID = 5, ResellerID = 3;

        static void See(AppSession app, string text) => Assert.True(app.Driver.WaitForText(text), "'" + text + "' is not on the screen:\n" + app.Screen);

        static void WaitForPage<T>(AppSession app) => Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is T), typeof(T).Name + " did not open:\n" + app.Screen);

        /// <summary>
        /// Opens a menu entry without waiting; callers follow it with WaitForPage or See.
        /// </summary>
        static void Open(AppSession app, string menuItem)
        {
            app.Driver.Tap("lblOps");
            app.Driver.Tap(menuItem);
        }

        [Fact]
        public void ShopSellsFromTheStoreCartThenListsTheSale()
        {
            using (var app = new AppSession(AppSession.Shop, AppSession.ShopPassword))
            {
                Open(app, "Sales");
                WaitForPage<SalesPage>(app);
                See(app, "Label.NoSalesToday");
                app.Driver.Tap("New Sale");
                WaitForPage<NewSalePage>(app);
                See(app, "Label.CartEmpty");
                app.Driver.Tap("btnQRCode");
                // Scanning a stock code loads its product onto the sale page.
                Assert.Equal(1, app.Driver.Scan("LV-STK-00004"));
                See(app, "iPhone 12 Battery");
                app.Driver.Tap("btnAddToCart");
                // Typing "1.5" and then tapping increase must leave the count at "1", with no UI
                // errors recorded.
                app.Driver.Type("txtCount", "1.5");
                app.Driver.Tap(app.Numbered("txtCount", "ToolButton")); // the count's increase button
                See(app, "txtCount \"1\"");
                Assert.Empty(app.Driver.Ui.Errors);
                app.Driver.Type("txtCount", "2");
                app.Driver.Tap("Button.AddtoCart");
                // The cart count of the shop's account must reach 2 after the add.
                Assert.True(app.Driver.WaitFor(() => app.Store.CartItemsCount(ShopID) == 2), app.Screen);
                app.Driver.Type("filterText", "");
                See(app, "P-1002");
                // Two pieces at 29.9 give 59.8 in the user's currency; splitting the screen on
                // that quoted amount gives one part more than its occurrences, so 3 parts mean 2
                // occurrences, the line amount and the total.
                var amount = "\"" + Statics.ConvertToUserCurrency(2 * 29.9m) + "\"";
                Assert.Equal(2, app.Screen.Split(amount).Length - 1); // the line's amount and the total
                app.Driver.Tap("Button.Checkout");
                WaitForPage<OrderConfirmation>(app);
                See(app, "1 Market Street");
                app.Driver.Tap("Cash on delivery");
                app.Driver.Tap("btnPlaceOrder");
                app.Driver.Tap("btnPayNow");
                app.Driver.Tap("Evet");
                See(app, "Dialog.OrderCreatedSuccessfully");
                app.Driver.Tap("Tamam");
                // The sale is stored as an order of the shop's own account, and the shop's cart is
                // empty afterwards.
                var sale = app.Store.Orders.Single(x => x.CustomerAccountID == ShopID);
                Assert.Equal(0, app.Store.CartItemsCount(ShopID));
                Open(app, "Sales");
                See(app, sale.TransactionCode);
                Assert.Contains(amount, app.Screen);
                app.Driver.Back();
                // End of day must list the same sale under "Sue Shop".
                Open(app, "End of day");
                See(app, sale.TransactionCode);
                Assert.Contains("\"Sue Shop\"", app.Screen);
            }
        }

        [Fact]
        public void CustomerSetsUpStreamInterests()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                app.Driver.Tap("Button.CustomizeStream");
                app.Driver.Tap("Button.CustomizeStream");
                WaitForPage<LanneVan.Pages.Account.StreamInterestBuilder>(app);
                See(app, "LCD Screen");
                See(app, "Apple");
                app.Driver.Tap("btnBrandsEdit");
                See(app, "Samsung");
                app.Driver.Tap("Samsung");
                app.Driver.Tap("OK");
                app.Driver.Tap("btnModelsEdit");
                See(app, "Galaxy S10");
                app.Driver.Tap("Galaxy S10");
                app.Driver.Tap("OK");
                // "LCD Screen" was shown as a chosen part type, so tapping it removes it, and the
                // stored part types end empty.
                app.Driver.Tap("LCD Screen");
                app.Driver.Tap("Button.Save");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is LanneVan.Pages.MMHomeV2), app.Screen);
                // Interests are stored under account 2: Apple, which was shown at the start, plus
                // Samsung, and only the model Galaxy S10.
                var interests = app.Store.Interests[2];
                Assert.Equal(new[] { "Apple", "Samsung" }, interests.Var_Brands.Select(x => x.Name));
                Assert.Equal("Galaxy S10", interests.Var_Models.Single().Name);
                Assert.Empty(interests.Var_Parttypes);
            }
        }

        [Fact]
        public void ResellerOrdersInBulkFromResellerHome()
        {
            using (var app = new AppSession(AppSession.Reseller, AppSession.ResellerPassword))
            {
                Open(app, "Home");
                WaitForPage<LanneVan.Pages.Reseller.ResellerHome>(app);
                app.Driver.Tap("lblProducts");
                WaitForPage<LanneVan.Pages.Reseller.Products.ProductsList>(app);
                // Adding to cart before any count is set must add nothing.
                app.Driver.Tap("Button.AddtoCart");
                Assert.Equal(0, app.Store.CartItemsCount(ResellerID));
                app.Driver.Tap("Filter");
                app.Driver.Tap("lbtnBrands");
                app.Driver.Tap("Samsung");
                app.Driver.Tap("Apply");
                // After the Samsung brand filter, the iPhone item must leave the list.
                Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("iPhone 12 Battery")), app.Screen);
                app.Driver.Tap("Galaxy S10 Back Cover White");
                // A lone "-" in the count box must not record a UI error.
                app.Driver.Type("txtCount", "-");
                Assert.Empty(app.Driver.Ui.Errors);
                app.Driver.Type("txtCount", "3");
                app.Driver.Tap("Galaxy S10 LCD Screen Black");
                See(app, "$36.00");
                app.Driver.Tap("Button.AddtoCart");
                app.Driver.Tap("Go To Cart");
                WaitForPage<LanneVan.Pages.Common.Cart.CartPage>(app);
                // The cart must hold 4 items, with "$100.00" shown on the cart page.
                Assert.Equal(4, app.Store.CartItemsCount(ResellerID));
                See(app, "$100.00");
            }
        }

        [Fact]
        public void AnUnknownCodeAtTheSaleAndACancelledInterestEditStoreNothing()
        {
            using (var app = new AppSession(AppSession.Shop, AppSession.ShopPassword))
            {
                Open(app, "Sales");
                app.Driver.Tap("New Sale");
                WaitForPage<NewSalePage>(app);
                app.Driver.Tap("btnQRCode");
                // An unknown code still counts as one scan but brings the no-product dialog and
                // leaves the cart empty.
                Assert.Equal(1, app.Driver.Scan("NO-SUCH-CODE"));
                See(app, "Dialog.NoProductQR");
                Assert.Equal(0, app.Store.CartItemsCount(ShopID));
                // Goes back up to three times, stopping early once MMHomeV2 is on top.
                for (int i = 0; i < 3 && !(app.Driver.TopPage is LanneVan.Pages.MMHomeV2); i++)
                    app.Driver.Back();
                app.Driver.Tap("lblHome");
                app.Driver.Tap("Button.CustomizeStream");
                app.Driver.Tap("Button.CustomizeStream");
                WaitForPage<LanneVan.Pages.Account.StreamInterestBuilder>(app);
                app.Driver.Tap("btnBrandsEdit");
                app.Driver.Tap("Apple");
                app.Driver.Tap("Tamam");
                See(app, "Apple");
                // Apple is chosen, then the choice is cleared and the builder cancelled, so the
                // store must hold no interests for the shop's account.
                app.Driver.Tap("Clear");
                app.Driver.Tap("btnCancel");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is LanneVan.Pages.MMHomeV2), app.Screen);
                Assert.False(app.Store.Interests.ContainsKey(ShopID));
            }
        }
    }
}
