// Stand-in for the LanneVan server: the admin's side of the Tender controller (tenders, tender orders, samples, product tests).
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class TendersEndpoints
    {
        static readonly string[] TenderStates = { "", "Ongoing", "Cancelled", "Finished" };
        static readonly string[] OrderStates = { "", "Order Created", "Items Shipped", "Items Received", "Entering Stock", "Added To Stock", "", "Cancel Requested", "Cancel Accepted", "Cancelled" };

        public static void Map(WebApplication app)
        {
            MapOffers(app);
            ApiRoutes.Map<GetSamplesRequestArgs>(app, "Tender/GetSamples", (req, store, ctx) =>
                ApiResult.Ok("Samples", store.Samples.Where(x => req.StatusID == 0 || x.SampleStatusID == req.StatusID)
                    .OrderByDescending(x => x.RequestDate).Select(Store.Copy<InvestingSamplesModel>).ToList()));

            ApiRoutes.Map<SetShipmentReceivedRequestArgs>(app, "Tender/SetSamplesShipmentReceived", (req, store, ctx) =>
            {
                var sample = store.Samples.FirstOrDefault(x => x.ID == req.SampleID);
                var shipment = sample?.Shipments?.FirstOrDefault(x => x.ID == req.ShipmentID);
                if (shipment == null)
                    return ApiResult.Fail("ShipmentNotFound");
                if (shipment.IsReceived)
                    return ApiResult.Fail("ShipmentAlreadyReceived");
                shipment.IsReceived = true;
                foreach (var product in shipment.ShipmentProducts ?? new List<InvestingSampleProductsModel>())
                    store.Stock.Add(new StockModel()
                    {
                        ID = store.NextIdFrom("Stock", store.Stock.Select(x => x.ID)),
                        ProductID = product.ActualProductID,
                        ProductName = product.ProductName,
                        OrderName = product.OrderName,
                        SupplierID = sample.SupplierID,
                        SupplierName = sample.SupplierName,
                        WarehouseID = shipment.WarehouseID,
                        SampleID = sample.ID,
                        SampleShipmentID = shipment.ID,
                        CreatedDate = DateTime.Now
                    });
                if (sample.SampleProducts.All(x => x.ShipmentID != null) && sample.Shipments.All(x => x.IsReceived))
                {
                    sample.SampleStatusID = 3;
                    sample.Status = sample.StatusAdmin = "Received";
                    sample.StatusOther = "Samples Received";
                }
                return ApiResult.Ok();
            });

            ApiRoutes.Map<GetTestRequestArgs>(app, "Tender/GetTests", (req, store, ctx) =>
                ApiResult.Ok("Tests", store.Tests.Where(x => req.StatusID == 0 || x.TestStatusID == req.StatusID)
                    .OrderByDescending(x => x.TestDate).Select(Store.Copy<InvestingSampleProductTestModel>).Select(x => { x.TesterName = store.AccountName(x.TesterID); return x; }).ToList()));

            ApiRoutes.Map<GetTestProductRequestArgs>(app, "Tender/GetProductForTest", (req, store, ctx) =>
            {
                var stock = store.Stock.FirstOrDefault(x => x.ID == req.StockID && x.SampleID != null);
                return stock == null ? ApiResult.Fail("ProductNotFound") : ApiResult.Ok("Product", Store.Copy<StockModel>(stock));
            });

            ApiRoutes.Map<AddOrEditProductTestRequestArgs>(app, "Tender/AddOrEditProductTest", (req, store, ctx) =>
            {
                var data = req.TestData;
                var stock = data == null ? null : store.Stock.FirstOrDefault(x => x.ID == data.StockID);
                if (stock == null)
                    return ApiResult.Fail("ProductNotFound");
                var test = req.IsEdit ? store.Tests.FirstOrDefault(x => x.ID == data.ID) : null;
                if (req.IsEdit && test == null)
                    return ApiResult.Fail("TestNotFound");
                if (test == null)
                {
                    test = new InvestingSampleProductTestModel() { ID = store.NextIdFrom("Test", store.Tests.Select(x => x.ID)) };
                    store.Tests.Add(test);
                }
                var sample = store.Samples.FirstOrDefault(x => x.ID == stock.SampleID);
                test.StockID = stock.ID;
                test.TesterID = req.TesterID;
                test.QRCode = stock.QRCode ?? stock.ID.ToString();
                test.SampleCode = sample?.SampleCode;
                test.SupplierName = stock.SupplierName;
                test.ProductName = stock.ProductName;
                test.OrderName = stock.OrderName;
                test.TestDate = data.TestDate;
                test.TestStatusID = data.TestStatusID;
                test.Status = data.TestStatusID == 3 ? "Passed" : data.TestStatusID == 4 ? "Failed" : "Testing";
                test.Comments = data.Comments;
                test.Value1 = data.Value1; test.Value2 = data.Value2; test.Value3 = data.Value3; test.Value4 = data.Value4; test.Value5 = data.Value5;
                test.Value6 = data.Value6; test.Value7 = data.Value7; test.Value8 = data.Value8; test.Value9 = data.Value9; test.Value10 = data.Value10;
                return ApiResult.Ok();
            });

            ApiRoutes.Map<GetTenderDetailsRequestArgs>(app, "Tender/GetAllProductsForTender", (req, store, ctx) =>
                ApiResult.Ok("Products", store.Products.Where(x => !x.IsDeleted).Select(x => new InvestingProductModel()
                {
                    ID = x.ID,
                    Name = x.Name,
                    OrderName = x.OrderName,
                    Price = x.Price,
                    StockCount = store.Stock.Count(s => s.ProductID == x.ID && s.SampleID == null && !s.IsUsed),
                    ItemCount = 1
                }).ToList()));

            ApiRoutes.Map(app, "Supplier/GetSuppliers", (store, ctx) =>
                ApiResult.Ok("Suppliers", store.Accounts.Where(x => x.Account.TypeID == 3).Select(x => Store.Copy<AccountModel>(x.Account)).ToList()));

            ApiRoutes.Map<GetTendersRequestArgs>(app, "Tender/GetTenders", (req, store, ctx) =>
                ApiResult.Ok("Tenders", store.Tenders.Where(x => req.StatusID == 0 || x.StatusID == req.StatusID)
                    .OrderByDescending(x => x.CreatedDate).Select(x => Summary(store, x)).ToList()));

            ApiRoutes.Map<GetTenderDetailsRequestArgs>(app, "Tender/GetTenderDetails", (req, store, ctx) =>
            {
                var tender = store.Tenders.FirstOrDefault(x => x.ID == req.TenderID);
                return tender == null ? ApiResult.Fail("TenderNotFound") : ApiResult.Ok("Tender", SuppliersEndpoints.OwnOffers(Summary(store, tender), req.SupplierID));
            });

            ApiRoutes.Map<GetTenderDetailsRequestArgs>(app, "Tender/GetTenderProducts", (req, store, ctx) =>
            {
                var tender = store.Tenders.FirstOrDefault(x => x.ID == req.TenderID);
                return tender == null ? ApiResult.Fail("TenderNotFound") : ApiResult.Ok("Products", tender.Products ?? new List<InvestingProductModel>());
            });

            ApiRoutes.Map<AddTenderRequestArgs>(app, "Tender/AddTender", (req, store, ctx) =>
            {
                var tender = req.Tender;
                if (tender == null || string.IsNullOrWhiteSpace(tender.Name))
                    return ApiResult.Fail("TenderNameRequired");
                if (tender.Products == null || tender.Products.Count == 0 || tender.Products.Any(x => x.ItemCount <= 0))
                    return ApiResult.Fail("TenderProductsRequired");
                var copy = Store.Copy<InvestingModel>(tender);
                copy.ID = store.NextIdFrom("Tender", store.Tenders.Select(x => x.ID));
                copy.InvestingCode = "TND-" + copy.ID.ToString("0000");
                copy.StatusID = 1;
                copy.Status = TenderStates[1];
                copy.CreatedDate = DateTime.Now;
                copy.Suppliers = copy.Suppliers ?? new List<AccountModel>();
                copy.Offers = new List<InvestingOffersModel>();
                foreach (var product in copy.Products)
                    product.InvestingProductID = store.NextIdFrom("TenderProduct", store.Tenders.SelectMany(x => x.Products ?? new List<InvestingProductModel>()).Select(x => x.InvestingProductID));
                store.Tenders.Add(copy);
                return ApiResult.Ok("Tender", Summary(store, copy));
            });

            ApiRoutes.Map<SetTenderStatusRequestArgs>(app, "Tender/SetTenderStatus", (req, store, ctx) =>
            {
                var tender = store.Tenders.FirstOrDefault(x => x.ID == req.TenderID);
                if (tender == null)
                    return ApiResult.Fail("TenderNotFound");
                if (tender.StatusID != 1)
                    return ApiResult.Fail("TenderNotOngoing");
                if (req.StatusID < 2 || req.StatusID >= TenderStates.Length)
                    return ApiResult.Fail("InvalidStatus");
                tender.StatusID = req.StatusID;
                tender.Status = TenderStates[req.StatusID];
                return ApiResult.Ok();
            });

            ApiRoutes.Map<GetTenderOrdersRequestArgs>(app, "Tender/GetTenderOrders", (req, store, ctx) =>
                ApiResult.Ok("TenderOrders", store.TenderOrders.Where(x => req.StatusID == 0 || x.StatusID == req.StatusID)
                    .OrderByDescending(x => x.CreateDate).Select(Store.Copy<InvestingOrdersModel>).ToList()));

            ApiRoutes.Map<GetTenderOrderDetailsRequestArgs>(app, "Tender/GetTenderOrderDetails", (req, store, ctx) =>
            {
                var order = store.TenderOrders.FirstOrDefault(x => x.ID == req.TenderOrderID);
                return order == null ? ApiResult.Fail("OrderNotFound") : ApiResult.Ok("TenderOrder", Store.Copy<InvestingOrdersModel>(order));
            });

            ApiRoutes.Map<SetTenderOrderShipmentReceivedRequestArgs>(app, "Tender/SetTenderOrderShipmentReceived", (req, store, ctx) =>
            {
                var order = store.TenderOrders.FirstOrDefault(x => x.Shipments != null && x.Shipments.Any(s => s.ID == req.OrderShipmentID));
                var shipment = order?.Shipments.First(x => x.ID == req.OrderShipmentID);
                if (shipment == null)
                    return ApiResult.Fail("ShipmentNotFound");
                if (shipment.StatusID > 1)
                    return ApiResult.Fail("ShipmentAlreadyReceived");
                shipment.StatusID = 2;
                shipment.Status = "Received";
                if (order.Shipments.All(x => x.StatusID > 1))
                    SetOrderState(order, 3);
                return ApiResult.Ok();
            });

            ApiRoutes.Map<SetTenderOrderStatusRequestArgs>(app, "Tender/SetInvestingOrderStatus", (req, store, ctx) =>
            {
                var order = store.TenderOrders.FirstOrDefault(x => x.ID == req.TenderOrderID);
                if (order == null)
                    return ApiResult.Fail("OrderNotFound");
                // the admin cancels an order not yet shipped (9) or accepts the supplier's cancel request (8)
                if (!(req.StatusID == 9 && order.StatusID == 1) && !(req.StatusID == 8 && order.StatusID == 7))
                    return ApiResult.Fail("InvalidStatusChange");
                SetOrderState(order, req.StatusID);
                return ApiResult.Ok();
            });
        }

        static void MapOffers(WebApplication app)
        {
            ApiRoutes.Map<GetTenderProductOffersRequestArgs>(app, "Tender/GetProductOffers", (req, store, ctx) =>
            {
                var tender = store.Tenders.FirstOrDefault(x => x.ID == req.TenderID);
                if (tender == null)
                    return ApiResult.Fail("TenderNotFound");
                return ApiResult.Ok("ProductOffers", (tender.Offers ?? new List<InvestingOffersModel>()).Where(o => o.StatusID == (int)InvestingOffersModel.OfferStatus.New)
                    .SelectMany(o => (o.OfferProducts ?? new List<InvestingOffersProductsModel>()).Where(p => p.InvestingProductID == req.InvestingProductID)
                        .Select(p => new InvestingProductOfferModel { OfferID = o.ID, OfferCode = o.OfferCode, SupplierName = o.SupplierName, OfferPrice = p.OfferPrice, ItemCount = p.ItemCount, OfferDate = o.ModifiedDate }))
                    .OrderBy(x => x.OfferPrice).ToList());
            });

            ApiRoutes.Map<GetOfferDetailsRequestArgs>(app, "Tender/GetOfferDetails", (req, store, ctx) =>
            {
                var offer = FindOffer(store, req.OfferID);
                return offer == null ? ApiResult.Fail("OfferNotFound") : ApiResult.Ok("Offer", Store.Copy<InvestingOffersModel>(offer));
            });

            ApiRoutes.Map<NewInvestingOrderRequestArgs>(app, "Tender/AddNewInvestingOrder", (req, store, ctx) =>
            {
                var tender = store.Tenders.FirstOrDefault(x => x.ID == req.InvestingID);
                var offer = tender?.Offers?.FirstOrDefault(x => x.ID == req.InvestingOfferID);
                if (offer == null || offer.StatusID != (int)InvestingOffersModel.OfferStatus.New)
                    return ApiResult.Fail("OfferNotFound");
                if (tender.StatusID != 1)
                    return ApiResult.Fail("TenderNotOngoing");
                var warehouse = store.Warehouses.FirstOrDefault(x => x.ID == req.WareHouseID);
                if (warehouse == null)
                    return ApiResult.Fail("WarehouseNotFound");
                var ordered = (req.InvestingOrderProducts ?? new List<InvestingOrderProductsModel>()).Select(x => x.InvestingProductID).ToList();
                var lines = (offer.OfferProducts ?? new List<InvestingOffersProductsModel>()).Where(x => ordered.Contains(x.InvestingProductID) && x.ItemCount > 0).ToList();
                if (lines.Count == 0)
                    return ApiResult.Fail("OrderProductsRequired");
                var order = new InvestingOrdersModel
                {
                    ID = store.NextIdFrom("TenderOrder", store.TenderOrders.Select(x => x.ID)),
                    InvestingID = tender.ID,
                    InvestingCode = tender.InvestingCode,
                    InvestingOfferID = offer.ID,
                    Note = req.Note,
                    WarehouseAddress = warehouse.Address,
                    Supplier = offer.SupplierName,
                    CreateDate = DateTime.Now,
                    OrderTotalQty = lines.Sum(x => x.ItemCount),
                    OrderTotalAmount = lines.Sum(x => x.ItemCount * (x.OfferPrice ?? 0)),
                    Products = lines.Select(x => new InvestingProductModel { ID = tender.Products.FirstOrDefault(p => p.InvestingProductID == x.InvestingProductID)?.ID ?? x.InvestingProductID, InvestingProductID = x.InvestingProductID, OrderName = x.OrderName, Name = x.OrderName, ItemCount = x.ItemCount, OfferPrice = x.OfferPrice }).ToList(),
                    Shipments = new List<InvestingOrderShipmentModel>()
                };
                order.Code = "TO-" + order.ID.ToString("0000");
                SetOrderState(order, 1);
                store.TenderOrders.Add(order);
                store.RecordOrder(warehouse.AccountID, offer.SupplierID, order.OrderTotalAmount, order.Code, true);
                return ApiResult.Ok();
            });
        }

        static InvestingOffersModel FindOffer(Store store, int offerID) =>
            store.Tenders.SelectMany(x => x.Offers ?? new List<InvestingOffersModel>()).FirstOrDefault(x => x.ID == offerID);

        static void SetOrderState(InvestingOrdersModel order, int statusID)
        {
            order.StatusID = statusID;
            order.Status = order.StatusOther = OrderStates[statusID];
        }

        static InvestingModel Summary(Store store, InvestingModel tender)
        {
            var copy = Store.Copy<InvestingModel>(tender);
            copy.ProductCount = copy.Products?.Count ?? 0;
            copy.OfferCount = copy.Offers?.Count ?? 0;
            copy.InvitedSupplierCount = copy.Suppliers?.Count ?? 0;
            copy.OrdersCount = store.TenderOrders.Count(x => x.InvestingID == tender.ID);
            return copy;
        }
    }
}
