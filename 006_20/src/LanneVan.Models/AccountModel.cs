/*
 * Plain data carriers for accounts and the records attached to them: groups, options, types,
 * stream options, addresses, an email check result, and the customer, store and bazaar records.
 * None of these types contains logic. CustomerModel and StoreModel inherit every AccountModel
 * property, and AccountModel refers to CurrencyModel, AccountGroupModel and AccountOptionsModel by
 * reference.
 */
using System;
using System.Collections.Generic;
using Tellenex.Xam.Core.Attributes;

namespace LanneVan.Models
{
    /// <summary>
    /// One shape covers several roles, which are told apart by TypeID and the IsSupplier,
    /// IsReseller and IsShop flags rather than by subtype.
    /// </summary>
    public class AccountModel
    {
        /// <summary>
        /// Every model in these files that has a Sortable attribute gives its key the label Create
        /// Date with true and a text field a label with false.
        /// </summary>
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        public Guid GUID { get; set; }
        public int TypeID { get; set; }
        public string Title { get; set; }
        [Sortable("Name", false)]
        public string Name { get; set; }
        public string SurName { get; set; }
        public string GoodName { get; set; }
        public string JobTitle { get; set; }
        public string Email { get; set; }
        public string PhoneLand { get; set; }
        public string PhoneMobile { get; set; }
        public string PhoneWhatsApp { get; set; }
        public string WeChat { get; set; }
        public byte[] WeChatPhoto { get; set; }
        public string Avatar { get; set; }
        public string Address { get; set; }
        public string Provience { get; set; }
        public int BazaarID { get; set; }
        public string Bazaar { get; set; }
        public int SupplierID { get; set; }
        public string SupplierLevel { get; set; }
        /// <summary>
        /// Nullable, so a missing debit stays distinct from a debit of zero.
        /// </summary>
        public decimal? Debit { get; set; }
        /// <summary>
        /// DefaultCurrencyID and DefaultCurrency hold the currency as an ID and a name, while
        /// Currency holds a full CurrencyModel. Nothing here keeps them in step.
        /// </summary>
        public int? DefaultCurrencyID { get; set; }
        public string DefaultCurrency { get; set; }
        public CurrencyModel Currency { get; set; }
        public string InvitationCode { get; set; }
        public string SocialLoginID { get; set; }
        /// <summary>
        /// This is the only nullable flag on the type; the role flags below default to false when
        /// unset.
        /// </summary>
        public bool? IsAdmin { get; set; }
        public bool IsSupplier { get; set; }
        public bool IsReseller { get; set; }
        public bool IsShop { get; set; }
        public bool IsMMInvited { get; set; }
        public bool IsMMJoined { get; set; }
        public bool CanAddProducts { get; set; }
        public List<AccountGroupModel> AccountGroups { get; set; }
        public AccountOptionsModel AccountOptions { get; set; }
    }

    public class AccountOptionsModel
    {
        public bool HistorySearch { get; set; }
        public bool HistoryViews { get; set; }
    }

    public class AccountGroupModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        [Sortable("Name", false)]
        public string Name { get; set; }
        public string ParentName { get; set; }
        public bool IsSystem { get; set; }
        public bool IsDiscountGroup { get; set; }
        public decimal DiscountPercent { get; set; }
    }

    public class AccountTypeModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class AccountStreamOptionsModel
    {
        public int ID { get; set; }
        public int AccountID { get; set; }
        public int ItemID { get; set; }
        public StreamItemType ItemType { get; set; }
    }

    /// <summary>
    /// Postal address owned by AccountID. City, province and country each come as a nullable ID
    /// plus a name string. IsDefault is nullable, but IsDeleted is not.
    /// </summary>
    public class AccountAddresModel
    {
        public int ID { get; set; }
        public int AccountID { get; set; }
        public string Title { get; set; }
        public string ContactName { get; set; }
        public string ContactPhone { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public int PostCode { get; set; }
        public string Town { get; set; }
        public int? CityID { get; set; }
        public string City { get; set; }
        public int? ProvinceID { get; set; }
        public string Province { get; set; }
        public int? CountryID { get; set; }
        public string Country { get; set; }
        public bool? IsDefault { get; set; }
        public bool IsDeleted { get; set; }
    }

    /// <summary>
    /// Result of an email lookup: whether the email is registered, whether it belongs to an
    /// employee, and an account record.
    /// </summary>
    public class CheckEmailAddressModel
    {
        public bool IsRegistered { get; set; }
        public bool IsEmployee { get; set; }
        public AccountModel Account { get; set; }
    }

    public class CustomerModel : AccountModel
    {
        public string ContactTitle { get; set; }
        public string Telephone { get; set; }
        public string Fax { get; set; }
        /// <summary>
        /// This Province is a new property beside the inherited Provience; the two are separate,
        /// and setting one leaves the other unchanged.
        /// </summary>
        public string Province { get; set; }
        public int? DefaultLanguageID { get; set; }
        public bool IsMMRegistered { get; set; }
        public int CartItemsCount { get; set; }
        public int OrderCount { get; set; }
    }

    /// <summary>
    /// Adds no members, so a store has exactly the shape of an account.
    /// </summary>
    public class StoreModel : AccountModel
    {
    }

    public class StoreLocationModel
    {
        public int ID { get; set; }
        public string StoreName { get; set; }
        public string StoreAddress { get; set; }
        public string StorePhone { get; set; }
        public string StoreGeoCode { get; set; }
        public string StoreOpenHours { get; set; }
    }

    public class BazaarModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
