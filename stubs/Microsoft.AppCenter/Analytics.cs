// Stand-in for Microsoft.AppCenter.Analytics: tracked events kept in a local list (headless, no network).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Starts true on every run, while App Center keeps the enabled state across launches.
        /// </summary>
        static bool enabled = true;

        // Each event tracked while Analytics is started and enabled, in order.
        public static List<(string Name, IDictionary<string, string> Properties)> Events { get; } = new List<(string, IDictionary<string, string>)>();

        public static Task SetEnabledAsync(bool enabled)
        {
            Analytics.enabled = enabled;
            return Task.CompletedTask;
        }

        public static Task<bool> IsEnabledAsync() => Task.FromResult(enabled);

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (string.IsNullOrEmpty(name) || !enabled || !AppCenter.IsStarted(typeof(Analytics)))
                return;
            lock (Events)
                Events.Add((name, properties == null ? null : new Dictionary<string, string>(properties)));
        }

        public static Task TrackEventAsync(string name, IDictionary<string, string> properties = null)
        {
            TrackEvent(name, properties);
            return Task.CompletedTask;
        }
    }
}
