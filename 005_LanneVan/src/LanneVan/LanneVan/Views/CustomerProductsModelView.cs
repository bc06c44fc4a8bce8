/*
 * Loads a customer's products page by page, with optional filters and sorting. ApplyFilters and
 * RefreshData both go through the hiding RefreshData, which raises OnItemsLoaded after the base
 * load finishes. Fetch builds the paged request from the current properties.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views
{
    public class CustomerProductsModelView : ListModelView<ProductModel>
    {
        public int CustomerID { get; set; }

        public List<CustomerProductsFilter> Filters { get; set; }

        public event System.Action OnItemsLoaded;

        public SortRequest SortData { get; set; }

        public VariablesModel variableFilters { get; set; }

        public bool IsFilterApplied { get; set; }

        /// <summary>
        /// Products and ProductsMore are both the same Items collection, so bindings under either
        /// name see identical contents.
        /// </summary>
        public ObservableCollection<ProductModel> Products => Items;

        public ObservableCollection<ProductModel> ProductsMore => Items;

        public Task ApplyFilters(bool isLoadMore)
        {
            return RefreshData(isLoadMore);
        }

        /// <summary>
        /// Hides the base method rather than overriding it. OnItemsLoaded fires only when the call
        /// is made through this type.
        /// </summary>
        public new async Task RefreshData(bool isLoadMore = false)
        {
            await base.RefreshData(isLoadMore);
            OnItemsLoaded?.Invoke();
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetCustomerProductsWithFilter(new CustomerProductsFiltersRequestArgs
            {
                CustomerID = CustomerID,
                variablesFilters = IsFilterApplied ? variableFilters : null,
                Filters = IsFilterApplied ? Filters : null,
                SortData = SortData,
                CurrentPage = page,
                PageSize = PageSize
            });
        }

        protected override IEnumerable<ProductModel> Read(JToken data)
        {
            // The items are taken from the "Products" part of the paged response.
            return ReadPage(data, "Products");
        }
    }
}
