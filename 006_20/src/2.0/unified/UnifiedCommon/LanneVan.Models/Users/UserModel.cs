/*
 * The signed-in user's profile: account, company and login IDs, aliases, contact details, password
 * state, approval and activity flags, cart and notification counts, and currency. Group, page,
 * account and language data are carried along with it.
 */
using System;
using System.Collections.Generic;

namespace LanneVan.Models
{
    public class UserModel
    {
        public int AccountID { get; set; }
        public int CompanyID { get; set; }
        public string CompanyName { get; set; }
        public int CompanyTypeID { get; set; }
        public int LoginID { get; set; }
        public int? PrivateUserId { get; set; }
        public string Alias { get; set; }
        public string PrivateAlias { get; set; }
        public string NameSurname { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public DateTime? LastLoginDate { get; set; }
        public DateTime? LastPasswordChangeDate { get; set; }
        /// <summary>
        /// This is an int, so it reads zero when never set.
        /// </summary>
        public int InvalidPasswordCount { get; set; }
        public bool IsApproved { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public bool IsActive { get; set; }
        public bool IsReadOnly { get; set; }
        public int CartItemsCount { get; set; }
        public int NotificationsCount { get; set; }
        public CurrencyModel Currency { get; set; }

        /// <summary>
        /// UserGroups through Language, and UserGroupsv2 below, are public fields rather than
        /// properties, so code that reads only properties will skip them.
        /// </summary>
        public List<UserGroupsModel> UserGroups;
        public List<MobilePagesModel> UserPages;
        public AccountModel Account;
        public LanguagesModel Language;

        // Added to be compatible with new user account and roles
        public List<UserGroupsModel> UserGroupsv2;
    }
}
