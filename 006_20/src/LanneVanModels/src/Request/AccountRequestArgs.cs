/*
 * Plain request argument classes for account, address, invitation, registration, photo, group,
 * interest and option operations. Each holds only auto-properties with no validation or behaviour,
 * so the code that fills them decides their content. Unset members keep C# defaults: 0 for int
 * IDs, false for flags, and null for strings, lists, byte arrays and nested models. A receiver
 * therefore cannot tell an omitted ID from an explicit 0.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Request
{
    public class AccountDetailsRequestArgs
    {
        public int AccountID { get; set; }
    }

    public class GetAccountAddressRequest
    {
        public int CustomerID { get; set; }
    }

    /// <summary>
    /// IsEdit, IsDelete and IsDefault are independent booleans. Nothing here stops more than one
    /// from being true at once, and all three are false when none is set.
    /// </summary>
    public class AddOrEditAccountAddressRequest
    {
        public AccountAddresModel Address { get; set; }
        public int CustomerID { get; set; }
        public bool IsEdit { get; set; }
        public bool IsDelete { get; set; }
        public bool IsDefault { get; set; }
    }

    public class PasswordChangeRequest
    {
        public int UserID { get; set; }
        public string Password { get; set; }
    }

    public class InviationCheckRequestArgs
    {
        public string InvitationCode { get; set; }
    }

    public class InvitationAcceptRequestArgs
    {
        public int AccountID { get; set; }
        public string InvitationCode { set; get; }
    }

    public class RegistrationRequestArgs
    {
        public int AccountID { set; get; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Password { set; get; }

    }

    public class InviteSomeoneRequestArgs
    {
        public int AccountID { set; get; }
        public int ParentID { set; get; }
        public string NameSurname { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string Position { get; set; }
        /// <summary>
        /// Pages stays null unless assigned, so a reader must handle null as well as an empty list.
        /// </summary>
        public List<MobilePagesModel> Pages { get; set; }
        public bool CanReceiveNotifications { get; set; }
        public bool IsCustomer { get; set; }
    }

    public class AddPhotoToAccountRequestArgs
    {
        public string ImagePrefixString { get; set; }
        public int AccountID { get; set; }
        public bool IsWeChat { get; set; }
        public bool IsBusiness { get; set; }
        public bool IsAvatar { get; set; }
        public string Avatar { get; set; }
        /// <summary>
        /// ImageData holds raw bytes and ImagePrefixString a separate string; the class does not
        /// tie them together or check that either is present.
        /// </summary>
        public byte[] ImageData { get; set; }
    }

    public class AddOrEditGroupRequestArgs
    {
        public AccountGroupModel Group { get; set; }
        public bool IsEdit { get; set; }
    }

    public class SetGroupsOfAccountRequestArgs
    {
        public List<AccountGroupModel> Groups { get; set; }
        public int AccountID { get; set; }
    }

    public class AccountInterestRequestArgs
    {
        public int AccountID { get; set; }
        public List<AccountStreamOptionsModel> Interests { get; set; } 

    }

    public class AccountOptionsRequestArgs
    {
        public int AccountID { get; set; }
        public bool HistoryViews { get; set; }
        public bool HistorySearch { get; set; }
        public bool Notifications { get; set; }
        public bool  NotificationsPromo { get; set; }
        /// <summary>
        /// The isHistoryViews group is a second, separate set of auto-properties beside
        /// HistoryViews and its siblings. Setting one member of a pair leaves the other at its own
        /// value, so sender and receiver must agree on which set is read.
        /// </summary>
        public bool isHistoryViews { set; get; }
        public bool isHistorySearch { get; set; }
        public bool isNotifications { set; get; }
        public bool isNotificationsPromo { set; get; }

    }

    public class CheckInvitationEmailRequest
    {
        public string Email { get; set; }
    }
}
