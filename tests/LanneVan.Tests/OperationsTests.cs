/*
 * Runs end-to-end UI tests of the admin operations area. Every test opens an AppSession with the
 * admin credentials and drives pages through app.Driver by tapping, typing and picking. It then
 * checks both the rendered text in app.Screen and the in-memory data in app.Store. Some tests skip
 * the UI and call App.RestBridge directly, blocking on .Result, to show that server-side refusals
 * leave the store unchanged. The tests rely on seeded data, such as two brands, a Screens category
 * and product 1 priced at 89.9. Many assertions pass app.Screen as the xUnit message, so a failure
 * prints the screen dump.
 */
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages;
using LanneVan.Pages.Management;
using LanneVan.Pages.Management.Categories;
using LanneVan.Pages.Management.HomeStream;
using LanneVan.Pages.Management.Products;
using LanneVan.Pages.Management.Variants;
using Xunit;

namespace LanneVan.Tests
{
    public class OperationsTests
    {
        /// <summary>
        /// Polls until the screen dump no longer mentions ToastPage. It is called after steps that
        /// show a success or error toast, so the next taps and text waits start only once the toast
        /// has gone.
        /// </summary>
        static void WaitToastGone(AppSession app) => app.Driver.WaitFor(() => !app.Screen.Contains("ToastPage"));

        // Taps a listed item, renames it in the edit dialog and saves.
        static void Rename(AppSession app, string item, string field, string name)
        {
            app.Driver.Tap(item);
            // The dialog title must appear before typing, otherwise Type would target a field that
            // is not on screen yet.
            Assert.True(app.Driver.WaitForText("Edit Item"), app.Screen);
            app.Driver.Type(field, name);
            app.Driver.Tap("Button.Save");
            // Seeing the new name proves the save went through and the list refreshed; callers
            // then check the store by ID.
            Assert.True(app.Driver.WaitForText(name), app.Screen);
        }

        /// <summary>
        /// Navigates Operations, then Variants, then one variant list. It waits only for
        /// VariantTypesList, so each caller must wait for its own target page or text after the
        /// final tap.
        /// </summary>
        static void OpenVariant(AppSession app, string menuItem)
        {
            app.Driver.Tap("lblOps");
            app.Driver.Tap("Variants");
            Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is VariantTypesList));
            app.Driver.Tap(menuItem);
        }

        /// <summary>
        /// Checks that the operations menu shows group headings such as "[Variants]". It then walks
        /// product references, the new product page, categories and the new tender wizard,
        /// returning to the menu between them with Back.
        /// </summary>
        [Fact]
        public void OperationMenuListsTheGroupsPagesAndOpensThem()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                app.Driver.Tap("lblOps");
                var menu = app.Screen;
                Assert.Contains("Catalogue", menu);
                Assert.Contains("[Variants]", menu);
                Assert.Contains("[Categories]", menu);
                app.Driver.Tap("Product references");
                // Both conditions must hold: the list page is on top and the seeded reference
                // P-1002 has loaded.
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ProductReferencesList) && app.Driver.WaitForText("P-1002"), app.Screen);
                app.Driver.Tap("P-1002");
                Assert.True(app.Driver.WaitForText("iPhone 12 Battery"), app.Screen);
                app.Driver.Tap("New Prod. Ref.");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is NewProductPage) && app.Driver.WaitForText("Screens"));
                // The hardware Back leaves NewProductPage, and the page's Go Back button then
                // returns to ProductReferencesList, which is checked below.
                app.Driver.Back();
                app.Driver.Tap("Button.GoBack");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ProductReferencesList));
                app.Driver.Back();
                app.Driver.Tap("Categories");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is CategoryListPage));
                Assert.True(app.Driver.WaitForText("Batteries"));
                app.Driver.Back();
                app.Driver.Tap("New tender");
                // The full type name is used because the Tender namespace has no using directive
                // above.
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is LanneVan.Pages.Management.Tender.AddTenderStep1), app.Screen);
            }
        }

        /// <summary>
        /// Adds a child category, then renames a seeded one, checking the dialog text and the
        /// stored records each time.
        /// </summary>
        [Fact]
        public void AddACategoryUnderAParent()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                app.Driver.Tap("lblOps");
                app.Driver.Tap("Categories");
                Assert.True(app.Driver.WaitForText("Batteries"));
                app.Driver.Tap("Button.New");
                app.Driver.Type("txtName", "Cables");
                app.Driver.Pick("cmbParent", "Screens");
                app.Driver.Tap("Button.Save");
                Assert.True(app.Driver.WaitForText("Cables"));
                // Both the success dialog key and the parent label must be in the same screen dump
                // taken right after the save.
                Assert.Contains("Dialog.ItemsAdded", app.Screen);
                Assert.Contains("Parent : Screens", app.Screen);
                // Picking "Screens" as parent is expected to store ParentID 1, the seeded ID of
                // Screens.
                Assert.Equal(1, app.Store.Variables.Var_Categories.Single(x => x.Name == "Cables").ParentID);
                // The ItemsAdded toast has to go away before Rename taps a list row.
                WaitToastGone(app);
                Rename(app, "Cases", "txtName", "Phone Cases");
                // The seeded "Cases" category is ID 3, so after the rename that record carries the
                // new name.
                Assert.Equal("Phone Cases", app.Store.Variables.Var_Categories.Single(x => x.ID == 3).Name);
            }
        }

        [Fact]
        public void RenameAQuality()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                OpenVariant(app, "Product Qualities");
                Assert.True(app.Driver.WaitForText("Original"));
                app.Driver.Tap("Original");
                Assert.True(app.Driver.WaitForText("Edit Item"));
                app.Driver.Type("txtQualityName", "Original OEM");
                app.Driver.Tap("Button.Save");
                Assert.True(app.Driver.WaitForText("Original OEM"));
                // The seeded quality "Original" has ID 1; the rename edits it in place rather than
                // adding a record.
                Assert.Equal("Original OEM", app.Store.Variables.Var_Qualities.Single(x => x.ID == 1).Name);
            }
        }

        [Fact]
        public void AddAModelOfABrand()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                // OpenVariant does not wait for the models page itself, so the next line does.
                OpenVariant(app, "Product Models");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is VariantModels));
                app.Driver.Tap("Button.New");
                app.Driver.Pick("cmbBrands", "Apple");
                app.Driver.Type("txtModelName", "iPhone 15");
                app.Driver.Type("txtCode", "IP15");
                app.Driver.Tap("Button.Save");
                Assert.True(app.Driver.WaitForText("iPhone 15"));
                var model = app.Store.Variables.Var_Models.Single(x => x.Name == "iPhone 15");
                // The new model's BrandID must equal the ID of the brand picked in cmbBrands,
                // looked up by name instead of hardcoded.
                Assert.Equal(app.Store.Variables.Var_Brands.Single(x => x.Name == "Apple").ID, model.BrandID);
                // Answers No to the popup shown after saving, then waits until no "== popup"
                // marker is left before touching the list.
                app.Driver.Tap("No");
                Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("== popup")), app.Screen);
                Rename(app, "iPhone 12", "txtModelName", "iPhone 12 mini");
                // The seeded model "iPhone 12" is ID 2; Rename reopens it through the edit dialog.
                Assert.Equal("iPhone 12 mini", app.Store.Variables.Var_Models.Single(x => x.ID == 2).Name);
            }
        }

        /// <summary>
        /// Calls the REST bridge directly with invalid requests and checks the status keys. The
        /// model count is captured first, so the last checks can prove that nothing was added.
        /// </summary>
        [Fact]
        public void ServerRefusesVariantsWithoutNameOrParentOrKnownId()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                int models = app.Store.Variables.Var_Models.Count;
                // A brand with a code but no name is refused with the same required-field key the
                // forms show.
                var noName = App.RestBridge.AddOrEditBrand(new AddOrEditBrandRequest { BrandData = new BrandModel { Code = "X" } }).Result;
                Assert.False(noName.Success);
                Assert.Equal("Form.FillRequiredField", noName.StatusDesc);
                // BrandID 99 matches no seeded brand, so the model has no parent and is refused.
                var noBrand = App.RestBridge.AddOrEditModel(new AddOrEditModelRequest { ModelData = new ModelModel { Name = "Orphan", BrandID = 99 } }).Result;
                Assert.Equal("BrandNotFound", noBrand.StatusDesc);
                // An edit (IsEdit true) of colour ID 99 fails because no such colour exists; it is
                // not turned into an insert.
                var unknown = App.RestBridge.AddOrEditColor(new AddOrEditColorRequest { IsEdit = true, ColorData = new ColorModel { ID = 99, Name = "Teal" } }).Result;
                Assert.Equal("ColorNotFound", unknown.StatusDesc);
                Assert.Equal(models, app.Store.Variables.Var_Models.Count);
                // The seeded brand count of 2 is unchanged, so the nameless brand was not stored.
                Assert.Equal(2, app.Store.Variables.Var_Brands.Count);
                Assert.DoesNotContain(app.Store.Variables.Var_Colors, x => x.Name == "Teal");
            }
        }

        [Fact]
        public void AddBrandFromVariantsAfterTheEmptyNameWarning()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                OpenVariant(app, "Product Brands");
                Assert.True(app.Driver.WaitForText("Samsung"));
                app.Driver.Tap("Button.New");
                // Saving the empty new-brand form must show the warning and add nothing; the count
                // stays at the seeded 2.
                app.Driver.Tap("Button.Save");
                Assert.Contains("Form.FillRequiredField", app.Screen);
                Assert.Equal(2, app.Store.Variables.Var_Brands.Count);
                // The warning toast is cleared before typing, so the later wait for "Nokia" reads
                // the form result.
                WaitToastGone(app);
                app.Driver.Type("txtBrandName", "Nokia");
                app.Driver.Type("txtCode", "NOK");
                app.Driver.Tap("Button.Save");
                Assert.True(app.Driver.WaitForText("Nokia"));
                Assert.Contains("Dialog.AddedSuccess", app.Screen);
                var brand = app.Store.Variables.Var_Brands.Single(x => x.Name == "Nokia");
                Assert.Equal("NOK", brand.Code);
                // With two seeded brands, the first new brand gets ID 3.
                Assert.Equal(3, brand.ID);
            }
        }

        [Fact]
        public void AddPartTypeInACategory()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                OpenVariant(app, "Part Types");
                Assert.True(app.Driver.WaitForText("Back Cover"));
                app.Driver.Tap("Button.New");
                app.Driver.Type("txtPartTypeName", "Camera Lens");
                // The test expects "Screens" in cmbCat to give CategoryID 1 on the new part type.
                app.Driver.Pick("cmbCat", "Screens");
                app.Driver.Type("txtCode", "CAM");
                app.Driver.Tap("Button.Save");
                Assert.True(app.Driver.WaitForText("Camera Lens"));
                var part = app.Store.Variables.Var_Parttypes.Single(x => x.Name == "Camera Lens");
                Assert.Equal("CAM", part.Code);
                Assert.Equal(1, part.CategoryID);
                // Dismisses the post-save popup with No and waits for it to close before the
                // rename.
                app.Driver.Tap("No");
                Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("== popup")), app.Screen);
                Rename(app, "Back Cover", "txtPartTypeName", "Rear Cover");
                // Compares a tuple to check both that the seeded part type 3 got its new name and
                // that its CategoryID 3 was not changed by the edit.
                Assert.Equal(("Rear Cover", 3), (app.Store.Variables.Var_Parttypes.Single(x => x.ID == 3).Name, app.Store.Variables.Var_Parttypes.Single(x => x.ID == 3).CategoryID));
            }
        }

        [Fact]
        public void DashboardShowsTheStoreCountsAndTheActivityLog()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                app.Driver.Tap("lblOps");
                app.Driver.Tap("Statistics");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is AdminDashboard));
                // The expected product count leaves out soft-deleted products (IsDeleted),
                // matching what the dashboard is expected to show.
                int products = app.Store.Products.Count(x => !x.IsDeleted);
                // The label and its quoted value appear together in the screen dump, so the exact
                // count is checked. For example, 5 live products needs the text
                // lblStats_ProductsCount "5".
                Assert.True(app.Driver.WaitForText("lblStats_ProductsCount \"" + products + "\""), app.Screen);
                Assert.Contains("lblStats_SupplierCount \"1\"", app.Screen);
                // The tender count is read from the store instead of hardcoded, so it follows the
                // seeded data.
                Assert.Contains("lblStats_TenderCount \"" + app.Store.Tenders.Count + "\"", app.Screen);
                app.Driver.Tap("lblSeeAllStream");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is AdminActivitiyLog));
                // The full activity log must list the seeded publish entry for product iPhone 11
                // LCD Screen Black.
                Assert.True(app.Driver.WaitForText("Product iPhone 11 LCD Screen Black published"), app.Screen);
            }
        }

        /// <summary>
        /// Creates a Picture post for the Resellers group through the two-step wizard. It checks
        /// the stored post, its target and the admin log, then signs in as a customer to confirm
        /// that the post stays out of that customer's home stream but reaches account 3's stream.
        /// </summary>
        [Fact]
        public void PostToTheStreamForAGroupShowsInTheHomeStreamAndTheLog()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                int posts = app.Store.Stream.Count;
                app.Driver.Tap("lblOps");
                app.Driver.Tap("News stream");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is StreamListPage));
                var seeded = app.Store.Stream.Single(x => x.ID == 1);
                // CreatedAt is formatted with ToString, so the list must render the date in the
                // same current-culture format.
                Assert.True(app.Driver.WaitForText(seeded.StreamContent) && app.Screen.Contains(seeded.CreatedAt.ToString()), app.Screen);
                app.Driver.Tap("Button.New");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is NewStreamPage));
                Assert.True(app.Driver.WaitForText("Text"));
                app.Driver.Pick("cmbTypes", "Picture");
                app.Driver.Type("txtContent", "Fresh Galaxy screens arrived");
                app.Driver.Type("txtDefaultComment", "Ask for bulk prices");
                app.Driver.Tap("btnStep1");
                Assert.True(app.Driver.WaitForText("Resellers"));
                // Going on without choosing any group must not post: there is no success dialog
                // and the stream count is unchanged.
                app.Driver.Tap("btnStep2");
                Assert.DoesNotContain("Dialog.StreamPosted", app.Screen);
                Assert.Equal(posts, app.Store.Stream.Count);
                app.Driver.Tap("Resellers");
                app.Driver.Tap("btnStep2");
                // Choosing Resellers and pressing step 2 again lets the post through.
                Assert.True(app.Driver.WaitForText("Dialog.StreamPosted"), app.Screen);
                var post = app.Store.Stream.Single(x => x.StreamContent == "Fresh Galaxy screens arrived");
                // The test expects the type "Picture" to be stored as StreamTypeID 2.
                Assert.Equal(2, post.StreamTypeID);
                Assert.Equal("Ask for bulk prices", post.DefaultComment.Comment);
                // Exactly one target row belongs to the new post, and the test expects Resellers
                // to be GroupID 2.
                Assert.Equal(2, app.Store.StreamTargets.Single(x => x.StreamID == post.ID).GroupID);
                Assert.Contains(app.Store.AdminLogs, x => x.LogText == "Stream post: Fresh Galaxy screens arrived");
                WaitToastGone(app);
                // Two Backs leave the wizard and the stream list, landing on MMHomeV2.
                app.Driver.Back();
                app.Driver.Back();
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is MMHomeV2));
                app.Driver.Tap("lblMore");
                app.Driver.Tap("btnLogout");
                app.Driver.Tap("Yes");
                // The wait holds only once the home page is on top and the app reports a guest
                // user, which confirms the logout finished.
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is MMHomeV2 && App.IsGuestUser));
                app.SignIn(AppSession.Customer, AppSession.CustomerPassword);
                app.Driver.Tap("lblHome");
                // The customer sees the seeded post on Home, but not the new post targeted at
                // Resellers.
                Assert.True(app.Driver.WaitForText("New original iPhone 11 screens are in stock."), app.Screen);
                Assert.DoesNotContain("Fresh Galaxy screens arrived", app.Screen);
                // Asks the server for account 3's own stream; the new post must be in the
                // serialized result.
                var resellers = App.RestBridge.GetAccountStream(new GetAccountStreamRequestArgs { AccountID = 3, ViewerAccountID = 3 }).Result;
                Assert.Contains("Fresh Galaxy screens arrived", resellers.ExpectedObject.ToString());
            }
        }

        [Fact]
        public void ManageProductsPublishApproveAndPrice()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                // Sets the seeded product to unpublished and unapproved straight in the store, so
                // the Publish and Approve actions below have something to change. Later waits poll
                // this same object.
                var product = app.Store.Products.Single(x => x.ID == 1);
                product.IsPublished = false;
                product.IsApproved = false;
                app.Driver.Tap("lblOps");
                app.Driver.Tap("Products");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ProductManagement), app.Screen);
                Assert.True(app.Driver.WaitForText("iPhone 11 LCD Screen Black"), app.Screen);
                // Typing a non-numeric value into the inline new-price field must not raise any UI
                // errors.
                app.Driver.Type("(New Price)", "-");
                Assert.Empty(app.Driver.Ui.Errors);
                app.Driver.Tap("btnOptions");
                app.Driver.Tap("Publish");
                app.Driver.Tap("Yes");
                Assert.True(app.Driver.WaitFor(() => product.IsPublished == true), app.Screen);
                WaitToastGone(app);
                app.Driver.Tap("btnOptions");
                app.Driver.Tap("Approve Product");
                app.Driver.Tap("Yes");
                Assert.True(app.Driver.WaitFor(() => product.IsApproved == true), app.Screen);
                // Approving must not clear the published flag set by the previous action.
                Assert.True(product.IsPublished);
                WaitToastGone(app);
                app.Driver.Tap("btnOptions");
                app.Driver.Tap("Create Special Product");
                app.Driver.Tap("Yes");
                // Featuring is detected through an admin log entry ending in "featured", and then
                // the IsFeatured flag is checked.
                Assert.True(app.Driver.WaitFor(() => app.Store.AdminLogs.Any(x => x.LogText.EndsWith("featured"))), app.Screen);
                Assert.True(product.IsFeatured);
                WaitToastGone(app);
                app.Driver.Tap("btnOptions");
                app.Driver.Tap("Edit Price");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ProductPriceEdit));
                // An empty price is refused with the required-field warning, and the price stays
                // at the seeded 89.9.
                app.Driver.Type("txtPrice", "");
                app.Driver.Tap("Button.Save");
                Assert.True(app.Driver.WaitForText("Form.FillRequiredField"));
                Assert.Equal(89.9m, product.Price);
                WaitToastGone(app);
                // A valid price saves, returns to ProductManagement, updates the store to 79.50
                // and shows that value in the list.
                app.Driver.Type("txtPrice", "79.50");
                app.Driver.Tap("Button.Save");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ProductManagement), app.Screen);
                Assert.Equal(79.50m, product.Price);
                Assert.True(app.Driver.WaitForText("79.50"), app.Screen);
                // The approval earlier in the test must have logged its own entry by product name.
                Assert.Contains(app.Store.AdminLogs, x => x.LogText == "Product iPhone 11 LCD Screen Black approved");
            }
        }

        /// <summary>
        /// Builds a product through the new-product wizard, adding a part type inline along the
        /// way. It checks the stored product and its group, approves it, then confirms it is
        /// missing from customer 2's product list.
        /// </summary>
        [Fact]
        public void AddAProductWithANewPartTypeFromProductManagement()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                int products = app.Store.Products.Count;
                app.Driver.Tap("lblOps");
                app.Driver.Tap("Products");
                Assert.True(app.Driver.WaitForText("iPhone 11 LCD Screen Black"), app.Screen);
                app.Driver.Tap("New Product");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is NewProductPage));
                Assert.True(app.Driver.WaitForText("Screens"), app.Screen);
                // Tapping a category lists its part types plus "Add New", which opens the part
                // type form inside the wizard.
                app.Driver.Tap("Screens");
                Assert.True(app.Driver.WaitForText("Add New"), app.Screen);
                app.Driver.Tap("Add New");
                app.Driver.Type("txtPartTypeName", "Camera Glass");
                app.Driver.Pick("cmbCat", "Screens");
                app.Driver.Type("txtCode", "CG");
                app.Driver.Tap("Button.Save");
                // The post-save popup is answered No, and the new part type must then appear as a
                // choice.
                app.Driver.Tap("No");
                Assert.True(app.Driver.WaitForText("Camera Glass"), app.Screen);
                app.Driver.Tap("Camera Glass");
                Assert.True(app.Driver.WaitForText("Apple"), app.Screen);
                app.Driver.Tap("Apple");
                Assert.True(app.Driver.WaitForText("iPhone 11"), app.Screen);
                app.Driver.Tap("iPhone 11");
                Assert.True(app.Driver.WaitForText("iPhone 11 Pro"), app.Screen);
                app.Driver.Tap("iPhone 11 Pro");
                Assert.True(app.Driver.WaitForText("Original"), app.Screen);
                app.Driver.Tap("Original");
                Assert.True(app.Driver.WaitForText("Red"), app.Screen);
                app.Driver.Tap("Red");
                // btnNext is found as a Xamarin.Forms.Button and is waited on until it is enabled,
                // which happens after the colour pick, so the tap is not lost.
                Assert.True(app.Driver.WaitFor(() => app.Driver.Find("btnNext") is Xamarin.Forms.Button b && b.IsEnabled), app.Screen);
                app.Driver.Tap("btnNext");
                app.Driver.Tap("btnNext");
                // After two more steps, the product is marked published and assigned to the
                // Internal group before saving and confirming.
                app.Driver.Tap("chkPublish");
                app.Driver.Tap("Internal");
                app.Driver.Tap("btnSave");
                app.Driver.Tap("Yes");
                Assert.True(app.Driver.WaitForText("Dialog.ProductReferenceSaved"), app.Screen);
                var part = app.Store.Variables.Var_Parttypes.Single(x => x.Name == "Camera Glass");
                var product = app.Store.Products.Single(x => x.PartTypeID == part.ID);
                Assert.Equal(products + 1, app.Store.Products.Count);
                // The test expects the choices Red and iPhone 11 Pro to map to ColorID 3 and
                // SubModelID 1.
                Assert.Equal(3, product.ColorID);
                Assert.Equal(1, product.SubModelID);
                Assert.True(product.IsPublished);
                Assert.Contains("Red", product.Name);
                // ProductGroups is keyed by product ID; the product must be in exactly one group,
                // 5, the one chosen as Internal.
                Assert.Equal(new[] { 5 }, app.Store.ProductGroups[product.ID]);
                app.Driver.Tap("Back to List");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is ProductManagement), app.Screen);
                Assert.True(app.Driver.WaitForText(product.Name), app.Screen);
                app.Driver.Type("filterText", "Camera Glass");
                // Filters the list until the seeded product disappears, leaving the new product as
                // the row that the options menu acts on.
                Assert.True(app.Driver.WaitFor(() => !app.Screen.Contains("iPhone 11 LCD Screen Black")), app.Screen);
                app.Driver.Tap("btnOptions");
                app.Driver.Tap("Approve Product");
                app.Driver.Tap("Yes");
                Assert.True(app.Driver.WaitFor(() => product.IsApproved == true), app.Screen);
                WaitToastGone(app);
                app.Driver.Back();
                // The admin's own product page lists the new product after approval.
                app.Driver.Tap("lblProducts");
                Assert.True(app.Driver.WaitForText(product.Name), app.Screen);
                var customers = App.RestBridge.GetCustomerProductsWithFilter(new CustomerProductsFiltersRequestArgs { CustomerID = 2 }).Result;
                // Customer 2's filtered list must not include the product, even though it is
                // published and approved.
                Assert.DoesNotContain(product.Name, customers.ExpectedObject.ToString());
            }
        }

        [Fact]
        public void ServerRefusesEmptyPostsBadPricesDuplicateProductsAndDeletingStockedProducts()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                // Both counts are captured first, so the checks below can show that every refused
                // call left the store unchanged.
                int posts = app.Store.Stream.Count, products = app.Store.Products.Count;
                // Content of only whitespace counts as missing and is refused.
                var noText = App.RestBridge.NewStreamPost(new NewStreamPostRequestArgs { Stream = new StreamModel { StreamTypeID = 1, StreamContent = " " }, Groups = new System.Collections.Generic.List<StreamTargetsGroupModel> { new StreamTargetsGroupModel { GroupID = 1 } } }).Result;
                Assert.Equal("Form.FillRequiredField", noText.StatusDesc);
                // An empty group list is refused with GroupNotFound, not accepted as a post with
                // no audience.
                var noGroup = App.RestBridge.NewStreamPost(new NewStreamPostRequestArgs { Stream = new StreamModel { StreamTypeID = 1, StreamContent = "Hi" }, Groups = new System.Collections.Generic.List<StreamTargetsGroupModel>() }).Result;
                Assert.Equal("GroupNotFound", noGroup.StatusDesc);
                Assert.Equal(posts, app.Store.Stream.Count);

                // A price of 0 is treated as missing; product 2 keeps its seeded price of 34.5.
                var price = App.RestBridge.EditProductPrices(new AdminProductsPriceEditArgs { ProductPrices = new System.Collections.Generic.List<ProductPriceEditModel> { new ProductPriceEditModel { ProductID = 2, Price = 0 } } }).Result;
                Assert.Equal("Form.FillRequiredField", price.StatusDesc);
                Assert.Equal(34.5m, app.Store.Products.Single(x => x.ID == 2).Price);

                // These attribute IDs match an existing product, so adding it again under a new
                // reference name is refused as a duplicate.
                var copy = new ProductModel { PartTypeID = 1, BrandID = 1, ModelID = 1, SubModelID = 3, QualityID = 1, ColorID = 1 };
                var duplicate = App.RestBridge.AddOrEditProductReference(new AddOrEditProductReferanceRequest { NewProductReferances = new System.Collections.Generic.List<NewProductRefData> { new NewProductRefData { ProductData = copy, ProductReferanceData = new ProductReferenceModel { Name = "Copy" } } } }).Result;
                Assert.Equal("ProductExists", duplicate.StatusDesc);
                // The pre-check reports the same combination as already stored through
                // IsExistsInDb on its single result.
                var check = App.RestBridge.CheckProductsForNew(new NewProductCheckRequestArgs { ProductList = new System.Collections.Generic.List<NewProductBaseModel> { new NewProductBaseModel { PartTypeID = 1, BrandID = 1, ModelID = 1, SubModelID = 3, QualityID = 1, ColorID = 1 } } }).Result;
                Assert.True(((System.Collections.Generic.List<NewProductBaseModel>)check.ExpectedObject).Single().IsExistsInDb);

                // The first stock row's product is in stock, so the deletability check returns
                // false and the delete returns ProductInUse.
                int stocked = app.Store.Stock.First().ProductID;
                Assert.False((bool)App.RestBridge.CheckProductDeleteable(new AdminProductDeleteRequestArgs { ProductID = stocked }).Result.ExpectedObject);
                Assert.Equal("ProductInUse", App.RestBridge.DeleteProduct(new AdminProductDeleteRequestArgs { ProductID = stocked }).Result.StatusDesc);
                // The count of live products equals the count taken at the start, which includes
                // every product, so no product was added and none was soft-deleted.
                Assert.Equal(products, app.Store.Products.Count(x => !x.IsDeleted));
            }
        }
    }
}
