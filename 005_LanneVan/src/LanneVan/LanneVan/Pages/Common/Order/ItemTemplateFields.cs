namespace LanneVan.Pages.Common.Order
{
    public partial class OrderConfirmation
    {
        private sealed partial class OrderLineTemplate { internal object[] parentValues; }
    }
}

namespace LanneVan.Pages.Customer.ContentViews
{
    public partial class CustomerView_Home
    {
        private sealed partial class CategoryItemTemplate { internal object[] parentValues; }
    }
}

namespace LanneVan.Pages.Filter
{
    public partial class StreamAndProductFilterBuilder
    {
        private sealed partial class ProductTileTemplate { internal object[] parentValues; }
        private sealed partial class ModelTileTemplate { internal object[] parentValues; }
    }
}

namespace LanneVan.Pages.Management.Employees
{
    public partial class EmployeeListPage
    {
        private sealed partial class EmployeeItemTemplate { internal EmployeeListPage root; }
    }
}

namespace LanneVan.Pages.Management.Products
{
    public partial class ProductFilterBuilder
    {
        private sealed partial class ProductTileTemplate { internal object[] parentValues; }
        private sealed partial class CategoryTileTemplate { internal object[] parentValues; }
    }
    public partial class ProductManagement
    {
        private sealed partial class ProductItemTemplate { internal ProductManagement root; }
    }
}

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockTransferPackDetails
    {
        private sealed partial class PackLineTemplate { internal object[] parentValues; }
    }
}

namespace LanneVan.Pages.Reseller.Products
{
    public partial class ProductsList
    {
        private sealed partial class ProductItemTemplate { internal ProductsList root; internal object[] parentValues; }
    }
}

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockAddItems
    {
        private sealed partial class BarcodeItemTemplate { internal StockAddItems root; }
    }
}

namespace LanneVan.Pages.Supplier
{
    public partial class TenderOrderDetails
    {
        private sealed partial class TenderOrderLineTemplate { internal object[] parentValues; }
    }
}
