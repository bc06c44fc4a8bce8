/*
 * Order states from cart through payment and processing to delivery and completion. All comes
 * first, so its value is zero.
 */
namespace LanneVan
{
    public enum OrderStatus
    {
        All,
        ActiveCart,
        SavedCart,
        DeletedCart,
        PaymentWaiting,
        Processing,
        RequestedCredit,
        PaymentFailure,
        Cancelled,
        Fraud,
        ProductsPreparing,
        Shipped,
        Returned,
        Delivered,
        Complete
    }
}
