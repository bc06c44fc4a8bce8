/*
 * Lists one supplier's products. The supplier ID is given at construction but stays settable, and
 * Fetch reads it when it runs.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class SupplierProductsModelView : ListModelView<ProductModel>
    {
        public SupplierProductsModelView(int supplierID, bool editable)
        {
            SupplierID = supplierID;
        }

        public int SupplierID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetSupplierProducts(new SupplierProductsRequest { SupplierID = SupplierID });
        }
    }
}
