// Stand-in for the LanneVan server: the account area's data (addresses, avatars, notifications, news, FAQ, feedback).
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;

namespace LanneVan.Api
{
    public class StoredNotification : NotificationsModel
    {
        public int AccountID { get; set; }
    }

    public class StoredNews : NewsModel
    {
        public List<int> UserGroupIDs { get; set; } = new List<int>();
    }

    public class StoredFeedback : FeedbackModel
    {
        public int AccountID { get; set; }
    }

    public partial class SeedData
    {
        public Dictionary<int, int> ProvinceCountries { get; set; } = new Dictionary<int, int>();
        public Dictionary<int, int> CityProvinces { get; set; } = new Dictionary<int, int>();
        public List<AccountAddresModel> Addresses { get; set; } = new List<AccountAddresModel>();
        public List<StoredNotification> Notifications { get; set; } = new List<StoredNotification>();
        public List<StoredNews> News { get; set; } = new List<StoredNews>();
        public List<FaqModel> Faqs { get; set; } = new List<FaqModel>();
        public List<FeedbackTypesModel> FeedbackTypes { get; set; } = new List<FeedbackTypesModel>();
        public List<StoredFeedback> Feedbacks { get; set; } = new List<StoredFeedback>();
    }

    public partial class Store
    {
        public Dictionary<int, byte[]> AvatarImages { get; } = new Dictionary<int, byte[]>();

        public int NewId(string kind, IEnumerable<int> used)
        {
            if (!ids.ContainsKey(kind))
                ids[kind] = used.DefaultIfEmpty().Max();
            return NextId(kind);
        }

        public int UnreadNotifications(int accountId) => Notifications.Count(x => x.AccountID == accountId && !x.IsRead);

        public List<AccountAddresModel> AddressesOf(int accountId) => Addresses.Where(x => x.AccountID == accountId && !x.IsDeleted).ToList();

        public AccountAddresModel Named(AccountAddresModel address)
        {
            address.Country = Countries.FirstOrDefault(x => x.ID == address.CountryID)?.Name;
            address.Province = Provinces.FirstOrDefault(x => x.ID == address.ProvinceID)?.Name;
            address.City = Cities.FirstOrDefault(x => x.ID == address.CityID)?.Name;
            return address;
        }
    }
}
