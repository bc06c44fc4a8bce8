/*
 * Adds cart and order bookkeeping to a product: CartProductModel extends ProductModel with cart,
 * order and order-detail keys, a quantity and two flags. Each setter raises a change notification
 * only when the value really changes. The line total is priced from the inherited price fields on
 * every read.
 */
using System.ComponentModel;

namespace LanneVan.Models
{
    public class CartProductModel : ProductModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The backing fields start at 0 or false. Because setters compare against them first,
        /// assigning an equal value raises no notification.
        /// </summary>
        private int _CartID;
        private int _OrderDetailID;
        private int _OrderID;
        private int _CartCount;
        private bool _IsRating = false;
        private bool _IsInStock = false;
        public int CartID
        {
            get { return _CartID; }
            set { if (_CartID == value) { return; } _CartID = value; NotifyPropertyChanged(Properties.CartID); }
        }

        public int OrderDetailID
        {
            get { return _OrderDetailID; }
            set { if (_OrderDetailID == value) { return; } _OrderDetailID = value; NotifyPropertyChanged(Properties.OrderDetailID); }
        }

        public int OrderID
        {
            get { return _OrderID; }
            set { if (_OrderID == value) { return; } _OrderID = value; NotifyPropertyChanged(Properties.OrderID); }
        }

        public int CartCount
        {
            get { return _CartCount; }
            set { if (_CartCount == value) { return; } _CartCount = value; NotifyPropertyChanged(Properties.CartCount); }
        }

        public bool IsRating
        {
            get { return _IsRating; }
            set { if (_IsRating == value) { return; } _IsRating = value; NotifyPropertyChanged(Properties.IsRating); }

        }

        public bool IsInStock
        {
            get { return _IsInStock; }
            set { if (_IsInStock == value) { return; } _IsInStock = value; NotifyPropertyChanged(Properties.IsInStock); }

        }

        /// <summary>
        /// Uses DiscountPrice only when IsDiscount is set and a discount exists, otherwise Price,
        /// with a missing price read as 0, then multiplies by CartCount. For example, Price 10,
        /// DiscountPrice 8, IsDiscount true and CartCount 3 give 24, while IsDiscount false gives
        /// 30.
        /// </summary>
        public decimal TotalAmt
        {
            get { return ((IsDiscount && DiscountPrice.HasValue ? DiscountPrice : Price) ?? 0) * CartCount; }
        }
    }
}
