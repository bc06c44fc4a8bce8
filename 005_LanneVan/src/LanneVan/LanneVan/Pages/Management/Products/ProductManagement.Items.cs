/*
 * Holds one static VariablesFilter shared by all ProductManagement instances.
 */
using LanneVan.Models.Request;

namespace LanneVan.Pages.Management.Products
{
    public partial class ProductManagement
    {
        public static VariablesFilter lstFilters = new VariablesFilter();
    }
}
