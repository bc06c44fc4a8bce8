// Stand-in for the LanneVan server: customers, resellers and shops managed by the admin (Customers/*, Reseller/*, Store/*), invitations and account groups.
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class PartnersAccountsEndpoints
    {
        public static void Map(WebApplication app)
        {
            ApiRoutes.Map<GetCustomerListRequestArgs>(app, "Customers/GetCustomers", (req, store, ctx) =>
                ApiResult.Ok("Customers", store.Accounts.Where(x => !x.IsGuest && x.Account.TypeID == 2).Select(x => CustomerOf(store, x)).ToList()));

            ApiRoutes.Map<AddOrEditCustomerRequest>(app, "Customers/AddOrEditCustomer", (req, store, ctx) =>
            {
                var data = req.CustomerData;
                if (data == null || string.IsNullOrWhiteSpace(data.Name) || string.IsNullOrWhiteSpace(data.Email))
                    return ApiResult.Fail("NameAndEmailRequired");
                var stored = req.IsEdit ? store.FindAccount(data.ID) : null;
                if (req.IsEdit && stored == null)
                    return ApiResult.Fail("CustomerNotFound");
                var other = store.FindByEmail(data.Email);
                if (other != null && other != stored)
                    return ApiResult.Fail("EmailAlreadyRegistered");
                if (stored == null)
                {
                    stored = new StoredAccount()
                    {
                        Account = new AccountModel() { ID = store.NextId("Account"), GUID = Guid.NewGuid(), TypeID = data.IsReseller ? 4 : 2, IsReseller = data.IsReseller, Debit = 0, DefaultCurrencyID = 1 },
                        LanguageID = data.DefaultLanguageID ?? 1,
                        UserGroupIDs = new List<int>() { data.IsReseller ? 11 : 10 }
                    };
                    store.Accounts.Add(stored);
                }
                var acc = stored.Account;
                acc.Name = data.Name.Trim();
                acc.SurName = data.SurName;
                acc.GoodName = string.IsNullOrWhiteSpace(data.GoodName) ? null : data.GoodName.Trim();
                acc.Title = data.Title ?? data.ContactTitle;
                acc.Email = data.Email.Trim();
                acc.Address = data.Address;
                acc.Provience = data.Province ?? data.Provience;
                acc.PhoneLand = data.PhoneLand ?? data.Telephone;
                acc.PhoneMobile = data.PhoneMobile;
                acc.WeChat = data.WeChat;
                return ApiResult.Ok("InviteCode", acc.InvitationCode ?? "");
            });

            ApiRoutes.Map<SupplierIniviationRequestArgs>(app, "Account/SendLanneVanInvitation", (req, store, ctx) =>
            {
                var stored = store.FindAccount(req.SupplierAccountID);
                if (stored == null || stored.IsGuest)
                    return ApiResult.Fail("AccountNotFound");
                if (DetailsOf(store, stored).IsMMJoined)
                    return ApiResult.Fail("AlreadyJoined");
                var acc = stored.Account;
                if (acc.InvitationCode == null)
                {
                    acc.InvitationCode = "LV" + acc.ID.ToString("D4") + Guid.NewGuid().ToString("N").Substring(0, 4).ToUpperInvariant();
                    store.Invitations.Add(new Invitation() { Code = acc.InvitationCode, AccountID = acc.ID });
                }
                acc.IsMMInvited = true;
                store.Mails.Add(new SentMail() { To = acc.Email, Subject = "Invitation to LanneVan", Body = "Your invitation code: " + acc.InvitationCode });
                return ApiResult.Ok("InvitationCode", acc.InvitationCode);
            });

            ApiRoutes.Map<AccountDetailsRequestArgs>(app, "Reseller/GetResellerDetails", (req, store, ctx) =>
            {
                var stored = store.FindAccount(req.AccountID);
                return stored == null || !stored.Account.IsReseller ? ApiResult.Fail("ResellerNotFound") : ApiResult.Ok("Account", DetailsOf(store, stored));
            });

            ApiRoutes.Map<GetStoreListRequestArgs>(app, "Store/GetStores", (req, store, ctx) =>
                ApiResult.Ok("Stores", store.Accounts.Where(x => x.Account.IsShop).Select(x => Store.Copy<StoreModel>(DetailsOf(store, x))).ToList()));

            ApiRoutes.Map<AccountDetailsRequestArgs>(app, "Store/GetStoreDetails", (req, store, ctx) =>
            {
                var stored = store.FindAccount(req.AccountID);
                return stored == null || !stored.Account.IsShop ? ApiResult.Fail("StoreNotFound") : ApiResult.Ok("Store", Store.Copy<StoreModel>(DetailsOf(store, stored)));
            });

            ApiRoutes.Map<AddOrEditStoreRequestArgs>(app, "Store/AddOrEditStore", (req, store, ctx) =>
            {
                if (string.IsNullOrWhiteSpace(req.Name))
                    return ApiResult.Fail("NameRequired");
                var stored = req.IsEdit ? store.FindAccount(req.ID) : null;
                if (req.IsEdit && (stored == null || !stored.Account.IsShop))
                    return ApiResult.Fail("StoreNotFound");
                if (stored == null)
                {
                    stored = new StoredAccount()
                    {
                        Account = new AccountModel() { ID = store.NextId("Account"), GUID = Guid.NewGuid(), TypeID = 5, IsShop = true, Debit = 0, DefaultCurrencyID = 1 },
                        LanguageID = 1,
                        UserGroupIDs = new List<int>() { 13 }
                    };
                    store.Accounts.Add(stored);
                }
                stored.Account.Name = req.Name.Trim();
                stored.Account.Title = req.Title;
                return ApiResult.Ok("Store", Store.Copy<StoreModel>(DetailsOf(store, stored)));
            });

            ApiRoutes.Map<SetGroupsOfAccountRequestArgs>(app, "Account/SetGroupsOfAccount", (req, store, ctx) =>
            {
                var stored = store.FindAccount(req.AccountID);
                if (stored == null)
                    return ApiResult.Fail("AccountNotFound");
                var ids = (req.Groups ?? new List<AccountGroupModel>()).Select(x => x.ID).ToList();
                if (ids.Count == 0)
                    return ApiResult.Fail("GroupRequired");
                stored.Account.AccountGroups = store.AccountGroups.Where(x => ids.Contains(x.ID)).ToList();
                return ApiResult.Ok("Account", DetailsOf(store, stored));
            });
        }

        static AccountModel DetailsOf(Store store, StoredAccount stored)
        {
            var acc = stored.Account;
            acc.Debit = acc.Debit ?? 0;
            acc.IsMMJoined = stored.Password != null || store.Invitations.Any(x => x.AccountID == acc.ID && x.AcceptedBy != null);
            acc.AccountGroups = acc.AccountGroups ?? new List<AccountGroupModel>();
            return acc;
        }

        static CustomerModel CustomerOf(Store store, StoredAccount stored)
        {
            var c = Store.Copy<CustomerModel>(DetailsOf(store, stored));
            c.IsMMRegistered = c.IsMMJoined;
            c.ContactTitle = c.Title;
            c.Telephone = c.PhoneLand ?? c.PhoneMobile;
            c.Province = c.Provience;
            c.GoodName = string.IsNullOrEmpty(c.GoodName) ? ((c.Name ?? "") + " " + (c.SurName ?? "")).Trim() : c.GoodName;
            c.OrderCount = store.Orders.Count(x => x.CustomerAccountID == c.ID);
            c.CartItemsCount = store.CartItemsCount(c.ID);
            return c;
        }
    }
}
