// Stand-in for the phone: the platform services the app gets from DependencyService, and the start of the app as the platform does it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using LanneVan.Interfaces;
using Tellenex.Xam.Controls.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace LanneVan.Host
{
    public static class Phone
    {
        static readonly List<string> requests = new List<string>();

        public static IReadOnlyList<string> Requests { get { lock (requests) return requests.ToList(); } }

        internal static void Record(string request) { lock (requests) requests.Add(request); }

        public static Activity Activity { get; private set; }

        // What Android does when it shows a page: the exported renderers take the page's elements.
        internal static void AttachRenderers(Element root)
        {
            if (Activity == null || root == null)
                return;
            foreach (var element in new[] { root }.Concat(root.Descendants()))
                RendererRegistry.Attach(element, Activity);
        }

        public static Driver Start(string api)
        {
            // a phone has a locale: the environment's (LC_ALL, LANG ...) where one is set, else en-US
            if (CultureInfo.CurrentCulture.Equals(CultureInfo.InvariantCulture))
                CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            Statics.ApiUri = api;
            if (!Statics.Servers.Any(s => s.Url == api))
                Statics.Servers.Insert(0, new Statics.ServerModel("Local", api));
            Activity = new Activity();
            Tellenex.Xam.Controls.Droid.Config.Init(Activity, new Bundle());
            DependencyService.RegisterSingleton<IConfigService>(new Tellenex.Xam.Controls.Droid.Config());
            DependencyService.RegisterSingleton<IAppStore>(new AppStore());
            DependencyService.RegisterSingleton<IAppTheme>(new AppTheme());
            DependencyService.RegisterSingleton<IAppVersion>(new AppVersion());
            DependencyService.RegisterSingleton<IMessage>(new Message());
            DependencyService.RegisterSingleton<IQuit>(new Quit());
            DependencyService.RegisterSingleton<iDeviceModel>(new DeviceModel());
            DependencyService.RegisterSingleton<IToolbarItemBadgeService>(new ToolbarItemBadgeService());
            return new Driver(() => new App());
        }

        class AppStore : IAppStore
        {
            /// <summary>
            /// Only records the request; no store page opens as it would on a phone.
            /// </summary>
            public void OpenStore() => Record("store opened: " + AppInfo.PackageName);
        }

        class AppTheme : IAppTheme
        {
            /// <summary>
            /// Always Light here, while on a phone this follows the system setting.
            /// </summary>
            public Theme GetOperatingSystemTheme() => Theme.Light;
            public Task<Theme> GetOperatingSystemThemeAsync() => Task.FromResult(Theme.Light);
            public bool SetStatusBarTheme(System.Drawing.Color color, bool darkStatusBarTint)
            {
                Record("status bar: " + color.Name + (darkStatusBarTint ? " dark" : " light"));
                return true;
            }
        }

        class AppVersion : IAppVersion
        {
            public string GetVersion() => AppInfo.VersionString;
            public int GetBuild() => int.TryParse(AppInfo.BuildString, out var build) ? build : 0;
        }

        class Message : IMessage
        {
            /// <summary>
            /// Both lengths record the same text, so a test cannot tell a long alert from a short
            /// one as a phone's toast duration would.
            /// </summary>
            public void LongAlert(string message) => Record("message: " + message);
            public void ShortAlert(string message) => Record("message: " + message);
        }

        class Quit : IQuit
        {
            /// <summary>
            /// Only records the request; the app keeps running, unlike on a phone.
            /// </summary>
            public void CloseApplication() => Record("application closed");
        }

        class DeviceModel : iDeviceModel
        {
            public string GetDevicModel() => DeviceInfo.Model;
        }

        class ToolbarItemBadgeService : IToolbarItemBadgeService
        {
            /// <summary>
            /// Records only the item text and value; the colors are ignored and no badge is drawn.
            /// </summary>
            public void SetBadge(Page page, ToolbarItem item, string value, Color backgroundColor, Color textColor) => Record("badge " + item.Text + ": " + value);
        }
    }
}
