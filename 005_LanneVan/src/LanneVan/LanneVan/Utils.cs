/*
 * Shared static helpers. Several load server data (app settings, language strings, cached
 * variables) through App.RestBridge into Statics and report success as a bool. Others cover the
 * status bar theme, choosing the active server, a file-based image cache, the device ID, guest
 * login redirection, camera permission, building sort options from attributes, and crash
 * reporting. Language loading also pushes translated strings into application resources, so XAML
 * bindings by key pick them up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Account;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Tellenex.Xam.Core.Attributes;
using Tellenex.Xam.Dialogs;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LanneVan
{
    public static class Utils
    {
        /// <summary>
        /// One HttpClient instance is reused by every image download.
        /// </summary>
        static readonly HttpClient imageClient = new HttpClient();

        public static string Base64Encode(string plainText)
        {
            // A null input is treated as empty and yields an empty string.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText ?? string.Empty));
        }

        public static void SetTheme(Theme theme, bool notify)
        {
            // The dark theme gets its own status bar colour and false as the second argument.
            // Every other theme gets the other colour and true.
            DependencyService.Get<Interfaces.IAppTheme>()?.SetStatusBarTheme(System.Drawing.ColorTranslator.FromHtml(theme == Theme.Dark ? "#263238" : "#455A64"), theme != Theme.Dark);
            if (notify)
                MessagingCenter.Send<Page>(Application.Current.MainPage, "theme_update");
        }

        /// <summary>
        /// Returns false and leaves Statics.AppSettings unchanged when the call fails or returns no
        /// object.
        /// </summary>
        public static async Task<bool> GetAppSettingsV3(string Culture)
        {
            var args = new AppSettingsRequest() { CulturInfo = Culture, Platform = Device.RuntimePlatform };
            var res = await App.RestBridge.GetAppSettingsV2(args);
            if (!res.Success || res.ExpectedObject == null)
                return false;
            // ExpectedObject must be a JToken here; the cast throws for any other type.
            Statics.AppSettings = ((JToken)res.ExpectedObject).ToObject<List<AppSettingsV2Model>>();
            return true;
        }

        public static async Task<bool> GetLanguageData()
        {
            // Culture lookup order: the logged user's language, then the stored UserCulture, then
            // App.DefaultCulture.
            string culture = App.LoggedUser?.Language?.Culture;
            if (string.IsNullOrEmpty(culture))
                culture = string.IsNullOrEmpty(Settings.UserCulture) ? App.DefaultCulture : Settings.UserCulture;
            var res = await App.RestBridge.GetLanguageData(new AppSettingsRequest() { CulturInfo = culture, Platform = Device.RuntimePlatform });
            if (!res.Success || res.ExpectedObject == null)
                return false;
            Statics.LanguageCash = ((JToken)res.ExpectedObject).ToObject<LanguageDataModel>();
            // Each translated value replaces a resource with the same key only when that key is
            // missing or holds a string. Styles, colours and other non-string resources are left
            // alone.
            foreach (var text in Statics.LanguageCash.Values ?? new Dictionary<string, string>())
                if (!Application.Current.Resources.TryGetValue(text.Key, out object old) || old is string)
                    Application.Current.Resources[text.Key] = text.Value;
            return true;
        }

        public static async Task CacheVariables(bool Force)
        {
            // Without Force, an already loaded cache is reused. A failed request leaves the
            // previous value in place.
            if (!Force && Statics.VariablesList != null)
                return;
            var res = await App.RestBridge.GetVariableCache(new GetCacheRequestArgs());
            if (res.Success && res.ExpectedObject != null)
                Statics.VariablesList = ((JToken)res.ExpectedObject).ToObject<VariablesModel>();
        }

        public static Statics.ServerModel GetWorkingServer()
        {
            // Uses the server whose Url matches the current ApiUri, then the server marked
            // default. Failing both, it builds a model with ApiUri passed as both arguments.
            return Statics.Servers.FirstOrDefault(x => x.Url == Statics.ApiUri)
                ?? Statics.Servers.FirstOrDefault(x => x.IsDefault)
                ?? new Statics.ServerModel(Statics.ApiUri, Statics.ApiUri);
        }

        static string CachedImagePath(string Name, bool IsTemporary)
        {
            // Temporary images go under the system temp path and others under local app data. The
            // folder is created on every call if missing.
            string folder = IsTemporary ? Path.GetTempPath() : Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            folder = Path.Combine(folder, "LanneVan", "ImageCache");
            Directory.CreateDirectory(folder);
            // Only the file name part is kept, so "a/b/c.png" maps to "c.png". Different names
            // that share a final file name share one cache file.
            return Path.Combine(folder, Path.GetFileName(Name));
        }

        public static Task<ImageSource> GetCachedImage(string Name, bool IsTemporary)
        {
            if (string.IsNullOrEmpty(Name))
                return Task.FromResult<ImageSource>(null);
            string path = CachedImagePath(Name, IsTemporary);
            // The check is synchronous and wrapped in a completed task. The result is null when
            // nothing is cached.
            return Task.FromResult(File.Exists(path) ? ImageSource.FromFile(path) : null);
        }

        public static async Task<ImageSource> SaveAndGetCachedImage(string Name, Uri Source, bool IsTemporary)
        {
            if (string.IsNullOrEmpty(Name))
                return null;
            try
            {
                // Any download or write failure yields null instead of an exception. A successful
                // download overwrites an earlier file of the same name.
                byte[] data = await imageClient.GetByteArrayAsync(Source);
                string path = CachedImagePath(Name, IsTemporary);
                File.WriteAllBytes(path, data);
                return ImageSource.FromFile(path);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string ReadDeviceID()
        {
            return Settings.DeviceID;
        }

        public static Task SaveDeviceID(string DeviceID)
        {
            Settings.DeviceID = DeviceID;
            return Task.CompletedTask;
        }

        public static Task ResetDeviceID()
        {
            Settings.DeviceID = null;
            return Task.CompletedTask;
        }

        public static string NewDeviceID()
        {
            string id = Guid.NewGuid().ToString();
            string number = new Random().Next(1, 30).ToString().PadLeft(2, '0');
            // Replaces the GUID's characters at positions 1 and 2 with a two-digit number from 01
            // to 29, because Next excludes 30. For example, "3f2a…" with 7 becomes "307a…",
            // keeping the length at 36.
            return id.Remove(1, 2).Insert(1, number);
        }

        public static async Task<bool> LoginIfGuest()
        {
            // Registered users pass straight through. Guests get the login page pushed, and false
            // tells the caller to stop.
            if (!App.IsGuestUser)
                return true;
            // Falls back to the main page's navigation when App.Main is null.
            var navigation = App.Main?.Navigation ?? Application.Current.MainPage.Navigation;
            await navigation.PushAsync(new AccountLoginPage());
            return false;
        }

        public static async Task<PermissionStatus> CheckCameraPermission()
        {
            // Asks the user only when permission is not already granted, and returns whichever
            // status results.
            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (status != PermissionStatus.Granted)
                status = await Permissions.RequestAsync<Permissions.Camera>();
            return status;
        }

        public static List<SortItem> GetSortableFields(Type ModelType)
        {
            var list = new List<SortItem>();
            // Only public properties carrying SortableAttribute become options, in the order
            // reflection returns them. An ID of 0 on the attribute leaves the item's own ID
            // untouched.
            foreach (var property in ModelType.GetProperties())
            {
                var attribute = property.GetCustomAttribute<SortableAttribute>();
                if (attribute == null)
                    continue;
                var item = new SortItem(attribute.Text, property.Name, attribute.IsDefault);
                item.LocalizedText = MultiLanguage.Translate(attribute.Text);
                if (attribute.ID != 0)
                    item.ID = attribute.ID;
                list.Add(item);
            }
            return list;
        }

        public static Task ReportApiError(Exception Error, object Data)
        {
            // The data object is serialized to JSON and attached under the "Data" key of the crash
            // report.
            Crashes.TrackError(Error, new Dictionary<string, string>() { { "Data", JsonConvert.SerializeObject(Data) } });
            return Task.CompletedTask;
        }
    }
}
