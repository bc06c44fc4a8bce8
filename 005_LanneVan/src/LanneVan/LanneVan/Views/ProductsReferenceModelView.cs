/*
 * Lists product references. The constructor starts loading without awaiting, so Items fills in
 * once the call completes.
 */
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class ProductsReferenceModelView : ListModelView<ProductReferenceModel>
    {
        public ProductsReferenceModelView()
        {
            _ = RefreshData();
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetProductReferences();
        }
    }
}
