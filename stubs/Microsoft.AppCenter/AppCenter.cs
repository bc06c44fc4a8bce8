// Stand-in for Microsoft.AppCenter: AppCenter.Start records the secret and starts the services locally (headless, no network).
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly List<Type> services = new List<Type>();

        public static string AppSecret { get; private set; }

        public static IReadOnlyList<Type> StartedServices => services;

        // Folder of the crash carried to the next session; when null, the LANNEVAN_APPCENTER environment variable, else <LocalApplicationData>/LanneVan/AppCenter.
        public static string StorageDirectory { get; set; }

        public static void Start(string appSecret, params Type[] services)
        {
            if (string.IsNullOrEmpty(appSecret))
                throw new ArgumentNullException(nameof(appSecret));
            AppSecret = appSecret;
            foreach (var service in services)
            {
                if (AppCenter.services.Contains(service))
                    continue;
                AppCenter.services.Add(service);
                // Only Crashes is started in this stub. Any other service type is just recorded,
                // whereas the real SDK starts every service passed to Start.
                if (service == typeof(Crashes.Crashes))
                    Crashes.Crashes.OnStart();
            }
        }

        internal static bool IsStarted(Type service) => services.Contains(service);

        internal static string StoragePath(string file)
        {
            var directory = StorageDirectory;
            if (string.IsNullOrEmpty(directory))
                directory = Environment.GetEnvironmentVariable("LANNEVAN_APPCENTER");
            if (string.IsNullOrEmpty(directory))
                directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "LanneVan", "AppCenter");
            return Path.Combine(directory, file);
        }
    }
}
