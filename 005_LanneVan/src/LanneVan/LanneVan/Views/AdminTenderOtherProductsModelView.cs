/*
 * Lists all tender products for admin and can order them in the client by a chosen property. The
 * sort chosen through AddSortParam is applied inside Fetch, so it takes effect on the next
 * refresh.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Tellenex.Xam.Dialogs;

namespace LanneVan.Views
{
    public class AdminTenderOtherProductsModelView : ListModelView<InvestingProductModel>
    {
        SortItem sort;

        public ObservableCollection<InvestingProductModel> ProductsMore => Items;

        public Task GetProductsAsync() => RefreshData();

        public Task Reload() => RefreshData();

        public void AddSortParam(SortItem sortItem)
        {
            sort = sortItem;
        }

        protected override async Task<RestResponseModel> Fetch(int page)
        {
            var res = await App.RestBridge.GetAllProductsForTender(new GetTenderDetailsRequestArgs { ForAdmin = true });
            // The field name is looked up as a property of InvestingProductModel. An unknown name
            // gives null and leaves the order unchanged.
            var property = sort == null ? null : typeof(InvestingProductModel).GetProperty(sort.FieldName);
            // Sorting happens only when ExpectedObject is already a List<InvestingProductModel>;
            // any other payload is returned as received.
            if (res.ExpectedObject is List<InvestingProductModel> products && property != null)
                res.ExpectedObject = (sort.IsDescending ? products.OrderByDescending(property.GetValue) : products.OrderBy(property.GetValue)).ToList();
            return res;
        }
    }
}
