/*
 * Carries product reviews: single reviews with up to five separate ratings and a comment, a
 * per-product summary of totals and counts, and one page of reviews with its paging numbers.
 */
using System;
using System.Collections.Generic;

namespace LanneVan.Models
{
    public class ProductReviewsModel
    {
        public int ID { get; set; }

        public int AccountID { get; set; }

        public int ProductID { get; set; }

        public int OrderID { get; set; }

        /// <summary>
        /// Each of the five ratings is nullable on its own, so a review may fill some and leave
        /// others empty.
        /// </summary>
        public int? Rating1 { get; set; }

        public int? Rating2 { get; set; }

        public int? Rating3 { get; set; }

        public int? Rating4 { get; set; }

        public int? Rating5 { get; set; }

        public string Comment { get; set; }

        public DateTime CreatedDate { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsNameHidden { get; set; }

        // Not DB Entities

        public string CustomerName { get; set; }
    }

    public class ProductReviewsDisplayModel
    {
        public int ProductID { get; set; }

        /// <summary>
        /// ReviewsTotal is a double while the two counts are ints. The class stores them as given
        /// and derives nothing.
        /// </summary>
        public double ReviewsTotal { get; set; }

        public int ReviewsCount { get; set; }

        public int CommentCount { get; set; }
    }

    public class ProductReviewPageModel
    {
        public List<ProductReviewsModel> ProductReviews { get; set; }

        public int PageSize { get; set; }

        public int CurrentPage { get; set; }

        public int ItemsCount { get; set; }
    }
}
