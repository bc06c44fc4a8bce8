/*
 * Request payloads for product work: customer product lookups and filters, admin edits of price,
 * tags, packing, publish, featured and approve flags, deletion, images, barcode and new-product
 * checks, group assignment, currencies, view history, ratings and paged reviews. Each class is a
 * plain settable property bag with no logic or validation, so an omitted int arrives as 0, a bool
 * as false and a list or nested model as null.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Request
{
    /// <summary>
    /// One filter entry; FieldName, FieldText and Value are all free strings, and nothing here
    /// restricts which names or values are accepted.
    /// </summary>
    public class CustomerProductsFilter
    {
        public string FieldText { get; set; }
        public string FieldName { get; set; }
        public string Value { get; set; }
    }
    public class CustomerProductDetailRequestArgs
    {
        public int CustomerID { get; set; }
        public int ProductID { get; set; }
    }
    /// <summary>
    /// Carries a list of price edits so several products can be repriced in one call; the list is
    /// null unless the sender supplies it.
    /// </summary>
    public class AdminProductsPriceEditArgs
    {
        public List<ProductPriceEditModel> ProductPrices { get; set; }
    }
    public class AdminProductsTagsEditArgs
    {
        public int ProductID { get; set; }
        public List<ProductTagsModel> ProductTags { get; set; }
    }
    public class AdminEditProductPackingInfoRequestArgs
    {
        public ProductDimensionsModel PackingInfo { get; set; }
    }
    public class AdminProductPublishRequestArgs
    {
        public int ProductID { get; set; }
        public bool IsPublished { get; set; }
    }
    public class AdminProductFeaturedRequestArgs
    {
        public int ProductID { get; set; }
        public bool IsFeatured { get; set; }
    }
    public class AdminProductApproveRequestArgs
    {
        public int ProductID { get; set; }
        public bool IsApproved { get; set; }
    }
    public class AdminProductDeleteRequestArgs
    {
        public int ProductID { get; set; }
    }
    /// <summary>
    /// Price and DiscountedPrice are independent decimals; nothing here requires the discounted
    /// value to be lower, and both are 0 if omitted.
    /// </summary>
    public class ProductPriceEditModel
    {
        public int ProductID { get; set; }
        public decimal Price { get; set; }
        public decimal DiscountedPrice { get; set; }
    }
    /// <summary>
    /// The three flags are separate booleans and the type does not stop more than one being true at
    /// once; ImageBytes stays null when no upload data is sent.
    /// </summary>
    public class EditOrDeleteProductImageArgs
    {
        public int ProductID { get; set; }
        public int ImageID { get; set; }
        public bool IsDelete { get; set; }
        public bool IsSetDefault { get; set; }
        public bool IsUpload { get; set; }
        public byte[] ImageBytes { get; set; }
    }
    public class CheckBarcodeExistsRequestArgs
    {
        public string Barcode { get; set; }
    }

    public class NewProductCheckRequestArgs
    {
        public List<NewProductBaseModel> ProductList { get; set; }
    }
    public class AdminSetProductGroupsArgs
    {
        public List<AccountGroupModel> Groups { get; set; }
        public int ProductID { get; set; }
    }
    public class AddOrEditCurrencyRequestArgs
    {
        public CurrencyModel Currency { get; set; }
        public bool IsEdit { get; set; }
    }
    public class EditProductViewHistoryRequestArgs
    {
        public int AccountID { get; set; }
        public int ProductID { get; set; }
    }
    public class ProductRatingRequestArgs
    {
        public List<ProductReviewsModel> ProductRating { get; set; }
    }
    public class ProductReviewRequestArgs
    {
        public int ProductID { get; set; }
        public int PageSize { get; set; }
        public int CurrentPage { get; set; }
        public SortRequest SortData { get; set; }
    }
}
