// Stand-in for the LanneVan server: Account controller.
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
        }
    }
}
