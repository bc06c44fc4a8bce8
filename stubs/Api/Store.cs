// Stand-in for the LanneVan server: in-memory store seeded from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LanneVan.Models;
using Newtonsoft.Json;

namespace LanneVan.Api
{
    public class StoredAccount
    {
        public AccountModel Account { get; set; }
        public string Password { get; set; }
        public bool IsGuest { get; set; }
        public bool IsReadOnly { get; set; }
        public int LanguageID { get; set; }
        public int? CompanyID { get; set; }
        public List<int> UserGroupIDs { get; set; } = new List<int>();
        public string FirebaseToken { get; set; }
        public DateTime? LastLoginDate { get; set; }
    }

    public class SentMail
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public partial class SeedData
    {
        public List<AppSettingsV2Model> Settings { get; set; } = new List<AppSettingsV2Model>();
        public List<LanguagesModel> Languages { get; set; } = new List<LanguagesModel>();
        public Dictionary<string, Dictionary<string, string>> Texts { get; set; } = new Dictionary<string, Dictionary<string, string>>();
        public VariablesModel Variables { get; set; } = new VariablesModel();
        public List<CurrencyModel> Currencies { get; set; } = new List<CurrencyModel>();
        public List<CountryModel> Countries { get; set; } = new List<CountryModel>();
        public List<ProvinceModel> Provinces { get; set; } = new List<ProvinceModel>();
        public List<CityModel> Cities { get; set; } = new List<CityModel>();
        public List<AccountTypeModel> AccountTypes { get; set; } = new List<AccountTypeModel>();
        public List<AccountGroupModel> AccountGroups { get; set; } = new List<AccountGroupModel>();
        public List<UserGroupsModel> UserGroups { get; set; } = new List<UserGroupsModel>();
        public Dictionary<int, List<int>> TypeUserGroups { get; set; } = new Dictionary<int, List<int>>();
        public List<StoredAccount> Accounts { get; set; } = new List<StoredAccount>();
        public List<WarehouseModel> Warehouses { get; set; } = new List<WarehouseModel>();
        public List<ProductModel> Products { get; set; } = new List<ProductModel>();
        public List<StockModel> Stock { get; set; } = new List<StockModel>();
    }

    public partial class Store : SeedData
    {
        public readonly object Sync = new object();
        public Dictionary<int, OrderModel> Carts { get; } = new Dictionary<int, OrderModel>();
        public Dictionary<int, List<int>> Favorites { get; } = new Dictionary<int, List<int>>();
        public List<SentMail> Mails { get; } = new List<SentMail>();
        // the account each signed-in phone's session cookie stands for (calls without a body, such as GetPaymentTypes, carry only that)
        public Dictionary<string, int> Sessions { get; } = new Dictionary<string, int>();
        public HashSet<string> Routes { get; } = new HashSet<string>();
        readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static Store Load(string seedFile = null)
        {
            string json;
            if (seedFile != null)
                json = File.ReadAllText(seedFile);
            else
                using (var reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("LanneVan.Api.seed.json")))
                    json = reader.ReadToEnd();
            var store = JsonConvert.DeserializeObject<Store>(json);
            // each area's data file (seed.<area>.json) adds its lists to the seed
            var assembly = Assembly.GetExecutingAssembly();
            if (seedFile == null)
                foreach (var name in assembly.GetManifestResourceNames().Where(n => n.StartsWith("LanneVan.Api.seed.") && n != "LanneVan.Api.seed.json").OrderBy(n => n))
                    using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)))
                    {
                        var area = Newtonsoft.Json.Linq.JObject.Parse(reader.ReadToEnd());
                        // texts are merged key by key, so an area adds its keys to each language
                        if (area["Texts"] is Newtonsoft.Json.Linq.JObject texts && area.Remove("Texts"))
                            foreach (var language in texts.Properties())
                                foreach (var text in ((Newtonsoft.Json.Linq.JObject)language.Value).Properties())
                                {
                                    if (!store.Texts.TryGetValue(language.Name, out var values))
                                        store.Texts[language.Name] = values = new Dictionary<string, string>();
                                    values[text.Name] = (string)text.Value;
                                }
                        JsonConvert.PopulateObject(area.ToString(), store);
                    }
            store.ids["Account"] = store.Accounts.Select(x => x.Account.ID).DefaultIfEmpty().Max();
            store.ids["Product"] = store.Products.Select(x => x.ID).DefaultIfEmpty().Max();
            store.ids["Stock"] = store.Stock.Select(x => x.ID).DefaultIfEmpty().Max();
            store.ids["Order"] = store.Orders.Select(x => x.ID).DefaultIfEmpty().Max();
            return store;
        }

        public int NextId(string kind)
        {
            ids.TryGetValue(kind, out int last);
            ids[kind] = last + 1;
            return last + 1;
        }

        public static T Copy<T>(object value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));

        public StoredAccount FindAccount(int id) => Accounts.FirstOrDefault(x => x.Account.ID == id);

        public StoredAccount FindByEmail(string email) =>
            string.IsNullOrWhiteSpace(email) ? null :
            Accounts.FirstOrDefault(x => !x.IsGuest && string.Equals(x.Account.Email, email.Trim(), StringComparison.OrdinalIgnoreCase));

        public LanguagesModel LanguageFor(string culture) =>
            Languages.FirstOrDefault(x => string.Equals(x.Culture, culture, StringComparison.OrdinalIgnoreCase))
            ?? Languages.FirstOrDefault(x => !string.IsNullOrEmpty(culture) && culture.StartsWith(x.Culture.Split('-')[0], StringComparison.OrdinalIgnoreCase))
            ?? Languages.FirstOrDefault(x => x.Culture == Setting("App.Default.Culture"))
            ?? Languages.First();

        public string Setting(string key) => Settings.FirstOrDefault(x => x.Key == key)?.Value;

        public int CartItemsCount(int accountId) =>
            Carts.TryGetValue(accountId, out var cart) ? cart.OrderDetail.Sum(x => x.OrderCount ?? 0) : 0;

        public UserModel UserOf(StoredAccount stored)
        {
            var account = stored.Account;
            var language = Languages.FirstOrDefault(x => x.ID == stored.LanguageID) ?? LanguageFor(null);
            account.Currency = Currencies.FirstOrDefault(x => x.ID == account.DefaultCurrencyID) ?? Currencies.First();
            account.DefaultCurrencyID = account.Currency.ID;
            account.DefaultCurrency = account.Currency.Code;
            var groups = UserGroups.Where(x => stored.UserGroupIDs.Contains(x.GroupID)).OrderBy(x => x.MenuOrder).ToList();
            string name = ((account.Name ?? "") + " " + (account.SurName ?? "")).Trim();
            int companyId = stored.CompanyID ?? (account.IsMMInvited ? 0 : account.ID);
            return new UserModel()
            {
                AccountID = account.ID,
                CompanyID = companyId,
                CompanyName = AccountName(companyId == 0 ? account.ID : companyId),
                CompanyTypeID = account.TypeID,
                LoginID = account.ID,
                Alias = account.Email,
                NameSurname = name,
                Email = account.Email,
                LastLoginDate = stored.LastLoginDate,
                IsApproved = true,
                IsActive = true,
                IsReadOnly = stored.IsReadOnly,
                CartItemsCount = CartItemsCount(account.ID),
                NotificationsCount = UnreadNotifications(account.ID),
                Currency = account.Currency,
                Language = language,
                Account = account,
                UserGroups = groups,
                UserGroupsv2 = groups,
                UserPages = groups.SelectMany(x => x.Pages ?? new List<MobilePagesModel>()).ToList()
            };
        }
    }
}
