/*
 * Declares ProductReviewsResponse, adding one ProductReviewPageModel to BaseApiResponse's status
 * fields.
 */
namespace LanneVan.Models.Response
{
    public class ProductReviewsResponse : BaseApiResponse
    {
        public ProductReviewPageModel ProductReviews { get; set; }
    }
}
