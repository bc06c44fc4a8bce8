/*
 * A part-type list view whose fetch ignores the requested page and returns GetPartTypes for every
 * page.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Views;

namespace LanneVan.Pages.Common.Products
{
    public class CustomerHomePartTypes : ListModelView<PartTypeModel>
    {
        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetPartTypes();
        }
    }
}
