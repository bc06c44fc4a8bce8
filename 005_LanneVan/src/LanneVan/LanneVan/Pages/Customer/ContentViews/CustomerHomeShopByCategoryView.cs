/*
 * Lists product categories. Fetch ignores the page number and requests the whole category list,
 * and the base Read parses the result.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Views;

namespace LanneVan.Pages.Customer.ContentViews
{
    public class CustomerHomeShopByCategoryView : ListModelView<CategoriesModel>
    {
        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetCategories();
        }
    }
}
