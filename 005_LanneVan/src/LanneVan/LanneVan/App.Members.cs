/*
 * App-wide static state. The logged-in user lives in Statics. The REST client, both carts,
 * favourites and the guest ID are created on first read and reused afterwards. Version and culture
 * values are recomputed on every read, from a platform service, Xamarin.Essentials or an app
 * setting.
 */
using System;
using LanneVan.Data;
using LanneVan.Interfaces;
using LanneVan.Models;
using LanneVan.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LanneVan
{
    public partial class App
    {
        static string guestID;
        static RestService restBridge;
        static CartModelView cart;
        static CartModelView storeCart;
        static FavoritesModelView favorites;

        public static UserModel LoggedUser
        {
            get { return Statics.LoggedUser; }
            set { Statics.LoggedUser = value; }
        }

        public static RestService RestBridge
        {
            get { return restBridge ?? (restBridge = new RestService()); }
        }

        public static Page Main { get; set; }

        public static int AccountID { get; set; }

        public static bool IsGuestUser { get; set; }

        public static bool IsDeveloper { get; set; }

        public static bool IsGridView { get; set; }

        public static string FIREBASETOKEN { get; set; } = string.Empty;

        public static string GuestID
        {
            get
            {
                // A saved device ID is read first. Only when none exists is a new one created and
                // saved, so later reads and launches can get the same ID back.
                if (string.IsNullOrEmpty(guestID))
                {
                    guestID = Utils.ReadDeviceID();
                    if (string.IsNullOrEmpty(guestID))
                    {
                        guestID = Utils.NewDeviceID();
                        // Blocks until the save completes, so the ID is stored before the getter
                        // returns it.
                        Utils.SaveDeviceID(guestID).Wait();
                    }
                }
                return guestID;
            }
            set { guestID = value; }
        }

        public static string APPVERSION_STRING
        {
            // A registered IAppVersion service takes priority; without one, the Xamarin.Essentials
            // version string is used.
            get { return DependencyService.Get<IAppVersion>()?.GetVersion() ?? AppInfo.VersionString; }
        }

        public static int APPVERSION_INT
        {
            get
            {
                var version = DependencyService.Get<IAppVersion>();
                if (version != null)
                    return version.GetBuild();
                // A non-numeric build string leaves build at 0, so the result is 0 rather than an
                // exception.
                int.TryParse(AppInfo.BuildString, out int build);
                return build;
            }
        }

        public static string DefaultCulture
        {
            get
            {
                string culture = Statics.GetAppSettingString("App.Default.Culture");
                // A missing or empty setting gives en-US.
                return string.IsNullOrEmpty(culture) ? "en-US" : culture;
            }
        }

        public static CartModelView Cart
        {
            get { return cart ?? (cart = new CartModelView(false)); }
        }

        public static CartModelView StoreCart
        {
            // The only difference from Cart is the extra true argument passed to the constructor.
            get { return storeCart ?? (storeCart = new CartModelView(false, true)); }
        }

        public static FavoritesModelView Favorites
        {
            get { return favorites ?? (favorites = new FavoritesModelView()); }
        }
    }
}
