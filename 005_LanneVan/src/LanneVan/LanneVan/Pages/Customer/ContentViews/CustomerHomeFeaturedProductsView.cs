/*
 * Lists a customer's featured products one page at a time. Fetch asks the server for one page,
 * filtered to CustomerID with FeaturedOnly set, using the base's PageSize. Read takes the
 * "Products" entry out of each response through ReadPage.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;

namespace LanneVan.Pages.Customer.ContentViews
{
    public class CustomerHomeFeaturedProductsView : ListModelView<ProductModel>
    {
        /// <summary>
        /// Read on every Fetch, so it must be set before the first page is requested.
        /// </summary>
        public int CustomerID { get; set; }

        /// <summary>
        /// Another name for the base Items collection.
        /// </summary>
        public ObservableCollection<ProductModel> Products => Items;

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetCustomerProductsWithFilter(new CustomerProductsFiltersRequestArgs
            {
                CustomerID = CustomerID,
                FeaturedOnly = true,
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
