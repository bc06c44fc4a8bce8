/*
 * Holds app-wide static state and helpers for the LanneVan pages. ApiUri resolves the server base
 * address, either from an explicitly assigned value or from the built-in default. The avatar
 * properties read App.LoggedUser and App.GuestID to pick a built-in character, an image or
 * initials. The settings readers look up AppSettings by key and fall back to a neutral value on
 * any failure. The properties such as AppSettings and LanguageCash are plain static slots, so
 * callers must fill them before the readers are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LanneVan.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using System.Net.Http;
using System.Globalization;
using Syncfusion.XForms.AvatarView;

namespace LanneVan
{
    public static class Statics 
    {
        /// <summary>
        /// Pairs a display name with a server base URL; IsDefault flags the entry meant to be used
        /// when nothing else is chosen.
        /// </summary>
        public class ServerModel {
            public String Url { get; set; }
            public string Name { get; set; }
            public ServerModel(string Name, string Url, bool IsDefault = false) {
                this.Name = Name;
                this.Url = Url;
                this.IsDefault = IsDefault;
            }

            public bool IsDefault { get; set; }
        }

        /// <summary>
        /// Backing value for ApiUri; while null or empty, ApiUri falls back to the built-in Api
        /// address.
        /// </summary>
        static string _ApiUrl { get; set; }
        public static string ApiUri
        {
            get
            {
                if (!string.IsNullOrEmpty(_ApiUrl))
                {
                    return _ApiUrl;
                }

                return Api;
            }
            set
            {
                _ApiUrl = value;
            }
        }

        /// <summary>
        /// Built-in base address, chosen per Device.RuntimePlatform, used only when no override has
        /// been assigned to ApiUri.
        /// </summary>
        static string Api
        {
            get
            {
                var ApiUri = "https://api.storefront.example";

                if (Device.RuntimePlatform == "Android")
                {
                    ApiUri = "https://api.storefront.example";
                }

                return ApiUri;
            }
        }

        /// <summary>
        /// Selectable server list; only the first entry has IsDefault set to true.
        /// </summary>
        public static List<ServerModel> Servers = new List<ServerModel>
        {
            new ServerModel("LanneVan", "https://api.storefront.example", true),
            new ServerModel("Devhouse", "https://mmdev.devhouse.example"),
            new ServerModel("DevY (Wifi)", "http://192.168.1.101/mmweb"),
            new ServerModel("DevA (Wifi)", "http://192.168.1.105/mmweb"),
            new ServerModel("DevE (Emulator)", "http://10.0.2.2/mmweb")
        };

        public static string DevType
        {
            get
            {
                return "PROD";
            }
        }

        public static bool IsDev
        {
            get
            {
                return false;
            }
        }

        public static LanguageDataModel LanguageCash { get; set; }
        internal static VariablesModel VariablesList { get; set; }
        public static List<CurrencyModel> CurrencyList { get; set; }
        public static UserModel LoggedUser { get; set; }
        public static List<AppSettingsV2Model> AppSettings { get; set; }
        
        /// <summary>
        /// Formats a base-currency amount as a currency string. For a logged user, 10 with a Rate
        /// of 2 becomes 20, formatted with "C" in the user's currency culture. For a guest, the
        /// amount is unchanged and formatted in App.DefaultCulture.
        /// </summary>
        public static string ConvertToUserCurrency(decimal Value) 
        {
            decimal _prc = default(decimal);
            string _mny = "";
            if(App.LoggedUser != null)
            {
                if (Value != decimal.Zero)
                {
                    // Rate is nullable, so the product is nullable and must be unwrapped with
                    // .Value.
                    _prc = (Value * App.LoggedUser.Currency.Rate).Value;
                }
                // A zero input skips the multiplication and still formats, so it yields a zero
                // currency string rather than an empty one.
                _mny = _prc.ToString("C", CultureInfo.GetCultureInfo(App.LoggedUser.Currency.CultureInfo));
            }
            else
            {
                if (Value != decimal.Zero)
                {
                    _prc = Value * decimal.One;
                }
                _mny = _prc.ToString("C", CultureInfo.GetCultureInfo(App.DefaultCulture));
            }
            return _mny;
        }

        public static CultureInfo GetYuan
        {
            get
            {
                return new CultureInfo("zh-CN");
            }
        }

        public static CultureInfo GetManat
        {
            get
            {
                return new CultureInfo("az-Latn-AZ");
            }
        }

        public static VariablesModel ProductFilters
        {
            get;
            set;
        }

        /// <summary>
        /// Converts between types by a JSON round trip, so properties are matched by their
        /// serialized names. Anything that doesn't map is left at the target's default. A null
        /// source returns default(TTarget) without serializing.
        /// </summary>
        public static TTarget Convert<TSource, TTarget>(TSource sourceItem)
        {
            if (sourceItem == null)
            {
                return default(TTarget);
            }

            // Replace makes the deserializer create fresh collections and objects instead of
            // adding into ones that TTarget's constructor already created.
            JsonSerializerSettings settings = new JsonSerializerSettings() { ObjectCreationHandling = ObjectCreationHandling.Replace };

            string json = JsonConvert.SerializeObject(sourceItem, settings);
            return JsonConvert.DeserializeObject<TTarget>(json);
        }

        public static void SetIosSafe(Page page)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                // On iOS only, keeps the page's content inside the safe-area insets.
                Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(page.On<iOS>(), true);
            }
        }

        /// <summary>
        /// Single throws when the key is missing, appears more than once, or AppSettings is null;
        /// each such case returns an empty string.
        /// </summary>
        public static string GetAppSettingString(string Key)
        {
            try
            {
                return AppSettings.Single(x => x.Key == Key).Value;
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static bool GetAppSettingBool(string Key)
        {
            try
            {
                // Also returns false when the stored value isn't a valid boolean string.
                return System.Convert.ToBoolean(AppSettings.Single(x => x.Key == Key).Value);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static int GetAppSettingInt(string Key)
        {
            try
            {
                // Also returns 0 when the value doesn't parse as an Int32.
                return System.Convert.ToInt32(AppSettings.Single(x => x.Key == Key).Value);
            }
            catch (Exception)
            {
                return 0;
            }
        }


        /// <summary>
        /// Chooses the built-in avatar character. A logged user's "Avatar7" (7 chars, shorter than
        /// "Avatar999") has "Avatar" stripped, giving character 7. A guest uses the two characters
        /// of GuestID after its first character. Any parse error falls back to that guest value.
        /// </summary>
        public static AvatarCharacter GetAvatar
        {
            get
            {
                AvatarCharacter res = AvatarCharacter.Boy;
                try
                {
                    if (App.LoggedUser != null)
                    {
                        if (App.LoggedUser.Account.Avatar != null)
                        {
                            string checkAva = "Avatar999";
                            if (App.LoggedUser.Account.Avatar.Length < checkAva.Length)
                                res = (AvatarCharacter)int.Parse(App.LoggedUser.Account.Avatar.Replace("Avatar", ""));
                        }
                    }
                    else res = (AvatarCharacter)(int.Parse(App.GuestID.Substring(1,2)));
                }
                catch
                {
                    res = (AvatarCharacter)(int.Parse(App.GuestID.Substring(1, 2)));
                }
                return res;
            }
        }

        /// <summary>
        /// Classifies the logged user's avatar by length against "Avatar999" (9 chars). Longer
        /// values are treated as images, others as built-in characters. With no avatar or no logged
        /// user, the result stays Initials.
        /// </summary>
        public static ContentType GetAvatarType
        {
            get
            {
                ContentType res = ContentType.Initials;
                try
                {
                    if (App.LoggedUser.Account != null && App.LoggedUser.Account.Avatar != null)
                    {
                        string checkAva = "Avatar999";
                        if (App.LoggedUser.Account.Avatar.Length > checkAva.Length)
                            res = ContentType.Image;
                        else
                            res = ContentType.AvatarCharacter;
                    }
                }
                catch
                {

                }
                return res;
            }
        }

        /// <summary>
        /// Builds the image source for custom avatars, meaning those longer than 9 chars. A value
        /// starting with "http" is used as an absolute URI. Otherwise it is treated as a file name
        /// under ApiUri + "/Assets/Avatars/". Any failure, such as a null user or a malformed URI,
        /// yields null.
        /// </summary>
        public static ImageSource GetCustomAvatarImage
        {
            get
            {
                ImageSource res = null;
                try
                {
                    if (App.LoggedUser.Account != null && App.LoggedUser.Account.Avatar != null)
                    {
                        string checkAva = "Avatar999";
                        if (App.LoggedUser.Account.Avatar.Length > checkAva.Length)
                        {
                            if (App.LoggedUser.Account.Avatar.StartsWith("http"))
                            {
                                res = ImageSource.FromUri(new Uri(App.LoggedUser.Account.Avatar));
                            }
                            else
                            {
                                res = ImageSource.FromUri(new Uri(string.Format(ApiUri + "/Assets/Avatars/{0}", App.LoggedUser.Account.Avatar)));
                            }
                        }
                    }
                }
                catch
                {
                }

                return res;
            }
        }

        #region Extensions
        /// <summary>
        /// Shallow-copies public instance property values from source onto destination by matching
        /// names. A property is copied only if the destination setter is non-private and non-static
        /// and its type is assignable from the source property's type. Reference-typed values end
        /// up shared between both objects.
        /// </summary>
        public static void CopyProperties(this object source, object destination)
        {
            // If any this null throw an exception
            if (source == null || destination == null)
                throw new Exception("Source or/and Destination Objects are null");
            // Getting the Types of the objects
            Type typeDest = destination.GetType();

            var query =
        from sourceProp in source.GetType().GetProperties()
        let targetProperty = typeDest.GetProperty(sourceProp.Name)
        where sourceProp.CanRead
        where targetProperty != null
              && (targetProperty.GetSetMethod(true) != null
                  && !targetProperty.GetSetMethod(true).IsPrivate)
              && ((targetProperty.GetSetMethod(true).Attributes
                   & MethodAttributes.Static) == 0)
              && targetProperty.PropertyType.IsAssignableFrom(sourceProp.PropertyType)
        select new { s = sourceProp, t = targetProperty };

            foreach (var res in query)
            {
                // Properties that fail the filter above are skipped silently, not reported.
                res.t.SetValue(destination, res.s.GetValue(source, null), null);

            }
        }

        #endregion Extensions
    }
}
