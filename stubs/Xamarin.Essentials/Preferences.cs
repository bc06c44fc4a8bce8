// Stand-in for Xamarin.Essentials: Preferences and SecureStorage, kept in a JSON file under the user's local application data (headless).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        const string SharedName = "xamarinessentials";

        // Path of the JSON file; when null, the LANNEVAN_PREFS environment variable, else <LocalApplicationData>/<AppInfo.Name>/preferences.json.
        public static string StorageFile { get; set; }

        public static bool ContainsKey(string key) => Store.Get(SharedName, key) != null;

        public static void Remove(string key) => Store.Remove(SharedName, key);

        public static void Clear() => Store.Clear(SharedName);

        public static string Get(string key, string defaultValue) => Store.Get(SharedName, key) ?? defaultValue;
        public static bool Get(string key, bool defaultValue) => Get(key, defaultValue, bool.Parse);
        public static int Get(string key, int defaultValue) => Get(key, defaultValue, s => int.Parse(s, CultureInfo.InvariantCulture));
        public static long Get(string key, long defaultValue) => Get(key, defaultValue, s => long.Parse(s, CultureInfo.InvariantCulture));
        public static double Get(string key, double defaultValue) => Get(key, defaultValue, s => double.Parse(s, CultureInfo.InvariantCulture));
        public static DateTime Get(string key, DateTime defaultValue) => Get(key, defaultValue, s => DateTime.FromBinary(long.Parse(s, CultureInfo.InvariantCulture)));

        public static void Set(string key, string value)
        {
            if (value == null)
                Store.Remove(SharedName, key);
            else
                Store.Set(SharedName, key, value);
        }

        public static void Set(string key, bool value) => Set(key, value.ToString());
        public static void Set(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void Set(string key, long value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void Set(string key, double value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void Set(string key, DateTime value) => Set(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));

        static T Get<T>(string key, T defaultValue, Func<string, T> parse)
        {
            var value = Store.Get(SharedName, key);
            if (value == null)
                return defaultValue;
            try
            {
                return parse(value);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                return defaultValue;
            }
        }
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Secure values are written unencrypted to the same JSON file as Preferences, under their
        /// own section, unlike Xamarin.Essentials, which uses the platform keystore or keychain.
        /// </summary>
        const string SharedName = "xamarinessentials.securestorage";

        public static Task<string> GetAsync(string key) => Task.FromResult(Store.Get(SharedName, CheckKey(key)));

        public static Task SetAsync(string key, string value)
        {
            Store.Set(SharedName, CheckKey(key), value ?? throw new ArgumentNullException(nameof(value)));
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => Store.Remove(SharedName, CheckKey(key));

        public static void RemoveAll() => Store.Clear(SharedName);

        static string CheckKey(string key) => string.IsNullOrWhiteSpace(key) ? throw new ArgumentNullException(nameof(key)) : key;
    }

    static class Store
    {
        static readonly object gate = new object();
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { WriteIndented = true };
        static string loadedPath;
        static Dictionary<string, Dictionary<string, string>> sections;

        static string FilePath
        {
            get
            {
                var path = Preferences.StorageFile;
                if (string.IsNullOrEmpty(path))
                    path = Environment.GetEnvironmentVariable("LANNEVAN_PREFS");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), AppInfo.Name, "preferences.json");
                return Path.GetFullPath(path);
            }
        }

        internal static string Get(string sharedName, string key)
        {
            lock (gate)
            {
                string value = null;
                Section(sharedName, false)?.TryGetValue(key, out value);
                return value;
            }
        }

        internal static void Set(string sharedName, string key, string value)
        {
            lock (gate)
            {
                var section = Section(sharedName, true);
                if (section.TryGetValue(key, out var old) && old == value)
                    return;
                section[key] = value;
                Save();
            }
        }

        internal static bool Remove(string sharedName, string key)
        {
            lock (gate)
            {
                var section = Section(sharedName, false);
                if (section == null || !section.Remove(key))
                    return false;
                Save();
                return true;
            }
        }

        internal static void Clear(string sharedName)
        {
            lock (gate)
            {
                if (Section(sharedName, false) == null)
                    return;
                sections.Remove(sharedName);
                Save();
            }
        }

        static Dictionary<string, string> Section(string sharedName, bool create)
        {
            var path = FilePath;
            if (path != loadedPath)
            {
                sections = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path)) : null;
                sections = sections ?? new Dictionary<string, Dictionary<string, string>>();
                loadedPath = path;
            }
            if (!sections.TryGetValue(sharedName, out var section) && create)
                sections[sharedName] = section = new Dictionary<string, string>();
            return section;
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(loadedPath));
            var temp = loadedPath + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(sections, options));
            File.Move(temp, loadedPath, true);
        }
    }
}
