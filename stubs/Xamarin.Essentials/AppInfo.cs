// Stand-in for Xamarin.Essentials: AppInfo, VersionTracking and DeviceInfo, from statics the host sets (headless).
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string Name { get; set; } = "LanneVan";
        public static string PackageName { get; set; } = "com.lannevan";
        public static string VersionString { get; set; } = "1.0";
        public static string BuildString { get; set; } = "1";

        /// <summary>
        /// In this stub this only appends "AppInfo.ShowSettingsUI" to Platform.Requests, whereas
        /// Xamarin.Essentials opens the app's page in the system settings.
        /// </summary>
        public static void ShowSettingsUI() => Platform.Record("AppInfo.ShowSettingsUI");
    }

    public static class VersionTracking
    {
        const string SharedName = "xamarin.essentials.versiontracking";
        const string VersionsKey = "VersionTracking.Versions";
        static readonly object gate = new object();
        static bool? isFirstLaunchEver;

        public static bool IsFirstLaunchEver
        {
            get
            {
                Track();
                return isFirstLaunchEver.Value;
            }
        }

        public static string CurrentVersion
        {
            get
            {
                Track();
                return AppInfo.VersionString;
            }
        }

        public static string CurrentBuild
        {
            get
            {
                Track();
                return AppInfo.BuildString;
            }
        }

        public static void Track()
        {
            lock (gate)
            {
                if (isFirstLaunchEver != null)
                    return;
                var stored = Store.Get(SharedName, VersionsKey);
                isFirstLaunchEver = stored == null;
                // Only versions are kept here, joined with '|' in the shared Store, so a new build
                // of an already listed version leaves nothing to record; Xamarin.Essentials also
                // tracks builds.
                var versions = stored?.Split('|').ToList() ?? new List<string>();
                if (!versions.Contains(AppInfo.VersionString))
                {
                    versions.Add(AppInfo.VersionString);
                    Store.Set(SharedName, VersionsKey, string.Join("|", versions));
                }
            }
        }
    }

    public enum DeviceType
    {
        Unknown,
        Physical,
        Virtual
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string devicePlatform;

        DevicePlatform(string devicePlatform)
        {
            this.devicePlatform = devicePlatform;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform(nameof(Android));
        public static DevicePlatform iOS { get; } = new DevicePlatform(nameof(iOS));

        public static DevicePlatform Create(string devicePlatform) => new DevicePlatform(devicePlatform);

        public bool Equals(DevicePlatform other) => string.Equals(devicePlatform, other.devicePlatform, StringComparison.Ordinal);
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => devicePlatform?.GetHashCode() ?? 0;
        public override string ToString() => devicePlatform ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
        public static implicit operator DevicePlatform(string devicePlatform) => new DevicePlatform(devicePlatform);
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// The platform is whatever Device.RuntimePlatform holds (Android unless the host changes
        /// it), not the operating system actually running as in Xamarin.Essentials.
        /// </summary>
        public static DevicePlatform Platform => DevicePlatform.Create(Device.RuntimePlatform);
        public static string Model { get; set; } = "Headless";
        public static string Manufacturer { get; set; } = "Unknown";
        public static string Name { get; set; } = Environment.MachineName;
        public static string VersionString { get; set; } = "10.0";
        public static DeviceType DeviceType { get; set; } = DeviceType.Virtual;

        public static Version Version
        {
            get
            {
                if (int.TryParse(VersionString, out var major))
                    return new Version(major, 0);
                return System.Version.TryParse(VersionString, out var version) ? version : new Version(0, 0);
            }
        }
    }
}
