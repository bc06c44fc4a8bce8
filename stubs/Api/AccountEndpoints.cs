// Stand-in for the LanneVan server: Account controller.
using System;
using System.Linq;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class AccountEndpoints
    {
        public static void Map(WebApplication app)
        {
            ApiRoutes.Map<AccountUpdateRequestArgs>(app, "Account/AccountUpdate", (req, store, ctx) =>
            {
                var acc = store.FindAccount(req.UserID);
                if (acc == null || acc.IsGuest)
                    return ApiResult.Fail("UserNotFound");
                var account = acc.Account;
                account.Name = req.FirstName ?? account.Name;
                account.SurName = req.LastName ?? account.SurName;
                account.JobTitle = req.JobTitle ?? account.JobTitle;
                account.PhoneLand = req.PhoneLand ?? account.PhoneLand;
                account.PhoneMobile = req.PhoneMobile ?? account.PhoneMobile;
                account.PhoneWhatsApp = req.PhoneWhatsApp ?? account.PhoneWhatsApp;
                account.WeChat = req.WeChat ?? account.WeChat;
                if (req.IsRemoveReadonly)
                    acc.IsReadOnly = false;
                return ApiResult.Ok();
            });

            ApiRoutes.Map<PasswordChangeRequest>(app, "Account/ChangePassword", (req, store, ctx) =>
            {
                var acc = store.FindAccount(req.UserID);
                if (acc == null || acc.IsGuest)
                    return ApiResult.Fail("UserNotFound");
                string password = LoginEndpoints.Decode(req.Password);
                if (string.IsNullOrEmpty(password))
                    return ApiResult.Fail("InvalidData");
                acc.Password = password;
                return ApiResult.Ok();
            });

            // The user joins the inviting account: its type and groups.
            ApiRoutes.Map<InvitationAcceptRequestArgs>(app, "Account/AcceptInvitation", (req, store, ctx) =>
            {
                var acc = store.FindAccount(req.AccountID);
                if (acc == null || acc.IsGuest)
                    return ApiResult.Fail("UserNotFound");
                var invitation = store.Invitations.FirstOrDefault(x => x.AcceptedBy == null && string.Equals(x.Code, req.InvitationCode?.Trim(), StringComparison.OrdinalIgnoreCase));
                var inviter = invitation == null ? null : store.FindAccount(invitation.AccountID);
                if (inviter == null)
                    return ApiResult.Fail("InvalidInvitationCode");
                invitation.AcceptedBy = acc.Account.ID;
                acc.CompanyID = inviter.Account.ID;
                acc.Account.TypeID = inviter.Account.TypeID;
                acc.UserGroupIDs = inviter.UserGroupIDs.ToList();
                return ApiResult.Ok();
            });
        }
    }
}
