/*
 * Paged admin product list with optional filters and sorting. Filter() simply refetches with the
 * current settings.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views
{
    public class AdminProductsModelView : ListModelView<ProductModel>
    {
        /// <summary>
        /// Exposes the same collection as Items, not a copy.
        /// </summary>
        public ObservableCollection<ProductModel> ProductsMore => Items;

        public SortRequest SortData { get; set; }

        public VariablesFilter Filters { get; set; }

        public bool IsFilterApplied { get; set; }

        public Task Filter() => RefreshData();

        protected override Task<RestResponseModel> Fetch(int page)
        {
            // Filters are sent only while IsFilterApplied is true. CustomerID is 0 when no user is
            // logged in.
            return App.RestBridge.AdminGetProductsWithFilter(new CustomerProductsFiltersRequestArgs
            {
                CustomerID = App.LoggedUser?.AccountID ?? 0,
                ProductManagementFilters = IsFilterApplied ? Filters : null,
                SortData = SortData,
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
