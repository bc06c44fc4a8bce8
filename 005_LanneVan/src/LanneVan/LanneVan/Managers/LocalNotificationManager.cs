using Plugin.LocalNotifications;
using Plugin.LocalNotifications.Abstractions;

namespace LanneVan.Managers
{
    /// <summary>
    /// Overwrite Manager for LocalNotifications
    /// </summary>
    public class LocalNotificationManager
    {
        /// <summary>
        /// Show Notification
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        public static void ShowNotification(string title, string message)
        {
            // Notification with Icon, Title and Description. Possible to give Params like: NotificationId, Sound, etc.
            var options = new NotificationOptions()
            {
                Title = title,
                Description = message,
            };

            // Shows through the plugin's current platform implementation. Only title and
            // description are set, so every other option keeps the plugin's default.
            CrossLocalNotifications.Current.Show(options);
        }
    }
}
