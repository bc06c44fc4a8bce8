/*
 * Event names for pages: notification, page-open and theme updates.
 */
namespace LanneVan.Pages
{
    public enum PageEvents
    {
        notification_update,
        open_page,
        theme_update
    }
}
