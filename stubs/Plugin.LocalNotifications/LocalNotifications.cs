// Stand-in for Plugin.LocalNotifications: CrossLocalNotifications records each notification shown in CrossLocalNotifications.Shown (headless).
using System;
using System.Collections.Generic;
using Plugin.LocalNotifications.Abstractions;

namespace Plugin.LocalNotifications.Abstractions
{
    public interface ILocalNotifications
    {
        void Show(NotificationOptions options);
    }

    public class NotificationOptions
    {
        public string Title { get; set; }
        public string Description { get; set; }
    }
}

namespace Plugin.LocalNotifications
{
    public static class CrossLocalNotifications
    {
        static readonly ILocalNotifications current = new RecordingNotifications();

        public static ILocalNotifications Current => current;

        // Each notification the app showed, in order.
        public static List<NotificationOptions> Shown { get; } = new List<NotificationOptions>();

        sealed class RecordingNotifications : ILocalNotifications
        {
            /// <summary>
            /// Nothing is displayed in this stub. Show only appends the options to Shown, where the
            /// library posts a real notification.
            /// </summary>
            public void Show(NotificationOptions options)
            {
                if (options == null)
                    throw new ArgumentNullException(nameof(options));
                lock (Shown)
                    Shown.Add(options);
            }
        }
    }
}
