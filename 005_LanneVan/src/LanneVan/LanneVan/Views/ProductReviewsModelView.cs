/*
 * Lists the reviews of the product in ProductID, one page at a time. Each page is sent with the
 * current page number and page size.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views
{
    public class ProductReviewsModelView : ListModelView<ProductReviewsModel>
    {
        public int ProductID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetProductReviewsByProductID(new ProductReviewRequestArgs { ProductID = ProductID, CurrentPage = page, PageSize = PageSize });
        }

        protected override IEnumerable<ProductReviewsModel> Read(JToken data)
        {
            // Rows come from the "ProductReviews" part of the page.
            return ReadPage(data, "ProductReviews");
        }
    }
}
