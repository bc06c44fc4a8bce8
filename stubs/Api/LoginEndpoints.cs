// Stand-in for the LanneVan server: Login controller and guest customers (passwords arrive Base64-encoded).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace LanneVan.Api
{
    public static class LoginEndpoints
    {
        public static void Map(WebApplication app)
        {
            ApiRoutes.Map<LoginRequestArgs>(app, "Login/LoginUser", (req, store, ctx) =>
            {
                var acc = FindByLogin(store, req.Username);
                if (acc == null)
                    return ApiResult.Fail("UserNotFound");
                string password = Decode(req.Password);
                bool valid = password != null && (password == acc.Password
                    || (!string.IsNullOrEmpty(acc.Account.SocialLoginID) && password == acc.Account.GUID.ToString()));
                if (!valid)
                    return ApiResult.Fail("InvalidCredentials", 2);
                // signing the saved user in again keeps the language the app now asks in
                string culture = ctx.Request.Headers.AcceptLanguage.ToString();
                if (culture.Length > 0 && (req.AccountID == 0 || req.AccountID == acc.Account.ID))
                    acc.LanguageID = store.LanguageFor(culture).ID;
                return SignedIn(store, ctx, acc, req.FirebaseToken, req.AccountID);
            });

            ApiRoutes.Map<LoginRequestArgs>(app, "Login/LoginGuest", (req, store, ctx) =>
            {
                if (!Guid.TryParse(req.Username, out Guid guid))
                    return ApiResult.Fail("InvalidGuestID");
                var acc = store.Accounts.FirstOrDefault(x => x.IsGuest && x.Account.GUID == guid);
                if (acc == null)
                    return ApiResult.Fail("GuestNotFound");
                return SignedIn(store, ctx, acc, req.FirebaseToken, 0);
            });

            ApiRoutes.Map<AddOrEditCustomerRequest>(app, "Customers/AddGuestCustomer", (req, store, ctx) =>
            {
                var data = req.CustomerData;
                if (data == null || data.GUID == Guid.Empty)
                    return ApiResult.Fail("InvalidGuestID");
                if (store.Accounts.Any(x => x.Account.GUID == data.GUID))
                    return ApiResult.Fail("GuestExists");
                var acc = NewAccount(store, 2, "Guest", null, null, data.DefaultLanguageID, data.DefaultCurrencyID);
                acc.IsGuest = true;
                acc.Account.GUID = data.GUID;
                acc.Account.Avatar = data.Avatar;
                return ApiResult.Ok();
            });

            ApiRoutes.Map<SingupAccountRequestArgs>(app, "Login/SignupAccount", (req, store, ctx) =>
            {
                string password = Decode(req.Password);
                if (string.IsNullOrWhiteSpace(req.Email) || !req.Email.Contains("@") || string.IsNullOrEmpty(password))
                    return ApiResult.Fail("InvalidData");
                if (store.FindByEmail(req.Email) != null)
                    return ApiResult.Fail("RegisteredEmail", 3);
                var guest = store.FindAccount(req.AccountID);
                var acc = NewAccount(store, 2, req.FirstName, req.LastName, req.Email.Trim(), guest?.LanguageID, guest?.Account.DefaultCurrencyID);
                acc.Password = password;
                return SignedIn(store, ctx, acc, req.FirebaseToken, req.AccountID);
            });

            ApiRoutes.Map<SocialLoginRequestArgs>(app, "Login/LoginWithSocial", (req, store, ctx) =>
            {
                var social = req.SocialUserData;
                if (social == null || string.IsNullOrEmpty(social.SchemeID))
                    return ApiResult.Fail("InvalidData");
                var acc = store.Accounts.FirstOrDefault(x => !x.IsGuest && x.Account.SocialLoginID == social.SchemeID)
                    ?? store.FindByEmail(social.Email);
                if (acc == null)
                {
                    var guest = store.FindAccount(req.AccountID);
                    acc = NewAccount(store, 2, social.Name, social.LastName, social.Email, guest?.LanguageID, guest?.Account.DefaultCurrencyID);
                    acc.Account.GoodName = social.GoodName;
                }
                acc.Account.SocialLoginID = social.SchemeID;
                return SignedIn(store, ctx, acc, req.FirebaseToken, req.AccountID);
            });

            ApiRoutes.Map<ResetPasswordRequestArgs>(app, "Login/ResetPassword", (req, store, ctx) =>
            {
                var acc = req.UserID > 0 ? store.FindAccount(req.UserID) : store.FindByEmail(req.Username);
                if (acc == null || acc.IsGuest || string.IsNullOrEmpty(acc.Account.Email))
                    return ApiResult.Fail("UserNotFound");
                acc.Password = Guid.NewGuid().ToString("N").Substring(0, 8);
                store.Mails.Add(new SentMail() { To = acc.Account.Email, Subject = "Password reset", Body = "Your new password: " + acc.Password });
                return ApiResult.Ok();
            });
        }

        public const string SessionCookie = "LanneVanSession";

        // The account signed in on the phone that calls, by its session cookie; 0 when none.
        public static int SessionAccount(Store store, HttpContext ctx) =>
            ctx.Request.Cookies.TryGetValue(SessionCookie, out var session) && store.Sessions.TryGetValue(session, out var id) ? id : 0;

        public static string Decode(string base64)
        {
            if (string.IsNullOrEmpty(base64))
                return null;
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        static StoredAccount FindByLogin(Store store, string login) =>
            store.FindByEmail(login) ?? (string.IsNullOrEmpty(login) ? null
                : store.Accounts.FirstOrDefault(x => !x.IsGuest && x.Account.SocialLoginID == login));

        static StoredAccount NewAccount(Store store, int typeId, string name, string surname, string email, int? languageId, int? currencyId)
        {
            var acc = new StoredAccount()
            {
                Account = new AccountModel()
                {
                    ID = store.NextId("Account"),
                    GUID = Guid.NewGuid(),
                    TypeID = typeId,
                    Name = name,
                    SurName = surname,
                    Email = email,
                    DefaultCurrencyID = currencyId,
                    IsAdmin = false
                },
                LanguageID = languageId ?? store.LanguageFor(null).ID,
                UserGroupIDs = store.TypeUserGroups.TryGetValue(typeId, out var groups) ? groups.ToList() : new List<int>()
            };
            store.Accounts.Add(acc);
            return acc;
        }

        // Signs the account in; a guest signing in or up hands over its cart, or adds its lines to the account's, and its favourites.
        static ApiResult SignedIn(Store store, HttpContext ctx, StoredAccount acc, string firebaseToken, int fromAccountId)
        {
            var session = Guid.NewGuid().ToString("N");
            store.Sessions[session] = acc.Account.ID;
            ctx.Response.Cookies.Append(SessionCookie, session);
            var guest = store.FindAccount(fromAccountId);
            if (guest != null && guest.IsGuest && guest != acc)
            {
                if (store.Carts.Remove(guest.Account.ID, out var cart) && store.Carts.TryGetValue(acc.Account.ID, out var earlier))
                    cart.OrderDetail.ForEach(x => BuyingEndpoints.AddItem(store, earlier, x));
                else if (cart != null)
                {
                    cart.CustomerAccountID = acc.Account.ID;
                    cart.CustomerName = CartEndpoints.NameOf(acc.Account);
                    store.Carts[acc.Account.ID] = cart;
                }
                if (store.Favorites.Remove(guest.Account.ID, out var favorites))
                    store.Favorites[acc.Account.ID] = (store.Favorites.TryGetValue(acc.Account.ID, out var own) ? own : new List<int>()).Union(favorites).ToList();
            }
            acc.FirebaseToken = firebaseToken;
            acc.LastLoginDate = DateTime.UtcNow;
            return ApiResult.Ok("UserData", store.UserOf(acc));
        }
    }
}
