using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Management.Categories;
using LanneVan.Pages.Management.Variants;
using Xunit;

namespace LanneVan.Tests
{
    public class OperationsTests
    {
        static void WaitToastGone(AppSession app) => app.Driver.WaitFor(() => !app.Screen.Contains("ToastPage"));

        static void OpenVariant(AppSession app, string menuItem)
        {
            app.Driver.Tap("lblOps");
            app.Driver.Tap("Variants");
            Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is VariantTypesList));
            app.Driver.Tap(menuItem);
        }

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
                Assert.True(app.Driver.WaitForText("This page is not configured."));
                app.Driver.Tap("OK");
                app.Driver.Tap("Categories");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is CategoryListPage));
                Assert.True(app.Driver.WaitForText("Batteries"));
            }
        }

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
                Assert.Contains("Dialog.ItemsAdded", app.Screen);
                Assert.Equal(1, app.Store.Variables.Var_Categories.Single(x => x.Name == "Cables").ParentID);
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
                Assert.Equal("Original OEM", app.Store.Variables.Var_Qualities.Single(x => x.ID == 1).Name);
            }
        }

        [Fact]
        public void AddAModelOfABrand()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                OpenVariant(app, "Product Models");
                Assert.True(app.Driver.WaitFor(() => app.Driver.TopPage is VariantModels));
                app.Driver.Tap("Button.New");
                app.Driver.Pick("cmbBrands", "Apple");
                app.Driver.Type("txtModelName", "iPhone 15");
                app.Driver.Type("txtCode", "IP15");
                app.Driver.Tap("Button.Save");
                Assert.True(app.Driver.WaitForText("iPhone 15"));
                var model = app.Store.Variables.Var_Models.Single(x => x.Name == "iPhone 15");
                Assert.Equal(app.Store.Variables.Var_Brands.Single(x => x.Name == "Apple").ID, model.BrandID);
            }
        }

        [Fact]
        public void ServerRefusesVariantsWithoutNameOrParentOrKnownId()
        {
            using (var app = new AppSession(AppSession.Admin, AppSession.AdminPassword))
            {
                int models = app.Store.Variables.Var_Models.Count;
                var noName = App.RestBridge.AddOrEditBrand(new AddOrEditBrandRequest { BrandData = new BrandModel { Code = "X" } }).Result;
                Assert.False(noName.Success);
                Assert.Equal("Form.FillRequiredField", noName.StatusDesc);
                var noBrand = App.RestBridge.AddOrEditModel(new AddOrEditModelRequest { ModelData = new ModelModel { Name = "Orphan", BrandID = 99 } }).Result;
                Assert.Equal("BrandNotFound", noBrand.StatusDesc);
                var unknown = App.RestBridge.AddOrEditColor(new AddOrEditColorRequest { IsEdit = true, ColorData = new ColorModel { ID = 99, Name = "Teal" } }).Result;
                Assert.Equal("ColorNotFound", unknown.StatusDesc);
                Assert.Equal(models, app.Store.Variables.Var_Models.Count);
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
                app.Driver.Tap("Button.Save");
                Assert.Contains("Form.FillRequiredField", app.Screen);
                Assert.Equal(2, app.Store.Variables.Var_Brands.Count);
                WaitToastGone(app);
                app.Driver.Type("txtBrandName", "Nokia");
                app.Driver.Type("txtCode", "NOK");
                app.Driver.Tap("Button.Save");
                Assert.True(app.Driver.WaitForText("Nokia"));
                Assert.Contains("Dialog.AddedSuccess", app.Screen);
                var brand = app.Store.Variables.Var_Brands.Single(x => x.Name == "Nokia");
                Assert.Equal("NOK", brand.Code);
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
                app.Driver.Pick("cmbCat", "Screens");
                app.Driver.Type("txtCode", "CAM");
                app.Driver.Tap("Button.Save");
                Assert.True(app.Driver.WaitForText("Camera Lens"));
                var part = app.Store.Variables.Var_Parttypes.Single(x => x.Name == "Camera Lens");
                Assert.Equal("CAM", part.Code);
                Assert.Equal(1, part.CategoryID);
            }
        }
    }
}
