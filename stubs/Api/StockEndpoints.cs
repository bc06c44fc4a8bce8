// Stand-in for the LanneVan server: Stock controller and the warehouse calls of the Tender controller.
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class StockEndpoints
    {
        static readonly Dictionary<int, string> PackStatuses = new Dictionary<int, string>
        {
            { 1, "Rejected" }, { 2, "Approved" }, { 3, "On Transport" }, { 4, "Cancelled" }, { 5, "Confirmation Waiting" }, { 6, "Getting Ready" }, { 7, "Retransfer" }
        };

        public static void Map(WebApplication app)
        {
            ApiRoutes.Map(app, "Stock/GetStockTypes", (store, ctx) => ApiResult.Ok("StockTypes", store.StockTypes));
            ApiRoutes.Map(app, "Stock/GetStockItemStatuses", (store, ctx) => ApiResult.Ok("StockItemStatuses", store.StockItemStatuses));
            ApiRoutes.Map(app, "Stock/GetStockPackingStatuses", (store, ctx) => ApiResult.Ok("StockPackingStatuses", store.StockPackingStatuses));

            ApiRoutes.Map<GetWithCompanyIDRequestArgs>(app, "Stock/GetStockManagementProductFilters", (req, store, ctx) =>
                ApiResult.Ok("FilterItems", store.Warehouses.Select(w => WarehouseFilter(w, InStock(store).Where(x => x.WarehouseID == w.ID).ToList())).ToList()));

            ApiRoutes.Map<StockManagementProductFilterDetailRequestArgs>(app, "Stock/GetStockManagementProductFilterDetail", (req, store, ctx) =>
            {
                var items = InStock(store).Where(x => x.WarehouseID == req.WarehouseID).ToList();
                var rows = items.GroupBy(x => x.ProductID).Select(g => new StockManagementProductDetailModel
                {
                    Product = store.Products.FirstOrDefault(p => p.ID == g.Key) ?? new ProductModel { ID = g.Key, Name = g.First().ProductName },
                    StockCount = g.Count(),
                    SampleCount = g.Count(x => x.SampleID != null)
                });
                rows = req.SortData?.FieldName == "StockCount"
                    ? (req.SortData.IsDescending ? rows.OrderByDescending(x => x.StockCount) : rows.OrderBy(x => x.StockCount))
                    : (req.SortData?.IsDescending == true ? rows.OrderByDescending(x => x.Product.Name) : rows.OrderBy(x => x.Product.Name));
                var list = rows.ToList();
                return ApiResult.Ok("Products", new StockManagementProductPageModel { Product = Page(list, req.CurrentPage, req.PageSize), ItemsCount = list.Count, CurrentPage = req.CurrentPage, PageSize = req.PageSize });
            });

            ApiRoutes.Map<GetStockItemsRequestArgs>(app, "Stock/GetStockItemsWarehouseFilters", (req, store, ctx) =>
                ApiResult.Ok("FilterItems", store.Warehouses.Select(w => WarehouseFilter(w, InStock(store).Where(x => x.WarehouseID == w.ID && x.ProductID == req.ProductID).ToList())).ToList()));

            ApiRoutes.Map<GetStockItemsRequestArgs>(app, "Stock/GetStockItemsByProductID", (req, store, ctx) =>
            {
                var items = InStock(store).Where(x => x.ProductID == req.ProductID && (req.WarehouseID <= 0 || x.WarehouseID == req.WarehouseID)
                    && (req.Filter == null || ((req.Filter.StockTypeID == 0 || x.StockTypeID == req.Filter.StockTypeID)
                        && (req.Filter.ItemStatusID == 0 || x.ItemStatusID == req.Filter.ItemStatusID)
                        && (req.Filter.PackingStatusID == 0 || x.PackingStatusID == req.Filter.PackingStatusID))));
                items = req.SortData?.FieldName == "QRCode"
                    ? (req.SortData.IsDescending ? items.OrderByDescending(x => x.QRCode) : items.OrderBy(x => x.QRCode))
                    : (req.SortData?.IsDescending == true ? items.OrderByDescending(x => x.ID) : items.OrderBy(x => x.ID));
                var list = items.ToList();
                return ApiResult.Ok("StockItems", new StockPageModel { StockItems = Page(list, req.CurrentPage, req.PageSize), ItemsCount = list.Count, CurrentPage = req.CurrentPage, PageSize = req.PageSize });
            });

            ApiRoutes.Map<GetStockItemByQrRequestArgs>(app, "Stock/GetStockItemByQrCode", (req, store, ctx) =>
                ApiResult.Ok("StockItem", FindStock(store, req.QRCode)));

            ApiRoutes.Map<GetStockItemByQrRequestArgs>(app, "Stock/CheckSystemBarcode", (req, store, ctx) =>
                ApiResult.Ok("Barcode", store.Barcodes.FirstOrDefault(x => Same(x.Barcode, req.QRCode)) ?? new BarcodesModel { Barcode = req.QRCode }));

            ApiRoutes.Map<GetStockRequestArgs>(app, "Stock/GetStockHistory", (req, store, ctx) =>
            {
                var list = store.StockHistory.Where(x => x.ID == req.StockID).Reverse().ToList();
                return ApiResult.Ok("StockHistory", new StockHistoryPageModel { StockHistory = Page(list, req.CurrentPage, req.PageSize), ItemsCount = list.Count, CurrentPage = req.CurrentPage, PageSize = req.PageSize });
            });

            ApiRoutes.Map<AddProductToStockRequestArgs>(app, "Stock/AddProductToStock", (req, store, ctx) =>
            {
                var warehouse = store.Warehouses.FirstOrDefault(x => x.ID == req.ToWarehouseID);
                if (warehouse == null)
                    return ApiResult.Fail("WarehouseNotFound");
                if (req.StockItems == null || req.StockItems.Count == 0)
                    return ApiResult.Fail("NoStockItems");
                foreach (var item in req.StockItems)
                {
                    var label = store.Barcodes.FirstOrDefault(x => Same(x.Barcode, item.QRCode));
                    if (label == null || label.IsUsed || store.Stock.Any(x => Same(x.QRCode, item.QRCode)))
                        return ApiResult.Fail("QRCodeNotAvailable: " + item.QRCode);
                    if (!store.Products.Any(x => x.ID == item.ProductID))
                        return ApiResult.Fail("ProductNotFound");
                }
                foreach (var item in req.StockItems)
                {
                    var product = store.Products.First(x => x.ID == item.ProductID);
                    var stock = Store.Copy<StockModel>(item);
                    stock.ID = store.NextId("Stock");
                    stock.ProductName = product.Name;
                    stock.OrderName = product.OrderName;
                    stock.WarehouseID = warehouse.ID;
                    stock.Warehouse = warehouse.Name;
                    stock.StockType = store.StockTypes.FirstOrDefault(x => x.ID == stock.StockTypeID)?.Name ?? stock.StockType;
                    stock.ItemStatus = store.StockItemStatuses.FirstOrDefault(x => x.ID == stock.ItemStatusID)?.Name ?? stock.ItemStatus;
                    stock.PackingStatus = store.StockPackingStatuses.FirstOrDefault(x => x.ID == stock.PackingStatusID)?.Name ?? stock.PackingStatus;
                    stock.IsUsed = false;
                    stock.OnTransport = false;
                    stock.CreatedDate = DateTime.UtcNow;
                    store.Stock.Add(stock);
                    store.Barcodes.First(x => Same(x.Barcode, item.QRCode)).IsUsed = true;
                    Record(store, stock);
                }
                return ApiResult.Ok();
            });

            ApiRoutes.Map<RemoveProductToStockRequestArgs>(app, "Stock/RemoveProductToStock", (req, store, ctx) =>
            {
                var items = (req.StockItems ?? new List<StockModel>()).Select(x => FindStock(store, x.QRCode)).ToList();
                if (items.Count == 0 || items.Any(x => x == null || x.OnTransport))
                    return ApiResult.Fail("StockItemNotFound");
                foreach (var item in items)
                {
                    var stock = store.Stock.First(x => x.ID == item.ID);
                    stock.IsUsed = true;
                    stock.ItemStatus = "Removed";
                    Record(store, stock);
                }
                return ApiResult.Ok();
            });

            ApiRoutes.Map<EditStockItemRequestArgs>(app, "Stock/EditStockItem", (req, store, ctx) =>
            {
                var stock = store.Stock.FirstOrDefault(x => x.ID == req.StockItem?.ID);
                if (stock == null)
                    return ApiResult.Fail("StockItemNotFound");
                if (!string.IsNullOrWhiteSpace(req.StockItem.QRCode) && store.Stock.Any(x => x.ID != stock.ID && Same(x.QRCode, req.StockItem.QRCode)))
                    return ApiResult.Fail("QRCodeNotAvailable");
                if (!string.IsNullOrWhiteSpace(req.StockItem.QRCode))
                    stock.QRCode = req.StockItem.QRCode;
                stock.StockTypeID = req.StockItem.StockTypeID;
                stock.StockType = store.StockTypes.FirstOrDefault(x => x.ID == stock.StockTypeID)?.Name;
                stock.ItemStatusID = req.StockItem.ItemStatusID;
                stock.ItemStatus = store.StockItemStatuses.FirstOrDefault(x => x.ID == stock.ItemStatusID)?.Name;
                stock.PackingStatusID = req.StockItem.PackingStatusID;
                stock.PackingStatus = store.StockPackingStatuses.FirstOrDefault(x => x.ID == stock.PackingStatusID)?.Name;
                if (req.StockItem.SupplierID > 0)
                {
                    stock.SupplierID = req.StockItem.SupplierID;
                    stock.SupplierName = req.StockItem.SupplierName ?? stock.SupplierName;
                }
                Record(store, stock);
                return ApiResult.Ok();
            });

            ApiRoutes.Map<GetPackageWithQRCodeRequestArgs>(app, "Stock/CheckPackageQRCode", (req, store, ctx) =>
                ApiResult.Ok("StockTransportPack", store.Packs.FirstOrDefault(x => Same(x.QRCode, req.QRCode))));

            ApiRoutes.Map<TransportOfStockRequestArgs>(app, "Stock/TransportOfStock", (req, store, ctx) =>
            {
                var details = req.PackDetails;
                if (details == null || string.IsNullOrWhiteSpace(details.QRCode))
                    return ApiResult.Fail("PackQRCodeRequired");
                var warehouse = store.Warehouses.FirstOrDefault(x => x.ID == details.ToWarehouseID);
                if (warehouse == null)
                    return ApiResult.Fail("WarehouseNotFound");
                var items = (req.StockItems ?? new List<StockModel>()).Select(x => FindStock(store, x.QRCode)).ToList();
                if (items.Count == 0 || items.Any(x => x == null || x.OnTransport || x.WarehouseID == warehouse.ID))
                    return ApiResult.Fail("StockItemNotAvailable");
                var pack = store.Packs.FirstOrDefault(x => Same(x.QRCode, details.QRCode));
                if (pack == null)
                {
                    pack = Store.Copy<StockTransportPackModel>(details);
                    pack.ID = store.NextId("StockTransportPack");
                    pack.ToAccountID = warehouse.AccountID;
                    pack.CreatedDate = DateTime.UtcNow;
                    SetStatus(store, pack, 6, details.CreatorID, details.Note);
                    store.Packs.Add(pack);
                    store.PackStocks[pack.ID] = new List<int>();
                }
                else if (pack.StatusID != 6)
                    return ApiResult.Fail("PackAlreadySent");
                foreach (var item in items)
                {
                    var stock = store.Stock.First(x => x.ID == item.ID);
                    stock.OnTransport = true;
                    store.PackStocks[pack.ID].Add(stock.ID);
                    Record(store, stock);
                }
                return ApiResult.Ok();
            });

            ApiRoutes.Map<GetWithCompanyIDRequestArgs>(app, "Stock/GetStockTransferPackageWHFilter", (req, store, ctx) =>
            {
                var filters = new List<StockTransferWarehouseFilterModel>
                {
                    new StockTransferWarehouseFilterModel { WarehouseID = -1, Name = "All transfers", PackageCount = store.Packs.Count, PackagesAwaitingApproval = store.Packs.Count(x => x.StatusID == 5), isApprovalPack = true }
                };
                filters.AddRange(store.Warehouses.Select(w => new StockTransferWarehouseFilterModel
                {
                    WarehouseID = w.ID,
                    Name = w.Name,
                    PackageCount = store.Packs.Count(x => x.ToWarehouseID == w.ID),
                    PackagesAwaitingApproval = store.Packs.Count(x => x.ToWarehouseID == w.ID && x.StatusID == 5),
                    isApprovalPack = true
                }));
                return ApiResult.Ok("FilterItems", filters);
            });

            ApiRoutes.Map<StockTransportPackFilterDetailRequestArgs>(app, "Stock/GetStockTransportPackFilterDetail", (req, store, ctx) =>
            {
                var packs = store.Packs.Where(x => (req.WarehouseID <= 0 || x.ToWarehouseID == req.WarehouseID) && (req.Filter == null || req.Filter.StatusID <= 0 || x.StatusID == req.Filter.StatusID));
                packs = req.SortData?.FieldName == "QRCode"
                    ? (req.SortData.IsDescending ? packs.OrderByDescending(x => x.QRCode) : packs.OrderBy(x => x.QRCode))
                    : (req.SortData?.IsDescending == false ? packs.OrderBy(x => x.ID) : packs.OrderByDescending(x => x.ID));
                var list = packs.Select(x => new StockTransportPackDetailModel
                {
                    PackID = x.ID,
                    QRCode = x.QRCode,
                    StatusID = x.StatusID,
                    Status = x.Status,
                    FromAccount = AccountName(store, x.FromAccountID),
                    ToAccount = store.Warehouses.FirstOrDefault(w => w.ID == x.ToWarehouseID)?.Name ?? AccountName(store, x.ToAccountID),
                    CreatedDate = x.CreatedDate,
                    StockCount = PackItems(store, x.ID).Count(s => s.SampleID == null),
                    SampleCount = PackItems(store, x.ID).Count(s => s.SampleID != null)
                }).ToList();
                return ApiResult.Ok("StockTransportPackages", new { StockTransportPackages = Page(list, req.CurrentPage, req.PageSize), ItemsCount = list.Count, req.CurrentPage, req.PageSize });
            });

            ApiRoutes.Map<GetStockTransportPackRequestArgs>(app, "Stock/GetStockTransferPackDetails", (req, store, ctx) =>
            {
                var pack = store.Packs.FirstOrDefault(x => x.ID == req.PackageID);
                return pack == null ? ApiResult.Fail("PackNotFound") : ApiResult.Ok("StockTransportPack", pack);
            });

            ApiRoutes.Map<GetStockTransportPackRequestArgs>(app, "Stock/GetTransferPackStocks", (req, store, ctx) =>
            {
                var list = PackItems(store, req.PackageID).Where(x => req.ProductID <= 0 || x.ProductID == req.ProductID).ToList();
                return ApiResult.Ok("StockItems", new StockPageModel { StockItems = Page(list, req.CurrentPage, req.PageSize), ItemsCount = list.Count, CurrentPage = req.CurrentPage, PageSize = req.PageSize });
            });

            ApiRoutes.Map<GetStockTransportPackRequestArgs>(app, "Stock/GetStockTransferPackProducts", (req, store, ctx) =>
            {
                var list = PackItems(store, req.PackageID).GroupBy(x => x.ProductID).Select(g => new StockManagementProductDetailModel
                {
                    Product = store.Products.FirstOrDefault(p => p.ID == g.Key) ?? new ProductModel { ID = g.Key, Name = g.First().ProductName },
                    StockCount = g.Count()
                }).ToList();
                return ApiResult.Ok("ProductDetails", new StockManagementProductPageModel { Product = Page(list, req.CurrentPage, req.PageSize), ItemsCount = list.Count, CurrentPage = req.CurrentPage, PageSize = req.PageSize });
            });

            ApiRoutes.Map<GetStockTransportPackRequestArgs>(app, "Stock/GetStockTransferPackHistory", (req, store, ctx) =>
            {
                var list = store.PackHistory.Where(x => x.ID == req.PackageID).Reverse().ToList();
                return ApiResult.Ok("PackHistory", new StockTransferPackHistoryPageModel { PackHistory = Page(list, req.CurrentPage, req.PageSize), ItemsCount = list.Count, CurrentPage = req.CurrentPage, PageSize = req.PageSize });
            });

            ApiRoutes.Map<EditStockTransferPackStatusRequestArgs>(app, "Stock/EditStockTransferPackStatus", (req, store, ctx) =>
            {
                var pack = store.Packs.FirstOrDefault(x => x.ID == req.PackID);
                if (pack == null)
                    return ApiResult.Fail("PackNotFound");
                int status = req.IsApproved ? 2 : req.IsCancelled ? 4 : req.IsRetransfer ? 7 : req.StatusID;
                var allowed = new Dictionary<int, int[]> { { 3, new[] { 6 } }, { 4, new[] { 6 } }, { 5, new[] { 3, 7 } }, { 2, new[] { 5 } }, { 1, new[] { 5 } }, { 7, new[] { 1 } } };
                if (!allowed.TryGetValue(status, out var from) || !from.Contains(pack.StatusID))
                    return ApiResult.Fail("InvalidPackStatus");
                var warehouse = store.Warehouses.FirstOrDefault(x => x.ID == pack.ToWarehouseID);
                foreach (var stock in PackItems(store, pack.ID))
                {
                    if (status == 2)
                    {
                        stock.WarehouseID = warehouse?.ID;
                        stock.Warehouse = warehouse?.Name;
                    }
                    if (status == 2 || status == 4)
                        stock.OnTransport = false;
                    Record(store, stock);
                }
                SetStatus(store, pack, status, req.CreatorID, req.Note);
                return ApiResult.Ok();
            });

            ApiRoutes.Map<GetWarehouseRequestArgs>(app, "Tender/AdminGetWarehouse", (req, store, ctx) =>
                ApiResult.Ok("Warehouses", store.Warehouses.Select(Store.Copy<WarehouseModel>).ToList()));

            ApiRoutes.Map<AddOrEditWarehouseRequestArgs>(app, "Tender/AddOrEditWarehouse", (req, store, ctx) =>
            {
                var warehouse = store.Warehouses.FirstOrDefault(x => x.ID == req.ID);
                if ((req.IsEdit || req.IsDelete) && warehouse == null)
                    return ApiResult.Fail("WarehouseNotFound");
                if (req.IsDelete)
                {
                    if (InStock(store).Any(x => x.WarehouseID == warehouse.ID))
                        return ApiResult.Fail("WarehouseHasStock");
                    store.Warehouses.Remove(warehouse);
                    return ApiResult.Ok();
                }
                if (string.IsNullOrWhiteSpace(req.Name))
                    return ApiResult.Fail("NameRequired");
                if (warehouse == null)
                {
                    warehouse = new WarehouseModel { ID = store.NextIdFrom("Warehouse", store.Warehouses.Select(x => x.ID)), AccountID = req.AccountID > 0 ? req.AccountID : 1 };
                    store.Warehouses.Add(warehouse);
                }
                warehouse.Name = req.Name.Trim();
                warehouse.Address = req.Address;
                warehouse.IsSampleLocation = req.IsSampleLocation;
                return ApiResult.Ok();
            });

            ApiRoutes.Map(app, "Products/GetSubModels", (store, ctx) => ApiResult.Ok("SubModels", store.Variables.Var_Submodels ?? new List<SubModelModel>()));
            ApiRoutes.Map(app, "Products/GetColors", (store, ctx) => ApiResult.Ok("Colors", store.Variables.Var_Colors ?? new List<ColorModel>()));
            ApiRoutes.Map(app, "Products/GetProductQualities", (store, ctx) => ApiResult.Ok("ProductQualities", store.Variables.Var_Qualities ?? new List<QualityTypeModel>()));

            ApiRoutes.Map<CheckBarcodeExistsRequestArgs>(app, "Products/CheckIfBarcodeExists", (req, store, ctx) =>
                ApiResult.Ok("Barcode", store.Barcodes.FirstOrDefault(x => Same(x.Barcode, req.Barcode))));

            ApiRoutes.Map<AddItemsToStockRequestArgs>(app, "Stock/AddItemsToStock", (req, store, ctx) =>
            {
                if (req.StockItems == null || req.StockItems.Count == 0)
                    return ApiResult.Fail("NoStockItems");
                foreach (var item in req.StockItems)
                {
                    var label = store.Barcodes.FirstOrDefault(x => Same(x.Barcode, item.QRCode));
                    if (label == null || label.IsUsed || store.Stock.Any(x => Same(x.QRCode, item.QRCode)))
                        return ApiResult.Fail("QRCodeNotAvailable: " + item.QRCode);
                }
                WarehouseModel warehouse;
                string productName, orderName, supplierName;
                int supplierId = 0;
                if (req.IsSample)
                {
                    var sample = store.Samples.FirstOrDefault(x => x.ID == req.InvestingSampleID);
                    var shipment = sample?.Shipments?.FirstOrDefault(x => x.ID == req.InvestingSampleShipmentID);
                    var product = shipment?.ShipmentProducts?.FirstOrDefault(x => x.InvestingProductID == req.InvestingSampleShipmentInvestingProductID);
                    if (product == null)
                        return ApiResult.Fail("ShipmentProductNotFound");
                    warehouse = store.Warehouses.FirstOrDefault(x => x.ID == shipment.WarehouseID);
                    (productName, orderName, supplierId, supplierName) = (product.ProductName, product.OrderName, sample.SupplierID, sample.SupplierName);
                    sample.SampleStatusID = 4;
                    sample.Status = sample.StatusAdmin = "Entering Stock";
                }
                else
                {
                    var order = store.TenderOrders.FirstOrDefault(x => x.ID == req.InvestingOrderID);
                    var shipment = order?.Shipments?.FirstOrDefault(x => x.ID == req.InvestingOrderShipmentID);
                    var product = shipment?.ShipmentProducts?.FirstOrDefault(x => x.InvestingProductID == req.InvestingOrderShipmentInvestingProductID);
                    if (product == null)
                        return ApiResult.Fail("ShipmentProductNotFound");
                    warehouse = store.Warehouses.FirstOrDefault(x => !x.IsSampleLocation && x.Address == order.WarehouseAddress)
                        ?? store.Warehouses.FirstOrDefault(x => !x.IsSampleLocation);
                    (productName, orderName, supplierName) = (product.ProductName, product.OrderName, order.Supplier);
                    order.StatusID = 4;
                    order.Status = order.StatusOther = "Entering Stock";
                }
                foreach (var item in req.StockItems)
                {
                    var stock = Store.Copy<StockModel>(item);
                    stock.ID = store.NextIdFrom("Stock", store.Stock.Select(x => x.ID));
                    stock.ProductName = productName;
                    stock.OrderName = orderName;
                    stock.SupplierID = supplierId;
                    stock.SupplierName = supplierName;
                    stock.WarehouseID = warehouse?.ID;
                    stock.Warehouse = warehouse?.Name;
                    stock.StockTypeID = req.IsSample ? 3 : 1;
                    stock.StockType = store.StockTypes.FirstOrDefault(x => x.ID == stock.StockTypeID)?.Name;
                    stock.ItemStatusID = 1;
                    stock.ItemStatus = store.StockItemStatuses.FirstOrDefault(x => x.ID == 1)?.Name;
                    stock.PackingStatusID = 1;
                    stock.PackingStatus = store.StockPackingStatuses.FirstOrDefault(x => x.ID == 1)?.Name;
                    stock.IsUsed = false;
                    stock.OnTransport = false;
                    stock.CreatedDate = DateTime.UtcNow;
                    store.Stock.Add(stock);
                    store.Barcodes.First(x => Same(x.Barcode, item.QRCode)).IsUsed = true;
                    Record(store, stock);
                }
                return ApiResult.Ok();
            });

            ApiRoutes.Map<EditWarehouseAccountsRequestArgs>(app, "Tender/EditWarehouseAccounts", (req, store, ctx) =>
            {
                var warehouse = store.Warehouses.FirstOrDefault(x => x.ID == req.WarehouseID);
                if (warehouse == null)
                    return ApiResult.Fail("WarehouseNotFound");
                var ids = req.AccountIDs ?? new List<int>();
                if (ids.Any(id => store.FindEmployee(id) == null))
                    return ApiResult.Fail("EmployeeNotFound");
                warehouse.Keepers = ids.Distinct().Select(id => Keeper(store.FindEmployee(id))).ToList();
                SyncAssignedWarehouses(store);
                return ApiResult.Ok();
            });

            ApiRoutes.Map<EditEmployeeWarehousesRequestArgs>(app, "Employees/EditEmployeeWarehouses", (req, store, ctx) =>
            {
                var employee = store.FindEmployee(req.AccountID);
                if (employee == null)
                    return ApiResult.Fail("EmployeeNotFound");
                var ids = req.WarehouseIDs ?? new List<int>();
                if (ids.Any(id => !store.Warehouses.Any(x => x.ID == id)))
                    return ApiResult.Fail("WarehouseNotFound");
                foreach (var warehouse in store.Warehouses)
                {
                    var keepers = (warehouse.Keepers ?? new List<AccountModel>()).Where(x => x.ID != employee.ID).ToList();
                    if (ids.Contains(warehouse.ID))
                        keepers.Add(Keeper(employee));
                    warehouse.Keepers = keepers;
                }
                SyncAssignedWarehouses(store);
                return ApiResult.Ok();
            });
        }

        static AccountModel Keeper(EmployeeModel e) => new AccountModel { ID = e.ID, Name = e.Name, SurName = e.SurName, GoodName = e.GoodName };

        static void SyncAssignedWarehouses(Store store)
        {
            foreach (var e in store.Employees)
                e.AssignedWarehouses = store.Warehouses.Where(w => w.Keepers != null && w.Keepers.Any(k => k.ID == e.ID))
                    .Select(w => new WarehouseModel { ID = w.ID, AccountID = w.AccountID, Name = w.Name, Address = w.Address, WarehouseTypesName = w.WarehouseTypesName, IsSampleLocation = w.IsSampleLocation }).ToList();
        }

        public static IEnumerable<StockModel> InStock(Store store) => store.Stock.Where(x => !x.IsUsed);

        static StockModel FindStock(Store store, string qrCode) =>
            InStock(store).FirstOrDefault(x => Same(x.QRCode, qrCode));

        static bool Same(string a, string b) =>
            !string.IsNullOrWhiteSpace(b) && string.Equals(a, b.Trim(), StringComparison.OrdinalIgnoreCase);

        static StockManagementProductFilterModel WarehouseFilter(WarehouseModel w, List<StockModel> items) => new StockManagementProductFilterModel
        {
            WarehouseID = w.ID,
            Name = w.Name,
            StockCount = items.Count(x => x.SampleID == null),
            SampleCount = items.Count(x => x.SampleID != null),
            ProductCount = items.Select(x => x.ProductID).Distinct().Count()
        };

        static List<StockModel> PackItems(Store store, int packId) =>
            store.PackStocks.TryGetValue(packId, out var ids) ? store.Stock.Where(x => ids.Contains(x.ID)).ToList() : new List<StockModel>();

        static string AccountName(Store store, int id)
        {
            var account = store.FindAccount(id)?.Account;
            return account == null ? "" : !string.IsNullOrEmpty(account.GoodName) ? account.GoodName : (account.Name + " " + account.SurName).Trim();
        }

        static void SetStatus(Store store, StockTransportPackModel pack, int status, int creatorId, string note)
        {
            pack.StatusID = status;
            pack.Status = PackStatuses[status];
            if (note != null)
                pack.Note = note;
            var entry = Store.Copy<StockTransportPackModel>(pack);
            entry.CreatorID = creatorId;
            entry.Note = note;
            store.PackHistory.Add(entry);
        }

        static void Record(Store store, StockModel stock)
        {
            var entry = Store.Copy<StockModel>(stock);
            entry.CreatedDate = DateTime.UtcNow;
            store.StockHistory.Add(entry);
        }

        static List<T> Page<T>(List<T> items, int page, int size) =>
            size <= 0 ? items : items.Skip(Math.Max(0, page - 1) * size).Take(size).ToList();
    }
}
