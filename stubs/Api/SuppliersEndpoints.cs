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
            MapTenders(app);
            MapManagement(app);
        }

        static void MapManagement(WebApplication app)
        {
            ApiRoutes.Map(app, "Supplier/GetBazaars", (store, ctx) => ApiResult.Ok("Bazaars", store.Bazaars.OrderBy(x => x.Name).ToList()));

            ApiRoutes.Map<AddOrEditBazaarRequest>(app, "Supplier/AddOrEditBazaar", (req, store, ctx) =>
            {
                var name = req.Bazaar?.Name?.Trim();
                if (string.IsNullOrEmpty(name))
                    return ApiResult.Fail("BazaarNameRequired");
                if (store.Bazaars.Any(x => x.ID != req.Bazaar.ID && string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)))
                    return ApiResult.Fail("BazaarExists");
                var bazaar = req.IsEdit ? store.Bazaars.FirstOrDefault(x => x.ID == req.Bazaar.ID) : null;
                if (req.IsEdit && bazaar == null)
                    return ApiResult.Fail("BazaarNotFound");
                if (bazaar == null)
                    store.Bazaars.Add(bazaar = new BazaarModel { ID = store.NextIdFrom("Bazaar", store.Bazaars.Select(x => x.ID)) });
                bazaar.Name = name;
                return ApiResult.Ok();
            });

            ApiRoutes.Map(app, "Supplier/GetSupplierTypes", (store, ctx) => ApiResult.Ok("SupplierTypes", store.SupplierTypes));

            ApiRoutes.Map<CheckSupplierExistsRequestArgs>(app, "Supplier/CheckIfSupplierExists", (req, store, ctx) =>
            {
                var name = req.SupplierName?.Trim() ?? "";
                return ApiResult.Ok("Suppliers", store.Accounts.Where(x => x.Account.IsSupplier && name.Length > 0 && (x.Account.Name ?? "").IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Select(x => Store.Copy<AccountModel>(x.Account)).ToList());
            });

            ApiRoutes.Map<NewSupplierRequest>(app, "Supplier/AddSupplier", (req, store, ctx) =>
            {
                var data = req.SupplierData;
                if (string.IsNullOrWhiteSpace(data?.Name))
                    return ApiResult.Fail("SupplierNameRequired");
                var bazaar = store.Bazaars.FirstOrDefault(x => x.ID == data.BazaarID);
                if (bazaar == null)
                    return ApiResult.Fail("BazaarNotFound");
                if (!store.SupplierTypes.Any(x => x.ID == req.SupplierTypeID))
                    return ApiResult.Fail("SupplierTypeNotFound");
                int id = store.NextId("Account");
                var account = new AccountModel
                {
                    ID = id,
                    GUID = Guid.NewGuid(),
                    TypeID = 3,
                    SupplierID = id,
                    IsSupplier = true,
                    IsAdmin = false,
                    Name = data.Name.Trim(),
                    GoodName = data.Name.Trim(),
                    Email = data.Email,
                    PhoneLand = data.PhoneLand,
                    WeChat = data.WeChat,
                    Address = data.Address,
                    BazaarID = bazaar.ID,
                    Bazaar = bazaar.Name,
                    Debit = 0,
                    AccountGroups = store.AccountGroups.Where(x => x.ID == 3).ToList()
                };
                store.Accounts.Add(new StoredAccount { Account = account, UserGroupIDs = store.TypeUserGroups.TryGetValue(3, out var groups) ? groups.ToList() : new List<int>() });
                return ApiResult.Ok("Supplier", Store.Copy<AccountModel>(account));
            });

            ApiRoutes.Map<SupplierProductDeleteRequest>(app, "Supplier/DeleteProductOfSupplier", (req, store, ctx) =>
                store.SupplierProducts.TryGetValue(req.SupplierID, out var ids) && ids.Remove(req.SupplierProductID) ? ApiResult.Ok() : ApiResult.Fail("ProductNotFound"));

            ApiRoutes.Map<SupplierUpdateRequest>(app, "Supplier/AdminEditSupplierAccount", (req, store, ctx) =>
            {
                var stored = store.Accounts.FirstOrDefault(x => x.Account.IsSupplier && x.Account.ID == req.SupplierData?.ID);
                if (stored == null)
                    return ApiResult.Fail("SupplierNotFound");
                if (string.IsNullOrWhiteSpace(req.SupplierData.Name))
                    return ApiResult.Fail("SupplierNameRequired");
                var a = stored.Account;
                var d = req.SupplierData;
                a.Name = d.Name.Trim();
                a.Title = d.Title;
                a.Address = d.Address;
                a.PhoneLand = d.PhoneLand;
                a.Email = d.Email;
                a.WeChat = d.WeChat;
                a.CanAddProducts = d.CanAddProducts;
                a.Debit = d.Debit;
                return ApiResult.Ok();
            });
        }

        static readonly string[] InviteStates = { "", "Waiting", "Accepted", "Declined" };

        static List<TenderInvite> InvitesOf(Store store, int supplierID)
        {
            foreach (var tender in store.Tenders.Where(t => t.Suppliers != null && t.Suppliers.Any(x => x.ID == supplierID)))
                if (!store.TenderInvites.Any(x => x.TenderID == tender.ID && x.SupplierID == supplierID))
                    store.TenderInvites.Add(new TenderInvite { ID = store.NextIdFrom("TenderInvite", store.TenderInvites.Select(x => x.ID)), TenderID = tender.ID, SupplierID = supplierID, StatusID = 1 });
            return store.TenderInvites.Where(x => x.SupplierID == supplierID && store.Tenders.Any(t => t.ID == x.TenderID)).ToList();
        }

        static InvestingModel ForInvite(Store store, TenderInvite invite)
        {
            var tender = Store.Copy<InvestingModel>(store.Tenders.First(x => x.ID == invite.TenderID));
            tender.InviteID = invite.ID;
            tender.InviteStatus = InviteStates[invite.StatusID];
            return OwnOffers(tender, invite.SupplierID);
        }

        public static InvestingModel OwnOffers(InvestingModel tender, int supplierID)
        {
            if (supplierID > 0)
                tender.Offers = (tender.Offers ?? new List<InvestingOffersModel>()).Where(x => x.SupplierID == supplierID).ToList();
            tender.ProductCount = tender.Products?.Count ?? 0;
            tender.OfferCount = tender.Offers?.Count ?? 0;
            return tender;
        }

        static int SupplierOf(Store store, InvestingOrdersModel order) =>
            store.Tenders.SelectMany(x => x.Offers ?? new List<InvestingOffersModel>()).FirstOrDefault(x => x.ID == order.InvestingOfferID)?.SupplierID ?? 0;

        static void MapTenders(WebApplication app)
        {
            ApiRoutes.Map<GetTenderInvitationsRequestArgs>(app, "Tender/GetTenderInvitationsForSupplier", (req, store, ctx) =>
                ApiResult.Ok("Tenders", InvitesOf(store, req.SupplierID).Where(x => req.StatusID == 0 || x.StatusID == req.StatusID)
                    .Select(x => ForInvite(store, x)).OrderByDescending(x => x.CreatedDate).ToList()));

            ApiRoutes.Map<GetInvitationDetailRequestArgs>(app, "Tender/GetInvitationDetailForSupplier", (req, store, ctx) =>
            {
                var invite = store.TenderInvites.FirstOrDefault(x => x.ID == req.InvitationID && store.Tenders.Any(t => t.ID == x.TenderID));
                return invite == null ? ApiResult.Fail("InvitationNotFound") : ApiResult.Ok("Tender", ForInvite(store, invite));
            });

            ApiRoutes.Map<AcceptOrDeclineTenderInvitationRequestArgs>(app, "Tender/AccepOrDeclineTenderInviation", (req, store, ctx) =>
            {
                var invite = store.TenderInvites.FirstOrDefault(x => x.ID == req.InviteID);
                if (invite == null)
                    return ApiResult.Fail("InvitationNotFound");
                if (invite.StatusID != 1)
                    return ApiResult.Fail("InvitationAlreadyAnswered");
                if (req.IsAccepted == req.IsDeclined)
                    return ApiResult.Fail("InvalidAnswer");
                invite.StatusID = req.IsAccepted ? 2 : 3;
                return ApiResult.Ok();
            });

            ApiRoutes.Map<GetTenderInvitationsRequestArgs>(app, "Tender/GetTendersForSupplier", (req, store, ctx) =>
                ApiResult.Ok("Tenders", InvitesOf(store, req.SupplierID).Where(x => x.StatusID == 2)
                    .Select(x => ForInvite(store, x)).Where(x => req.StatusID == 0 || x.StatusID == req.StatusID).OrderByDescending(x => x.CreatedDate).ToList()));

            ApiRoutes.Map<AddTenderOfferRequestArgs>(app, "Tender/AddTenderOffer", (req, store, ctx) =>
            {
                var tender = store.Tenders.FirstOrDefault(x => x.ID == req.TenderID);
                if (tender == null)
                    return ApiResult.Fail("TenderNotFound");
                if (tender.StatusID != 1)
                    return ApiResult.Fail("TenderNotOngoing");
                var supplier = store.Accounts.FirstOrDefault(x => x.Account.IsSupplier && x.Account.SupplierID == req.SupplierID);
                if (supplier == null || !InvitesOf(store, req.SupplierID).Any(x => x.TenderID == tender.ID && x.StatusID == 2))
                    return ApiResult.Fail("NotInvited");
                var lines = req.Products ?? new List<InvestingProductModel>();
                if (lines.Count == 0 || lines.Any(x => x.ItemCount <= 0 || (x.OfferPrice ?? 0) <= 0 || !(tender.Products ?? new List<InvestingProductModel>()).Any(p => p.InvestingProductID == x.InvestingProductID)))
                    return ApiResult.Fail("OfferProductsRequired");
                int id = store.NextIdFrom("TenderOffer", store.Tenders.SelectMany(x => x.Offers ?? new List<InvestingOffersModel>()).Select(x => x.ID));
                tender.Offers = tender.Offers ?? new List<InvestingOffersModel>();
                tender.Offers.Add(new InvestingOffersModel
                {
                    ID = id,
                    OfferCode = "OFR-" + id.ToString("0000"),
                    InvestingID = tender.ID,
                    SupplierID = req.SupplierID,
                    SupplierName = supplier.Account.GoodName,
                    StatusID = (int)InvestingOffersModel.OfferStatus.New,
                    Status = "New",
                    ModifiedDate = DateTime.Now,
                    OfferProducts = lines.Select((x, i) => new InvestingOffersProductsModel { ID = i + 1, InvestingProductID = x.InvestingProductID, OrderName = x.OrderName ?? x.Name, ItemCount = x.ItemCount, OfferPrice = x.OfferPrice }).ToList()
                });
                return ApiResult.Ok();
            });

            ApiRoutes.Map<CancelTenderOfferRequestArgs>(app, "Tender/CancelTenderOffer", (req, store, ctx) =>
            {
                var offer = store.Tenders.SelectMany(x => x.Offers ?? new List<InvestingOffersModel>()).FirstOrDefault(x => x.ID == req.OfferID && x.SupplierID == req.SupplierID);
                if (offer == null)
                    return ApiResult.Fail("OfferNotFound");
                if (offer.StatusID != (int)InvestingOffersModel.OfferStatus.New || store.TenderOrders.Any(x => x.InvestingOfferID == offer.ID))
                    return ApiResult.Fail("OfferNotCancellable");
                offer.StatusID = 2;
                offer.Status = "Cancelled";
                offer.ModifiedDate = DateTime.Now;
                return ApiResult.Ok();
            });

            ApiRoutes.Map<GetSupplierTenderOrderRequestArgs>(app, "Tender/GetTenderOrdersForSupplier", (req, store, ctx) =>
                ApiResult.Ok("TenderOrders", store.TenderOrders.Where(x => SupplierOf(store, x) == req.SupplierID && (req.StatusID == 0 || x.StatusID == req.StatusID))
                    .OrderByDescending(x => x.CreateDate).Select(Store.Copy<InvestingOrdersModel>).ToList()));

            ApiRoutes.Map<AddOrEditTenderOrderShipmentRequestArgs>(app, "Tender/AddOrEditTenderOrderShipment", (req, store, ctx) =>
            {
                var order = store.TenderOrders.FirstOrDefault(x => x.ID == req.InvestingOrderID);
                if (order == null)
                    return ApiResult.Fail("OrderNotFound");
                if (order.StatusID != 1 && order.StatusID != 2)
                    return ApiResult.Fail("OrderNotShippable");
                var ids = (req.ShipmentProducts ?? new List<InvestingOrderShipmentProductModel>()).Select(x => x.InvestingProductID).ToList();
                var products = (order.Products ?? new List<InvestingProductModel>()).Where(x => ids.Contains(x.InvestingProductID)).ToList();
                if (products.Count == 0 || products.Count != ids.Count)
                    return ApiResult.Fail("NoProductsToShip");
                int id = store.NextIdFrom("TenderOrderShipment", store.TenderOrders.SelectMany(x => x.Shipments ?? new List<InvestingOrderShipmentModel>()).Select(x => x.ID));
                order.Shipments = order.Shipments ?? new List<InvestingOrderShipmentModel>();
                order.Shipments.Add(new InvestingOrderShipmentModel
                {
                    ID = id,
                    ShipmentCode = "TOS-" + id.ToString("0000"),
                    ShipmentDetails = req.ShipmentDetails,
                    ShipmentDate = DateTime.Now,
                    StatusID = 1,
                    Status = "Shipped",
                    ShipmentProducts = products.Select(x => new InvestingOrderProductsModel { InvestingOrderID = order.ID, InvestingProductID = x.InvestingProductID, ActualProductID = x.ID, ShipmentID = id, OrderName = x.OrderName, ProductName = x.Name }).ToList()
                });
                order.StatusID = 2;
                order.Status = order.StatusOther = "Items Shipped";
                return ApiResult.Ok();
            });

            ApiRoutes.Map<CancelInvestingOrderRequestArgs>(app, "Tender/CancelInvestingOrder", (req, store, ctx) =>
            {
                var order = store.TenderOrders.FirstOrDefault(x => x.ID == req.InvestingOrderID);
                if (order == null)
                    return ApiResult.Fail("OrderNotFound");
                if (order.StatusID != 1)
                    return ApiResult.Fail("OrderNotCancellable");
                if (req.CancellationReasonID <= 0)
                    return ApiResult.Fail("ReasonRequired");
                var ids = (order.Products ?? new List<InvestingProductModel>()).Select(x => x.InvestingProductID).ToList();
                if (!req.IsCompleteCancellation && (req.CancelledItems == null || req.CancelledItems.Count == 0 || req.CancelledItems.Any(x => !ids.Contains(x.InvestingProductID))))
                    return ApiResult.Fail("NoItemsSelected");
                store.TenderOrderCancelRequests.Add(req);
                order.StatusID = 7;
                order.Status = order.StatusOther = "Cancel Requested";
                return ApiResult.Ok();
            });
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
