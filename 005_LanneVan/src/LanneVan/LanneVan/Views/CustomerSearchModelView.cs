/*
 * Searches products for the logged-in account, one page at a time. Fetch sends the current
 * SearchText with the page number and page size, and Read takes the "Products" part of each page.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views
{
    public class CustomerSearchModelView : ListModelView<ProductModel>
    {
        public string SearchText { get; set; }

        /// <summary>
        /// Alias of Items for bindings that use this name.
        /// </summary>
        public ObservableCollection<ProductModel> ProductsMore => Items;

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.SearchProducts(new SearchProductRequestArgs
            {
                CustomerID = App.LoggedUser.AccountID,
                SearchText = SearchText,
                CurrentPage = page,
                PageSize = PageSize
            });
        }

        protected override IEnumerable<ProductModel> Read(JToken data)
        {
            return ReadPage(data, "Products");
        }
    }
}
