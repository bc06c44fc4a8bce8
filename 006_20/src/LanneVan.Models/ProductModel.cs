/*
 * Product data for lists and carts. ProductModel implements INotifyPropertyChanged but raises it
 * only for IsInFavorites and RCartCount, whose setters skip the event when the value does not
 * change. Every other property is plain, so a bound view sees changes to those two only.
 * ProductReferenceModel keeps the text fields without prices or flags, and NewProductBaseModel
 * describes a product by name and lookup IDs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Tellenex.Xam.Core.Attributes;

namespace LanneVan.Models
{
    public class ProductModel : INotifyPropertyChanged
    {
        private bool _IsInFavorites;
        private int _RCartCount;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected so that derived types can raise the event too; with no subscribers, the
        /// null-conditional call does nothing.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Names handed to NotifyPropertyChanged. Each must match its property name exactly, since
        /// listeners receive this string.
        /// </summary>
        protected static class Properties
        {
            public const string IsInFavorites = "IsInFavorites";
            public const string RCartCount = "RCartCount";
            public const string CartID = "CartID";
            public const string OrderDetailID = "OrderDetailID";
            public const string OrderID = "OrderID";
            public const string CartCount = "CartCount";
            public const string IsRating = "IsRating";
            public const string IsInStock = "IsInStock";
        }

        [Sortable("Create Date", true)]
        public int ID { get; set; }
        [Sortable("Name", false)]
        public string Name { get; set; }
        public string OrderName { get; set; }
        public string ShippingName { get; set; }
        public string ArticleCode { get; set; }
        public string OemCode { get; set; }
        public string Note { get; set; }
        public int? BrandID { get; set; }
        public string Brand { get; set; }
        public int? ModelID { get; set; }
        public string Model { get; set; }
        public int? SubModelID { get; set; }
        public string SubModel { get; set; }
        public int? PartTypeID { get; set; }
        public string PartType { get; set; }
        public int? QualityID { get; set; }
        public string Quality { get; set; }
        public int? ColorID { get; set; }
        public string Color { get; set; }
        /// <summary>
        /// Price and DiscountPrice are nullable, while ANewPrice below is a non-nullable decimal
        /// that defaults to 0.
        /// </summary>
        public decimal? Price { get; set; }
        public decimal? DiscountPrice { get; set; }
        public bool IsDiscount { get; set; }
        public bool IsInCart { get; set; }
        public decimal ANewPrice { get; set; }
        public int MinOrder { get; set; }
        /// <summary>
        /// These three flags are nullable, so unset stays distinct from false; IsDeleted and
        /// IsDimensionMissing are not nullable.
        /// </summary>
        public bool? IsPublished { get; set; }
        public bool? IsApproved { get; set; }
        public bool? IsFeatured { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsDimensionMissing { get; set; }
        public ProductImages Picture { get; set; }
        public List<ProductImages> Images { get; set; }
        public List<ProductTagsModel> ProductTags { get; set; }
        public ProductReviewsDisplayModel ProductReviews { get; set; }

        public bool IsInFavorites
        {
            get { return _IsInFavorites; }
            // Returns early on an equal value, so a repeated assignment raises no event.
            set { if (_IsInFavorites == value) { return; } _IsInFavorites = value; NotifyPropertyChanged(Properties.IsInFavorites); }
        }

        public int RCartCount
        {
            get { return _RCartCount; }
            set { if (_RCartCount == value) { return; } _RCartCount = value; NotifyPropertyChanged(Properties.RCartCount); }
        }
    }

    /// <summary>
    /// Holds the descriptive and code fields of a product, with no price, flag or image data.
    /// </summary>
    public class ProductReferenceModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string OrderName { get; set; }
        public string ShippingName { get; set; }
        public string ArticleCode { get; set; }
        public string OemCode { get; set; }
        public string Note { get; set; }
    }

    /// <summary>
    /// All lookup IDs are non-nullable ints, so an unset one reads as 0.
    /// </summary>
    public class NewProductBaseModel
    {
        public string ProductName { get; set; }
        public int BrandID { get; set; }
        public int ModelID { get; set; }
        public int SubModelID { get; set; }
        public int PartTypeID { get; set; }
        public int QualityID { get; set; }
        public int ColorID { get; set; }
        public bool IsExistsInDb { get; set; }
        public bool IsExistsInSup { get; set; }
    }
}
