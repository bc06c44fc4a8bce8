/*
 * Typed wrappers over Xamarin.Essentials Preferences for persistent app settings. Each property
 * reads and writes under a key equal to its own name through nameof, so renaming a property
 * changes its stored key, and earlier saved values are no longer found. When a key is absent, the
 * getter returns the default given in its Get call: tracking is enabled, the theme is
 * "LightTheme", the user ID is 0, flags are false and strings are empty. Every access goes
 * straight to platform storage, with no in-memory caching.
 */
using Xamarin.Essentials;

namespace LanneVan
{
    public static class Settings
    {
        public static bool AppTrackingEnabled
        {
            // Tracking is on by default until it is explicitly stored as false.
            get { return Preferences.Get(nameof(AppTrackingEnabled), true); }
            set { Preferences.Set(nameof(AppTrackingEnabled), value); }
        }

        public static string BannerImage
        {
            get { return Preferences.Get(nameof(BannerImage), string.Empty); }
            set { Preferences.Set(nameof(BannerImage), value); }
        }

        public static bool CustomerProductsPageInstantFilters
        {
            get { return Preferences.Get(nameof(CustomerProductsPageInstantFilters), false); }
            set { Preferences.Set(nameof(CustomerProductsPageInstantFilters), value); }
        }

        public static string DevSrv
        {
            get { return Preferences.Get(nameof(DevSrv), string.Empty); }
            set { Preferences.Set(nameof(DevSrv), value); }
        }

        public static bool IsUserLogged
        {
            get { return Preferences.Get(nameof(IsUserLogged), false); }
            set { Preferences.Set(nameof(IsUserLogged), value); }
        }

        public static int LoggedUserID
        {
            // 0 is returned when no user ID has been saved.
            get { return Preferences.Get(nameof(LoggedUserID), 0); }
            set { Preferences.Set(nameof(LoggedUserID), value); }
        }

        public static string UserName
        {
            get { return Preferences.Get(nameof(UserName), string.Empty); }
            set { Preferences.Set(nameof(UserName), value); }
        }

        public static string Password
        {
            get { return Preferences.Get(nameof(Password), string.Empty); }
            set { Preferences.Set(nameof(Password), value); }
        }

        public static string UserCulture
        {
            get { return Preferences.Get(nameof(UserCulture), string.Empty); }
            set { Preferences.Set(nameof(UserCulture), value); }
        }

        public static string ActiveTheme
        {
            // "LightTheme" is used until a theme is stored.
            get { return Preferences.Get(nameof(ActiveTheme), "LightTheme"); }
            set { Preferences.Set(nameof(ActiveTheme), value); }
        }

        public static string DeviceID
        {
            // Utils reads, writes and resets this value through its device ID helpers.
            get { return Preferences.Get(nameof(DeviceID), string.Empty); }
            set { Preferences.Set(nameof(DeviceID), value); }
        }
    }
}
