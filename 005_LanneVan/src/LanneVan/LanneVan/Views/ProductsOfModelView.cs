/*
 * Lists the products tied to one reference. The reference ID is fixed at construction and is the
 * only value sent when fetching.
 */
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class ProductsOfModelView : ListModelView<ProductModel>
    {
        readonly int referenceID;

        public ProductsOfModelView(int referenceID, bool editable)
        {
            this.referenceID = referenceID;
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetProductOfReferences(referenceID);
        }
    }
}
