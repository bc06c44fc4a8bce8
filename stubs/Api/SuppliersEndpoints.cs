// Stand-in for the LanneVan server: the supplier's side (sample requests and shipments, catalogue).
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class SuppliersEndpoints
    {
        public static void Map(WebApplication app)
        {
            ApiRoutes.Map<GetSupplierSamplesRequestArgs>(app, "Tender/GetSamplesForSupplier", (req, store, ctx) =>
                ApiResult.Ok("Samples", store.Samples.Where(x => x.SupplierID == req.SupplierID && (req.StatusID == 0 || x.SampleStatusID == req.StatusID))
                    .OrderByDescending(x => x.RequestDate).Select(Store.Copy<InvestingSamplesModel>).ToList()));

            ApiRoutes.Map<GetSampleDetailRequestArgs>(app, "Tender/GetSampleDetails", (req, store, ctx) =>
            {
                var sample = store.Samples.FirstOrDefault(x => x.ID == req.SampleID);
                return sample == null ? ApiResult.Fail("SampleNotFound") : ApiResult.Ok("Sample", Store.Copy<InvestingSamplesModel>(sample));
            });

            ApiRoutes.Map<GetWarehouseRequestArgs>(app, "Tender/GetWarehouse", (req, store, ctx) =>
                ApiResult.Ok("Warehouses", store.Warehouses.Where(x => x.AccountID == req.AccountID).ToList()));

            ApiRoutes.Map<AddOrEditSampleShipmentRequestArgs>(app, "Tender/AddOrEditSamplesShipment", (req, store, ctx) =>
            {
                var sample = store.Samples.FirstOrDefault(x => x.ID == req.SampleID);
                if (sample == null)
                    return ApiResult.Fail("SampleNotFound");
                if (!store.Warehouses.Any(x => x.ID == req.WarehouseID && x.IsSampleLocation))
                    return ApiResult.Fail("WarehouseNotFound");
                var ids = (req.ShipmentProducts ?? new List<InvestingSampleShipmentProductsModel>()).Select(x => x.InvestingProductID).ToList();
                var products = sample.SampleProducts.Where(x => ids.Contains(x.InvestingProductID) && x.ShipmentID == null).ToList();
                if (products.Count == 0 || products.Count != ids.Count)
                    return ApiResult.Fail("NoProductsToShip");
                int id = store.NextId("SampleShipment");
                products.ForEach(x => x.ShipmentID = id);
                sample.Shipments = sample.Shipments ?? new List<InvestingSampleShipmentsModel>();
                sample.Shipments.Add(new InvestingSampleShipmentsModel()
                {
                    ID = id,
                    SampleID = sample.ID,
                    SupplierID = sample.SupplierID,
                    WarehouseID = req.WarehouseID,
                    ShipmentCode = "SHP-" + id.ToString("0000"),
                    ShipmentDetails = req.ShipmentDetails,
                    ShipmentDate = DateTime.UtcNow,
                    ShipmentProducts = products.Select(Store.Copy<InvestingSampleProductsModel>).ToList()
                });
                if (sample.SampleProducts.All(x => x.ShipmentID != null))
                {
                    sample.SampleStatusID = (int)SampleState.Shipped;
                    sample.Status = sample.StatusAdmin = "Shipped";
                    sample.StatusOther = "Samples Shipped";
                }
                return ApiResult.Ok();
            });

            ApiRoutes.Map<SupplierProductsRequest>(app, "Supplier/GetSupplierProducts", (req, store, ctx) =>
            {
                var ids = store.SupplierProducts.TryGetValue(req.SupplierID, out var list) ? list : new List<int>();
                return ApiResult.Ok("Products", store.Products.Where(x => ids.Contains(x.ID) && !x.IsDeleted).Select(Store.Copy<ProductModel>).ToList());
            });

            MapSelfOffers(app);
        }

        static void MapSelfOffers(WebApplication app)
        {
            ApiRoutes.Map<NewSupplierSPORequestArgs>(app, "Supplier/AddSupplierSelfProductOffer", (req, store, ctx) =>
            {
                var supplier = store.FindAccount(req.SupplierAccountID);
                if (supplier == null || !supplier.Account.IsSupplier)
                    return ApiResult.Fail("SupplierNotFound");
                var type = store.Variables.Var_Parttypes?.FirstOrDefault(x => x.ID == req.ProductTypeID);
                if (type == null)
                    return ApiResult.Fail("ProductTypeNotFound");
                if (string.IsNullOrWhiteSpace(req.Name) || req.ImageList == null || req.ImageList.Count == 0)
                    return ApiResult.Fail("NameAndPhotoRequired");
                int id = store.NextId("SelfOffer");
                store.SelfOffers.Add(new SupplierSOProductsModel()
                {
                    ID = id,
                    SupplierID = supplier.Account.ID,
                    SupplierName = supplier.Account.GoodName,
                    Name = req.Name.Trim(),
                    Brand = req.Brand,
                    Description = req.Description,
                    Price = req.Price,
                    CanProvideMany = req.CanProvideMany,
                    ProductTypeID = type.ID,
                    PartType = type.Name,
                    CreatedDate = DateTime.UtcNow,
                    SpoImages = req.ImageList.Select((x, i) => new SupplierSOPImagesModel() { ID = i + 1, OfferedProductID = id, ImageBytes = x.ImageBytes }).ToList()
                });
                return ApiResult.Ok();
            });

            ApiRoutes.Map<GetSupplierSOPsRequestArgs>(app, "Supplier/GetSupplierSOPs", (req, store, ctx) =>
                ApiResult.Ok("SOPs", store.SelfOffers.Where(x => !x.IsDeleted && (req.IsAdmin || x.SupplierID == req.SupplierAccountID))
                    .OrderByDescending(x => x.CreatedDate).Select(Store.Copy<SupplierSOProductsModel>).ToList()));
        }

        enum SampleState { Requested = 1, Shipped = 2 }
    }
}
