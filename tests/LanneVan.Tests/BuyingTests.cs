/*
 * Tests of cart, checkout, payment, order status and rating flows. Carts and orders are mostly
 * prepared straight in the server's Store under Store.Sync, using BuyingEndpoints.AddItem and
 * CartEndpoints, and the UI is then driven through checkout or My Orders. Results are checked
 * against Store.Orders, OrderPayments, OrderStores, cart item counts and the account's Debit. The
 * customer is account 2 throughout, with a Debit balance of 500 before any payment. The last test
 * sends requests through App.RestBridge on the UI thread to collect each refusal code.
 */
using System;
using System.Linq;
using LanneVan.Api;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Common.Cart;
using LanneVan.Pages.Common.Order;
using Xamarin.Forms;
using Xunit;

namespace LanneVan.Tests
{
    public class BuyingTests
    {
        /// <summary>
        /// Carts, orders and favourites in the Store are keyed by this account ID.
        /// </summary>
        const int CustomerID = 2;

        static void See(AppSession app, string text) => Assert.True(app.Driver.WaitForText(text), "'" + text + "' is not on the screen:\n" + app.Screen);

        static void WaitForPage<T>(AppSession app) => Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is T), typeof(T).Name + " did not open:\n" + app.Screen);

        /// <summary>
        /// Without an own product, the customer's cart is empty before it takes over the guest's
        /// lines.
        /// </summary>
        static AppSession WithCart(params (int product, int count)[] lines) => WithCart(0, lines);

        // The guest's cart filled on the server, and the customer's own earlier line of one piece unless ownProduct is 0; then the customer signs in and takes the guest's lines over.
        static AppSession WithCart(int ownProduct, params (int product, int count)[] lines)
        {
            // The session starts without signing in, so App.GuestID identifies the guest account
            // whose server cart is filled here.
            var app = new AppSession();
            lock (app.Store.Sync)
            {
                if (ownProduct != 0)
                    BuyingEndpoints.AddItem(app.Store, CartEndpoints.CartOf(app.Store, CustomerID), new OrderDetailModel() { ProductID = ownProduct, OrderCount = 1 });
                // The guest account is found by matching its GUID to the app's guest ID. Single
                // fails unless there is exactly one match.
                int guest = app.Store.Accounts.Single(a => a.IsGuest && a.Account.GUID.ToString() == App.GuestID).Account.ID;
                foreach (var line in lines)
                    BuyingEndpoints.AddItem(app.Store, CartEndpoints.CartOf(app.Store, guest), new OrderDetailModel() { ProductID = line.product, OrderCount = line.count });
            }
            // Signing in merges the guest's lines into the customer's cart, adding counts of the
            // same product. For example, an own product 2 plus guest lines (3,1) and (2,2) yield a
            // cart of (2,3) and (3,1).
            app.SignIn(AppSession.Customer, AppSession.CustomerPassword);
            return app;
        }

        // An order of the customer in the given state, as PlaceOrder leaves it.
        static OrderModel WithOrder(AppSession app, int status, params int[] products)
        {
            lock (app.Store.Sync)
            {
                var cart = CartEndpoints.CartOf(app.Store, CustomerID);
                // With no products given, the order holds one piece of product 1.
                foreach (var product in products.Length == 0 ? new[] { 1 } : products)
                    BuyingEndpoints.AddItem(app.Store, cart, new OrderDetailModel() { ProductID = product, OrderCount = 1 });
                var order = CartEndpoints.CartView(app.Store, cart);
                // The transaction code is LV plus the ID padded to six digits, so ID 7 gives
                // LV000007. This is the text OpenOrder later taps in My Orders.
                order.TransactionCode = "LV" + order.ID.ToString("D6");
                order.StatusID = status;
                order.OrderStatus = ((OrderStatus)status).ToString();
                // Dropping the cart moves its view into Orders, so the customer's cart count
                // starts again from 0.
                app.Store.Carts.Remove(CustomerID);
                app.Store.Orders.Add(order);
                return order;
            }
        }

        /// <summary>
        /// Goes from the Cart tab to the confirmation page, picks the payment type by its visible
        /// name and places the order. The caller then waits for the payment page that follows.
        /// </summary>
        static void CheckOut(AppSession app, string paymentType)
        {
            app.Driver.Tap("lblCart");
            WaitForPage<CartPage>(app);
            app.Driver.Tap("Button.Checkout");
            WaitForPage<OrderConfirmation>(app);
            See(app, paymentType);
            app.Driver.Tap(paymentType);
            app.Driver.Tap("btnPlaceOrder");
        }

        /// <summary>
        /// Opens the order from My Orders by its transaction code text and waits for OrderDetails.
        /// </summary>
        static void OpenOrder(AppSession app, OrderModel order)
        {
            app.Driver.Tap("lblMore");
            app.Driver.Tap("MyOrders");
            See(app, order.TransactionCode);
            app.Driver.Tap(order.TransactionCode);
            WaitForPage<OrderDetails>(app);
        }

        OrderModel Stored(AppSession app, int id) => app.Store.Orders.Single(x => x.ID == id);

        [Fact]
        public void AddAFavouriteToTheCartThenChangeItsQuantity()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                // Favourites are set directly, replacing the list with product 2 alone.
                lock (app.Store.Sync)
                    app.Store.Favorites[CustomerID] = new[] { 2 }.ToList();
                app.Driver.Tap("lblMore");
                app.Driver.Tap("MyFavorites");
                See(app, "iPhone 12 Battery");
                app.Driver.Tap("btnCart");
                // Three pieces at $29.90 show $89.70. Changing the cart line to 2 shows $59.80,
                // and the server's count follows both times.
                app.Driver.Type("txtCount", "3");
                app.Driver.Tap("Button.AddtoCart");
                See(app, "Dialog.Title.ItemAddedtoCart");
                Assert.Equal(3, app.Store.CartItemsCount(CustomerID));
                app.Driver.Tap("Button.GotoCart");
                WaitForPage<CartPage>(app);
                See(app, "$89.70");
                app.Driver.Type("txtShopItems", "2");
                // Enter commits the typed quantity. Without it, the cart would not be updated.
                app.Driver.Enter("txtShopItems");
                See(app, "$59.80");
                Assert.Equal(2, app.Store.CartItemsCount(CustomerID));
            }
        }

        [Fact]
        public void CheckOutThenPayFromTheAccountBalance()
        {
            // Two pieces of product 2 come from the guest cart, for a total of 2 × 29.90 = 59.80.
            using (var app = WithCart((2, 2)))
            {
                app.Driver.Tap("lblCart");
                WaitForPage<CartPage>(app);
                app.Driver.Tap("Button.Checkout");
                WaitForPage<OrderConfirmation>(app);
                // A new address is added from checkout. Saving without a post code shows Invalid
                // Post Code, and the toast page must be gone before the field is typed into.
                app.Driver.Tap("btnChangeAddress");
                app.Driver.Tap("Add New Address");
                WaitForPage<LanneVan.Pages.Account.EditAddress>(app);
                app.Driver.Type("txtTitle", "Office");
                app.Driver.Type("txtContactName", "Cem Customer");
                app.Driver.Type("txtAddress1", "5 Market Street");
                app.Driver.Pick("cmbCountry", "United States");
                app.Driver.Tap("Button.Save");
                See(app, "Invalid Post Code");
                Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("ToastPage"), System.TimeSpan.FromSeconds(15)), app.Screen);
                app.Driver.Type("txtPostCode", "94105");
                app.Driver.Tap("Button.Save");
                WaitForPage<OrderConfirmation>(app);
                // After saving, the confirmation page shows the new address as selected. The wait
                // for popups to close comes before the picker is opened again.
                Assert.Contains("txtAddressAddress1 \"5 Market Street\"", app.Screen);
                Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("== popup")), app.Screen);
                app.Driver.Tap("btnChangeAddress");
                // The picker lists the new address. Choosing Home and applying switches back to
                // address 1, which the order later stores.
                See(app, "5 Market Street ");
                app.Driver.Tap("Home");
                app.Driver.Tap("Apply");
                See(app, "txtAddressAddress1 \"12 Pine Street\"");
                // Placing with account balance creates the order at once, waiting for payment and
                // before any money moves. The cart is already empty at that point.
                app.Driver.Tap("Account balance");
                app.Driver.Tap("btnPlaceOrder");
                WaitForPage<PaymentAccountBalance>(app);
                // The payment page shows the available balance of 500.
                See(app, "US $500");
                var order = app.Store.Orders.Single();
                Assert.Equal(1, order.CustomerAddressID);
                Assert.Contains(app.Store.AddressesOf(CustomerID), x => x.Title == "Office" && x.PostCode == 94105);
                Assert.Equal((int)OrderStatus.PaymentWaiting, order.StatusID);
                Assert.Equal((59.80m, "Cem Customer"), (order.TotalAmount, order.CustomerName));
                Assert.Equal(0, app.Store.CartItemsCount(CustomerID));
                // Confirming the balance payment moves the order to Processing and deducts the
                // total from Debit: 500 − 59.80 = 440.20.
                app.Driver.Tap("btnPayWithBalance");
                app.Driver.Tap("Yes");
                See(app, "Dialog.OrderCreatedSuccessfully");
                app.Driver.Tap("OK");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is LanneVan.Pages.MMHomeV2), app.Screen);
                Assert.Equal((int)OrderStatus.Processing, order.StatusID);
                Assert.Equal(500m - 59.80m, app.Store.FindAccount(CustomerID).Account.Debit);
            }
        }

        [Fact]
        public void PayByWireTransferOrOnStoreLeavesTheBalanceAlone()
        {
            // A single piece of product 4 is placed first by wire transfer.
            using (var app = WithCart((4, 1)))
            {
                CheckOut(app, "Wire transfer");
                WaitForPage<PaymentInlWireTransfer>(app);
                app.Driver.Tap("btnPayNow");
                app.Driver.Tap("Yes");
                See(app, "Dialog.OrderCreatedSuccessfully");
                var order = app.Store.Orders.Single();
                // A wire transfer records payment type 3 for the order and makes it Processing
                // immediately.
                Assert.Equal(3, app.Store.OrderPayments[order.ID]);
                Assert.Equal((int)OrderStatus.Processing, order.StatusID);
                app.Driver.Tap("OK");
                WaitForPage<LanneVan.Pages.MMHomeV2>(app);
                // One more piece of product 4 goes straight into the customer's server cart for a
                // second order.
                lock (app.Store.Sync)
                    BuyingEndpoints.AddItem(app.Store, CartEndpoints.CartOf(app.Store, CustomerID), new OrderDetailModel() { ProductID = 4, OrderCount = 1 });
                CheckOut(app, "Pay on store");
                WaitForPage<PaymentPayOnStore>(app);
                See(app, "LanneVan Harbour");
                app.Driver.Tap("LanneVan Harbour");
                app.Driver.Tap("btnPayNow");
                app.Driver.Tap("Yes");
                See(app, "Dialog.OrderCreatedSuccessfully");
                var onStore = app.Store.Orders.Single(x => x.ID != order.ID);
                // The on-store order records payment type 6, store 2 and Processing. Debit stays
                // at 500 because neither payment drew on the balance.
                Assert.Equal((6, 2, (int)OrderStatus.Processing), (app.Store.OrderPayments[onStore.ID], app.Store.OrderStores[onStore.ID], onStore.StatusID));
                Assert.Equal(500m, app.Store.FindAccount(CustomerID).Account.Debit);
            }
        }

        [Fact]
        public void MyOrdersListsAnOrderThatIsCancelledWithAReason()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                // An order waiting for payment can be cancelled. Picking a reason and applying
                // makes the stored status Cancelled.
                var order = WithOrder(app, (int)OrderStatus.PaymentWaiting);
                OpenOrder(app, order);
                See(app, "iPhone 11 LCD Screen Black");
                app.Driver.Tap("btnCancelOrder");
                app.Driver.Pick("cmbCancelTypes", "Ordered by mistake");
                app.Driver.Tap("Apply");
                Assert.True(app.Driver.WaitFor(() => Stored(app, order.ID).StatusID == (int)OrderStatus.Cancelled), app.Screen);
            }
        }

        [Fact]
        public void ConfirmDeliveryThenRateTheProducts()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                // A shipped order with products 1 and 2 is used here. Confirming delivery makes it
                // Complete, which rating requires, as the last test shows.
                var order = WithOrder(app, (int)OrderStatus.Shipped, 1, 2);
                OpenOrder(app, order);
                app.Driver.Tap("Button.ConfirmDelivery");
                app.Driver.Tap("Yes");
                Assert.True(app.Driver.WaitFor(() => Stored(app, order.ID).StatusID == (int)OrderStatus.Complete), app.Screen);
                // The confirmation toast must close before the rating button is tapped.
                Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("Dialog.DeliveryConfirmed"), TimeSpan.FromSeconds(10)), app.Screen);
                app.Driver.Tap("Button.ProductRating");
                See(app, "iPhone 11 LCD Screen Black");
                // Rating fields are reached through Numbered. The first SfRating at or after the
                // first product's name line gets 4.
                app.Driver.Type(app.Numbered("iPhone 11 LCD Screen Black", "SfRating"), "4");
                app.Driver.Type("txtComment", "Fits well");
                // the second row, iPhone 12 Battery, follows the first row's comment
                app.Driver.Type(app.Numbered("\"Fits well\"", "SfRating"), "5");
                // Ticking the second row's checkbox leaves that review's CustomerName null. The
                // first review carries the customer's full name.
                app.Driver.Tap(app.Numbered("\"Fits well\"", "SfCheckBox"));
                app.Driver.Tap("Button.Save");
                See(app, "Dialog.SuccessRating");
                // Reviews are sorted by product ID so the comparison does not depend on store
                // order.
                var reviews = app.Store.ProductReviews.Where(x => x.OrderID == order.ID).OrderBy(x => x.ProductID).ToList();
                Assert.Equal(new[] { (1, 4, CustomerID, "Cem Customer"), (2, 5, CustomerID, null) }, reviews.Select(x => (x.ProductID, x.Rating1.Value, x.AccountID, x.CustomerName)));

                // After rating, the product's review page lists the new comment with its rating of
                // 4.
                app.Driver.Tap("OK");
                app.Driver.Back();
                app.Driver.Back();
                app.Driver.Tap("lblProducts");
                app.Driver.Tap("iPhone 11 LCD Screen Black");
                app.Driver.Tap("lblReviews");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is LanneVan.Pages.Common.Products.ProductReviewsDetails && app.Screen.Contains("Fits well")), app.Screen);
                Assert.Contains("SfRating \"4\"", app.Screen);
            }
        }

        [Fact]
        public void StoresListedWithCallMapAndWhatsApp()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                app.Driver.Tap("lblStores");
                See(app, "LanneVan Harbour");
                // Each store action button is tapped in turn. Platform.Requests collects what they
                // asked the platform to open, and the joined list is checked for the phone number,
                // a map coordinate and the messaging link.
                foreach (var action in new[] { "phone", "gps", "what" })
                    app.Driver.Tap(action);
                var requests = string.Join("\n", Xamarin.Essentials.Platform.Requests);
                Assert.Contains("+15550100", requests);
                Assert.Contains("39.7817", requests);
                Assert.Contains("whatsapp://send?phone=+15550100", requests);
            }
        }
    
        [Fact]
        public void PlacingWithoutPaymentTypeOrCancellingWithoutReasonStoresNothing()
        {
            using (var app = WithCart(2, (3, 1), (2, 2)))
            {
                // The merged cart already holds three of product 2 and one of product 3 before
                // checkout.
                Assert.Equal(new[] { (2, 3), (3, 1) }, app.Store.Carts[CustomerID].OrderDetail.Select(x => (x.ProductID, x.OrderCount.Value)));
                app.Driver.Tap("lblCart");
                WaitForPage<CartPage>(app);
                app.Driver.Tap("Button.Checkout");
                WaitForPage<OrderConfirmation>(app);
                See(app, "Account balance");
                // Placing with no payment type chosen does nothing. Settle lets pending work
                // finish, the confirmation page stays, no order is stored, and the cart keeps its
                // 3 + 1 = 4 pieces.
                app.Driver.Tap("btnPlaceOrder");
                app.Driver.Settle();
                Assert.True(app.Driver.TopPage is OrderConfirmation);
                Assert.Empty(app.Store.Orders);
                Assert.Equal(4, app.Store.CartItemsCount(CustomerID));

                // Two Backs return to the tabs before the order is opened from My Orders.
                app.Driver.Back();
                app.Driver.Back();
                var order = WithOrder(app, (int)OrderStatus.Processing);
                OpenOrder(app, order);
                // Applying a cancellation without a reason leaves the reason picker on screen and
                // the order in Processing.
                app.Driver.Tap("btnCancelOrder");
                app.Driver.Tap("Apply");
                See(app, "cmbCancelTypes");
                Assert.Equal((int)OrderStatus.Processing, Stored(app, order.ID).StatusID);
            }
        }

        [Fact]
        public void ABalanceTooSmallOffersACreditRequestInstead()
        {
            // Product 1 costs 89.90, so six pieces make 539.40, which is more than the 500
            // balance. Paying with the balance is disabled, and a credit request is offered
            // instead.
            using (var app = WithCart((1, 6)))
            {
                CheckOut(app, "Account balance");
                WaitForPage<PaymentAccountBalance>(app);
                // IsEnabled is read on the UI thread through Ui.Invoke.
                Assert.False(app.Driver.Ui.Invoke(() => ((VisualElement)app.Driver.Find("btnPayWithBalance")).IsEnabled));
                app.Driver.Tap("btnRequestCredit");
                app.Driver.Tap("Button.ConfirmPayment");
                See(app, "Dialog.CreditRequest");
                Assert.Equal((int)OrderStatus.RequestedCredit, app.Store.Orders.Single().StatusID);
                // The credit request marks the order RequestedCredit and leaves Debit unchanged.
                Assert.Equal(500m, app.Store.FindAccount(CustomerID).Account.Debit);
            }
        }

        [Fact]
        public void ServerRulesOfCartOrdersAndPayments()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                var rest = App.RestBridge;
                // Runs a request on the UI thread and returns OK on success, or the refusal code
                // otherwise.
                string Refusal(Func<System.Threading.Tasks.Task<RestResponseModel>> call)
                {
                    var res = app.Driver.Ui.InvokeAsync(call).Result;
                    return res.Success ? "OK" : res.StatusDesc;
                }
                // An empty cart cannot be placed, and an unknown product or a count of 0 cannot be
                // added. None of these calls puts anything in the cart.
                Assert.Equal("CartEmpty", Refusal(() => rest.PlaceOrder(new PlaceOrderRequestArgs() { CustomerID = CustomerID, Order = new OrderModel() })));
                Assert.Equal("ProductNotFound", Refusal(() => rest.AddItemToCart(new AddItemToCartRequestArgs() { CustomerID = CustomerID, CartItem = new OrderDetailModel() { ProductID = 99, OrderCount = 1 } })));
                Assert.Equal("InvalidCount", Refusal(() => rest.AddItemToCart(new AddItemToCartRequestArgs() { CustomerID = CustomerID, CartItem = new OrderDetailModel() { ProductID = 1, OrderCount = 0 } })));
                Assert.Equal(0, app.Store.CartItemsCount(CustomerID));

                var paid = WithOrder(app, (int)OrderStatus.PaymentWaiting);
                // Payment type 2 is limited to account group 2. The customer's payment list then
                // has no Credit card, and a card payment is refused as not allowed.
                lock (app.Store.Sync)
                    app.Store.PaymentTypes.Single(x => x.ID == 2).PaymentTypesGroups = app.Store.AccountGroups.Where(x => x.ID == 2).ToList();
                Assert.DoesNotContain("Credit card", Newtonsoft.Json.JsonConvert.SerializeObject(app.Driver.Ui.InvokeAsync(() => rest.GetPaymentTypes()).Result.ExpectedObject));
                Assert.Equal("PaymentTypeNotAllowed", Refusal(() => rest.PayWithCC(new PayWithCreditCardRequestArgs() { CustomerID = CustomerID, OrderID = paid.ID })));
                Assert.Equal("StoreNotFound", Refusal(() => rest.PayOnStore(new PayOnStoreRequestArgs() { CustomerID = CustomerID, OrderID = paid.ID, StoreID = 99 })));
                // The balance payment succeeds and takes 89.90 for product 1, leaving 410.10.
                // Paying again is refused as already paid, and completing is refused until the
                // order is delivered.
                Assert.Equal("OK", Refusal(() => rest.PayWithBalance(new PayWithBalanceRequestArgs() { CustomerID = CustomerID, OrderID = paid.ID })));
                Assert.Equal("OrderAlreadyPaid", Refusal(() => rest.PayWithCC(new PayWithCreditCardRequestArgs() { CustomerID = CustomerID, OrderID = paid.ID })));
                Assert.Equal("OrderNotDelivered", Refusal(() => rest.SetCustomerOrderStatus(new SetOrderStatusRequestArgs() { OrderID = paid.ID, StatusID = (int)OrderStatus.Complete })));
                Assert.Equal(500m - 89.90m, app.Store.FindAccount(CustomerID).Account.Debit);
                // Cancelling the paid order with a reason refunds it, raising Debit from 410.10
                // back to 500.
                Assert.Equal("OK", Refusal(() => rest.SetCustomerOrderStatus(new SetOrderStatusRequestArgs() { OrderID = paid.ID, StatusID = (int)OrderStatus.Cancelled, CancelID = 1 })));
                Assert.Equal(500m, app.Store.FindAccount(CustomerID).Account.Debit);

                // A delivered order can no longer be cancelled and cannot be rated until it is
                // Complete. Neither refused call changes its status.
                var delivered = WithOrder(app, (int)OrderStatus.Delivered);
                Assert.Equal("OrderCannotBeCancelled", Refusal(() => rest.SetCustomerOrderStatus(new SetOrderStatusRequestArgs() { OrderID = delivered.ID, StatusID = (int)OrderStatus.Cancelled })));
                Assert.Equal("OrderNotComplete", Refusal(() => rest.AddProductRating(new ProductRatingRequestArgs() { ProductRating = new[] { new ProductReviewsModel() { AccountID = CustomerID, OrderID = delivered.ID, ProductID = 1, Rating1 = 5 } }.ToList() })));
                Assert.Equal((int)OrderStatus.Delivered, Stored(app, delivered.ID).StatusID);
            }
        }
}
}
