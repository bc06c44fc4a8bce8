namespace LanneVan.Pages.Common.Order
{
    public partial class OrderConfirmation
    {
        private sealed partial class bzm { internal object[] parentValues; }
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
        private sealed partial class bqe { internal object[] parentValues; }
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
        private sealed partial class azv { internal object[] parentValues; }
    }
}

namespace LanneVan.Pages.Management.Stock
{
    public partial class StockTransferPackDetails
    {
        private sealed partial class PackLineTemplate { internal object[] parentValues; }
    }
}
