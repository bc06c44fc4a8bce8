/*
 * Holds the data shapes around a product: images, dimensions, price rows, quantity scales,
 * categories, tags, view history and a paged product list. All are plain property bags with no
 * behaviour, tied to a product through ProductID and to each other only through integer keys.
 * CategoriesModel alone carries Sortable labels.
 */
using Tellenex.Xam.Core.Attributes;
using System;
using System.Collections.Generic;

namespace LanneVan.Models
{
    public class ProductImages
    {
        public int ID { get; set; }

        public int ProductID { get; set; }

        public string ThumbPath { get; set; }

        public string BigPath { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsDefault { get; set; }
    }

    public class ProductDimensionsModel
    {
        public int ID { get; set; }

        public int ProductID { get; set; }

        /// <summary>
        /// Dimensions, weight and preparation time are kept as strings, so no unit or numeric
        /// format is enforced here.
        /// </summary>
        public string DimX { get; set; }

        public string DimY { get; set; }

        public string DimZ { get; set; }

        public string Note { get; set; }

        public string Weight { get; set; }

        public string PrepTime { get; set; }
    }

    public class ProductPrices
    {
        public int ID { get; set; }

        public int ProductID { get; set; }

        /// <summary>
        /// CustomerID, CurrencyID and ScalaID are nullable, so a price row can leave any of them
        /// unset. Price is always present, while DiscountPrice may be missing.
        /// </summary>
        public int? CustomerID { get; set; }

        public int? CurrencyID { get; set; }

        public int? ScalaID { get; set; }

        public decimal Price { get; set; }

        public decimal? DiscountPrice { get; set; }

        public string Description { get; set; }
    }

    public class ProductScalas
    {
        public int ID { get; set; }

        public int ProductID { get; set; }

        public int ScalaMin { get; set; }

        public int ScalaMax { get; set; }

        /// <summary>
        /// Discount is a byte, so it holds 0 to 255.
        /// </summary>
        public byte Discount { get; set; }
    }

    public class ProductsExistanceCheck
    {
        public int ColorID { get; set; }

        public string ColorName { get; set; }

        public int ProductID { get; set; }
    }

    public class PublishStatusModel
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public string StatusIcon { get; set; }
    }

    public class CategoriesModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }

        /// <summary>
        /// ParentID is a non-nullable int, so it always carries a number, 0 by default. ParentName
        /// holds the parent's name as text.
        /// </summary>
        public int ParentID { get; set; }
        [Sortable("Name", false)]
        public string Name { get; set; }

        public int MenuOrder { get; set; }

        public string CategoryIcon { get; set; }

        public string CategoryImage { get; set; }

        public bool IsDeleted { get; set; }

        public bool IsHidden { get; set; }
        [Sortable("Parent Name", false)]
        public string ParentName { get; set; }
    }

    public class ProductCategoriesModel
    {
        public int ID { get; set; }

        public int CategoryID { get; set; }

        public int ProductID { get; set; }
    }

    public class ProductTagsModel
    {
        public int ID { get; set; }

        public int ProductID { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// ItemsCount, CurrentPage and PageSize are set alongside the list rather than computed from
    /// Products, so they can differ from Products.Count.
    /// </summary>
    public class PagedProductListModel
    {
        public int ItemsCount { get; set; }

        public int CurrentPage { get; set; }

        public int PageSize { get; set; }

        public List<ProductModel> Products { get; set; }
    }

    public class AccountProductViewHistoryModel
    {
        public int ID { get; set; }

        public int AccountID { get; set; }

        public int ProductID { get; set; }

        public DateTime ViewingDate { get; set; }
    }
}
