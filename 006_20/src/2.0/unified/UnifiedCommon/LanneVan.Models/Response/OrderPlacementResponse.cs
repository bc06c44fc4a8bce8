
namespace LanneVan.Models.Response
{
    /// <summary>
    /// Sepet Response Arguments
    /// </summary>
    public class GetCartResponseArgs : BaseApiResponse
    {
        public OrderModel Cart { get; set; }
    }

    /// <summary>
    /// Sipariş Oluşturma Response Arguments
    /// </summary>
    public class PlaceOrderResponse : BaseApiResponse
    {
        public OrderModel Order { get; set; }
    }

    /// <summary>
    /// Sipariş Detayı Response Arguments
    /// </summary>
    public class GetOrderDetailsResponseArgs : BaseApiResponse
    {
        /// <summary>
        /// Sipariş Bilgisi
        /// </summary>
        public OrderModel Order { get; set; }
    }

    /// <summary>
    /// Sipariş Listesi Response Arguments
    /// </summary>
    public class GetOrdersResponseArgs : BaseApiResponse
    {
        /// <summary>
        /// Sipariş Listesi
        /// </summary>
        public OrdersPageModel Orders { get; set; }
    }
}
