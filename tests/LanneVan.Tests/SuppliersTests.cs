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
                Assert.True(d.WaitFor(() => d.TopPage is Samples && d.Show().Contains("SMP-0001")), d.Show());
                d.Tap("SMP-0001");
                Assert.True(d.WaitFor(() => d.TopPage is SampleRequestDetails && d.Show().Contains("OFR-0001")), d.Show());
                d.Tap("btnCreateShipment");
                Assert.True(d.WaitForText("Sample desk"), d.Show());
                d.Tap("iPhone 11 LCD Screen Black");
                d.Tap("iPhone 12 Battery");
                d.Type("txtShipmentDetails", "Courier 42");
                d.Tap("btnCreateShipment");
                d.Answer("Yes");
                d.Answer("OK");
                Assert.True(d.WaitFor(() => d.TopPage is Samples), d.Show());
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
                Assert.DoesNotContain("Galaxy S10", d.Show());
                d.Type("filterText", "battery");
                Assert.DoesNotContain("iPhone 11", d.Show());
                d.Tap("iPhone 12");
                d.Answer("View Details");
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Common.Products.ProductViewSimple), d.Show());
            }
        }
    
        [Fact]
        public void SupplierOffersOwnProductWithPhoto()
        {
            var photo = Path.GetTempFileName();
            File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 7 });
            using (var app = SupplierOnMenu("Offer a product"))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is NewSelfProductOffer), d.Show());
                d.Tap("From Gallery");
                Assert.True(d.Photo(photo), d.Show());
                d.Type("txtBrand", "Sam");
                d.Type("txtName", "USB-C charging port");
                d.Type("txtProductPrice", "3.5");
                d.Tap("btnSendOffer");
                d.Answer("Yes");
                Assert.True(d.WaitForText("Select a product type"), d.Show());
                Assert.True(d.WaitFor(() => !d.Show().Contains("== popup")), d.Show());
                Assert.Single(app.Store.SelfOffers);

                d.Pick("cmbType", "Battery");
                d.Tap("chkCanMany");
                d.Tap("btnSendOffer");
                d.Answer("Yes");
                Assert.True(d.WaitFor(() => app.Store.SelfOffers.Count == 2), d.Show());
                var offer = app.Store.SelfOffers[1];
                Assert.Equal(("USB-C charging port", "Sam", 3.5m, "Battery", 4, true), (offer.Name, offer.Brand, offer.Price.Value, offer.PartType, offer.SupplierID, offer.CanProvideMany));
                Assert.Equal(File.ReadAllBytes(photo), Assert.Single(offer.SpoImages).ImageBytes);
            }
            File.Delete(photo);
        }
    
        [Fact]
        public void AdminReviewsSupplierSelfOffers()
        {
            using (var app = SupplierOnMenu("Supplier offers", AppSession.Admin, AppSession.AdminPassword))
            {
                var d = app.Driver;
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.Management.SelfOffers.SelfOffersPage && d.Show().Contains("Flex cable with charging port")), d.Show());
                Assert.Contains("Sam Components Co", d.Show());
                d.Tap("Flex cable with charging port");
                Assert.True(d.WaitFor(() => d.TopPage is LanneVan.Pages.SelfOfferDetail), d.Show());
                Assert.Contains("Brand: Samsung", d.Show());
                Assert.Contains("Name: Galaxy S10 charging flex", d.Show());
            }
        }
    
        [Fact]
        public void SupplierCallsRefuseWhatTheRulesForbid()
        {
            using (var app = new AppSession(AppSession.Supplier, AppSession.SupplierPassword))
            {
                var api = App.RestBridge;
                var ship = new AddOrEditSampleShipmentRequestArgs { SampleID = 1, WarehouseID = 50, ShipmentProducts = new List<InvestingSampleShipmentProductsModel> { new InvestingSampleShipmentProductsModel { InvestingProductID = 101 } } };
                Assert.Equal("WarehouseNotFound", api.AddOrEditSamplesShipment(new AddOrEditSampleShipmentRequestArgs { SampleID = 1, WarehouseID = 1, ShipmentProducts = ship.ShipmentProducts }).Result.StatusDesc);
                Assert.True(api.AddOrEditSamplesShipment(ship).Result.Success);
                Assert.Equal("NoProductsToShip", api.AddOrEditSamplesShipment(ship).Result.StatusDesc);
                Assert.Equal("Requested", app.Store.Samples.Single(x => x.ID == 1).Status);
                Assert.Empty((System.Collections.IEnumerable)api.GetSamplesForSupplier(new GetSupplierSamplesRequestArgs { SupplierID = 2 }).Result.ExpectedObject);
                Assert.Equal("SampleNotFound", api.GetSampleDetails(new GetSampleDetailRequestArgs { SampleID = 99 }).Result.StatusDesc);

                var offer = new NewSupplierSPORequestArgs { SupplierAccountID = 4, ProductTypeID = 1, Name = "Frame", ImageList = new List<SupplierSOPImagesModel>() };
                Assert.Equal("NameAndPhotoRequired", api.AddSupplierSelfProductOffer(offer).Result.StatusDesc);
                offer.SupplierAccountID = 2;
                Assert.Equal("SupplierNotFound", api.AddSupplierSelfProductOffer(offer).Result.StatusDesc);
                Assert.Single(app.Store.SelfOffers);
                Assert.Empty((Newtonsoft.Json.Linq.JArray)api.GetSupplierSOPs(new GetSupplierSOPsRequestArgs { SupplierAccountID = 3 }).Result.ExpectedObject);
            }
        }
    }
}
