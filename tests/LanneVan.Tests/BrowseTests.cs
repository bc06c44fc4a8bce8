/*
 * UI tests of browsing as the signed-in customer: the home stream, categories and brands,
 * catalogue sort and filter, search history, QR scanning, product pages, reviews and favourites.
 * Each test waits on screen text or the top page type, then checks the matching server collection
 * such as StreamComments, SearchHistory, ProductViews or Favorites. These collections are keyed by
 * the customer's account ID 2. The last test edits the Store under Store.Sync and calls
 * App.RestBridge directly to check refusals and the hiding of unpublished products.
 */
using System.Linq;
using LanneVan.Models.Request;
using LanneVan.Pages.Account;
using LanneVan.Pages.Common.HomeStream;
using LanneVan.Pages.Common.Products;
using LanneVan.Pages.Search;
using Xunit;

namespace LanneVan.Tests
{
    public class BrowseTests
    {
        [Fact]
        public void HomeStreamListsPostsAndTakesAComment()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                app.Driver.Tap("lblHome");
                // The stream loads asynchronously, so the first post is waited for. The second
                // post is then expected in the same dump.
                Assert.True(app.Driver.WaitForText("New original iPhone 11 screens are in stock."), app.Screen);
                Assert.Contains("iPhone 12 batteries now at a discount.", app.Screen);
                app.Driver.Tap("btnComments");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is StreamComment));
                app.Driver.Type("txtComment", "Is it in stock in Kadikoy?");
                app.Driver.Tap("Button.Post");
                Assert.True(app.Driver.WaitForText("Is it in stock in Kadikoy?"), app.Screen);
                // The comment is found by its text in the server's store. It must be attached to
                // stream post 2 and carry the commenter's full name, not just what was typed.
                var comment = app.Store.StreamComments.Single(c => c.Comment == "Is it in stock in Kadikoy?");
                Assert.Equal(2, comment.StreamID);
                Assert.Equal("Cem Customer", comment.UserName);
            }
        }

        [Fact]
        public void CategoriesTabShowsFeaturedAndShopByListsAndABrandFiltersTheCatalogue()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                app.Driver.Tap("lblCatView");
                Assert.True(app.Driver.WaitForText("Shop by Brand"), app.Screen);
                // Screen builds a new dump on each read, so one dump is taken and checked for a
                // category, a brand, an item and a price together.
                var screen = app.Screen;
                foreach (var text in new[] { "Screens", "Batteries", "Samsung", "LCD Screen", "$29.90" })
                    Assert.Contains(text, screen);
                // Tapping a brand opens the catalogue filtered to it. The wait needs that brand's
                // item present and another brand's item absent, so it cannot pass on the
                // unfiltered list.
                app.Driver.Tap("Samsung");
                Assert.True(app.Driver.WaitFor(() => app.Screen.Contains("Galaxy S10 Back Cover White") && !app.Screen.Contains("iPhone 12 Battery")), app.Screen);
                Assert.Contains("Galaxy S10 LCD Screen Black", app.Screen);
                app.Driver.Tap("lblCatView");
                // Returning to the categories tab and tapping a category filters the catalogue in
                // the same way, with the brand's items gone this time.
                app.Driver.Tap("Batteries");
                Assert.True(app.Driver.WaitFor(() => app.Screen.Contains("iPhone 12 Battery") && !app.Screen.Contains("Galaxy S10")), app.Screen);
            }
        }

        [Fact]
        public void CatalogueSortsFiltersAndOpensAProduct()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                app.Driver.Tap("lblProducts");
                Assert.True(app.Driver.WaitForText("Galaxy S10 LCD Screen Black"), app.Screen);
                app.Driver.Tap("btnSort");
                app.Driver.Tap("Name");
                app.Driver.Tap("Button.Descending");
                app.Driver.Tap("Apply");
                // The order is compared by where each name first appears in the dump. A
                // name-descending sort puts the battery above the back cover.
                Assert.True(app.Driver.WaitFor(() => app.Screen.IndexOf("iPhone 12 Battery") < app.Screen.IndexOf("Galaxy S10 Back Cover White")), app.Screen);
                // Choosing Battery on the filter page and saving narrows the list, so the back
                // cover must disappear.
                app.Driver.Tap("btnFilter");
                app.Driver.Tap("Battery");
                app.Driver.Tap("btnSave");
                Assert.True(app.Driver.WaitFor(() => app.Screen.Contains("iPhone 12 Battery") && !app.Screen.Contains("Galaxy S10 Back Cover White")), app.Screen);
                app.Driver.Tap("iPhone 12 Battery");
                // The product page is identified by both its page type and its product code, so
                // the wait does not pass on another product's page.
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ProductView && app.Screen.Contains("P-1002")), app.Screen);
            }
        }

        [Fact]
        public void SearchListsMatchesKeepsTheHistoryAndOpensAProduct()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                app.Driver.Tap("(Search)");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is SearchProducts && app.Screen.Contains("Galaxy")), app.Screen);
                // A two-letter query submitted with Enter lists no match and stores no history.
                // Typing the full word then lists matches without Enter, and only its Enter adds a
                // history entry for user 2.
                app.Driver.Type("filterText", "ip");
                app.Driver.Enter("filterText");
                Assert.DoesNotContain("iPhone 12 Battery", app.Screen);
                Assert.Empty(app.Store.SearchHistory);
                app.Driver.Type("filterText", "iphone");
                Assert.True(app.Driver.WaitForText("iPhone 12 Battery"), app.Screen);
                Assert.DoesNotContain("Galaxy S10", app.Screen);
                app.Driver.Enter("filterText");
                Assert.True(app.Driver.WaitFor(() => app.Store.SearchHistory.Any(h => h.UserID == 2 && h.SearchText == "iphone")));
                app.Driver.Tap("iPhone 12 Battery");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ProductView && app.Screen.Contains("P-1002")), app.Screen);
                // Two Backs leave the product page and then the search page. Search therefore
                // reopens fresh and shows the saved query, in brackets, from the server's history.
                app.Driver.Back();
                app.Driver.Back();
                app.Driver.Tap("(Search)");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is SearchProducts && app.Screen.Contains("[iphone]")), app.Screen);
                // Clearing the history removes every entry of user 2 on the server.
                app.Driver.Tap("lbtnClear");
                Assert.True(app.Driver.WaitFor(() => !app.Store.SearchHistory.Any(h => h.UserID == 2)));
            }
        }

        [Fact]
        public void QrScanOpensTheStockItemsProductAndAnUnknownCodeSaysSo()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                // Each scan starts from a freshly opened scanner and must return 1. A known stock
                // code opens its product, and an unknown code shows the no-product message.
                app.Driver.Tap("btnQRCode");
                Assert.Equal(1, app.Driver.Scan("LV-STK-00004"));
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ProductView && app.Screen.Contains("iPhone 12 Battery")), app.Screen);
                app.Driver.Back();
                app.Driver.Tap("btnQRCode");
                Assert.Equal(1, app.Driver.Scan("NO-SUCH-CODE"));
                Assert.True(app.Driver.WaitForText("Dialog.NoProductQR"), app.Screen);
            }
        }

        [Fact]
        public void ProductPageShowsDetailsAndReviewsAndIsRememberedAsViewed()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                app.Driver.Tap("lblProducts");
                Assert.True(app.Driver.WaitForText("iPhone 11 LCD Screen Black"), app.Screen);
                app.Driver.Tap("iPhone 11 LCD Screen Black");
                // The wait needs the review count text on the product page. The visit is recorded
                // on the server as product 1 in account 2's list of viewed product IDs.
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ProductView && app.Screen.Contains("1 reviews")), app.Screen);
                Assert.Contains("Original", app.Screen);
                Assert.True(app.Driver.WaitFor(() => app.Store.ProductViews.TryGetValue(2, out var views) && views.Contains(1)));
                app.Driver.Tap("lblReviews");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ProductReviewsDetails && app.Screen.Contains("Perfect fit, bright colours.")), app.Screen);
            }
        }

        [Fact]
        public void HeartAddsAndRemovesAFavourite()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                app.Driver.Tap("lblProducts");
                Assert.True(app.Driver.WaitForText("Galaxy S10 Back Cover White"), app.Screen);
                app.Driver.Tap("Galaxy S10 Back Cover White");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ProductView && app.Screen.Contains("P-1003")), app.Screen);
                // The heart toggles. The first tap adds product 3 to account 2's favourites, and
                // the later tap on the same product removes it.
                app.Driver.Tap("btnAddToFavorites");
                Assert.True(app.Driver.WaitFor(() => app.Store.Favorites.TryGetValue(2, out var ids) && ids.Contains(3)));
                // The product is then shown on the My Favorites page.
                app.Driver.Back();
                app.Driver.Tap("lblMore");
                app.Driver.Tap("MyFavorites");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is MyFavorites && app.Screen.Contains("Galaxy S10 Back Cover White")), app.Screen);
                app.Driver.Back();
                app.Driver.Tap("lblProducts");
                app.Driver.Tap("Galaxy S10 Back Cover White");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ProductView && app.Screen.Contains("P-1003")), app.Screen);
                app.Driver.Tap("btnAddToFavorites");
                Assert.True(app.Driver.WaitFor(() => !app.Store.Favorites[2].Contains(3)));
            }
        }

        [Fact]
        public void ServerRefusesEmptyCommentsUnknownProductsAndHidesUnpublishedOnes()
        {
            using (var app = new AppSession(AppSession.Customer, AppSession.CustomerPassword))
            {
                // A whitespace-only comment is refused as EmptyComment, and the store still holds
                // its single existing comment.
                var empty = App.RestBridge.CommentStream(new CommentStreamRequestArgs { StreamID = 1, AccountID = 2, ViewerAccountID = 2, Comment = " " }).Result;
                Assert.False(empty.Success);
                Assert.Equal("EmptyComment", empty.StatusDesc);
                Assert.Single(app.Store.StreamComments);

                // Interests come back as JSON with a list of brands. The first brand's name is
                // checked, and an unknown account 99 is refused.
                var interests = (Newtonsoft.Json.Linq.JToken)App.RestBridge.GetAccountInterests(new AccountDetailsRequestArgs { AccountID = 2 }).Result.ExpectedObject;
                Assert.Equal("Apple", (string)interests["Var_Brands"][0]["Name"]);
                Assert.False(App.RestBridge.GetAccountInterests(new AccountDetailsRequestArgs { AccountID = 99 }).Result.Success);

                // A favourite for an unknown product is refused and does not even create a
                // favourites list for account 2.
                Assert.False(App.RestBridge.AddItemToFavorites(new AddItemToFavoritesRequestArgs { AccountID = 2, ProductID = 99 }).Result.Success);
                Assert.False(app.Store.Favorites.ContainsKey(2));

                // Product 4 is unpublished while holding Store.Sync. Search then leaves it out
                // while still listing its sibling, and its detail request is refused as
                // ProductNotFound.
                lock (app.Store.Sync)
                    app.Store.Products.Single(p => p.ID == 4).IsPublished = false;
                app.Driver.Tap("(Search)");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is SearchProducts));
                app.Driver.Type("filterText", "galaxy");
                Assert.True(app.Driver.WaitForText("Galaxy S10 Back Cover White"), app.Screen);
                Assert.DoesNotContain("Galaxy S10 LCD Screen Black", app.Screen);
                Assert.Equal("ProductNotFound", App.RestBridge.GetCustomerProductDetail(new CustomerProductDetailRequestArgs { CustomerID = 2, ProductID = 4 }).Result.StatusDesc);
            }
        }
    }
}
