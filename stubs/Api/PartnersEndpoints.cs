// Stand-in for the LanneVan server: contacts of partner accounts (Employees/*).
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class PartnersEndpoints
    {
        public static void Map(WebApplication app)
        {
            ApiRoutes.Map<EmployeeListRequest>(app, "Employees/GetEmployees", (req, store, ctx) =>
            {
                var list = store.Employees.Where(x => req.AccountID == 0 || x.ParentID == req.AccountID).ToList();
                foreach (var e in list)
                    e.SupplierName = store.AccountName(e.ParentID);
                return ApiResult.Ok("Employees", list);
            });

            ApiRoutes.Map<GetEmployeeDetailsRequestArgs>(app, "Employees/GetEmployeeDetails", (req, store, ctx) =>
            {
                var e = store.FindEmployee(req.EmployeeID);
                return e == null ? ApiResult.Fail("EmployeeNotFound") : ApiResult.Ok("Employee", e);
            });

            ApiRoutes.Map<AddOrEditEmployeeRequest>(app, "Employees/AddOrEditEmployee", (req, store, ctx) =>
            {
                var data = req.EmployeeData;
                if (data == null)
                    return ApiResult.Fail("EmployeeDataRequired");
                var e = req.IsEdit ? store.FindEmployee(data.ID) : null;
                if (req.IsEdit && e == null)
                    return ApiResult.Fail("EmployeeNotFound");
                if (req.IsDelete)
                {
                    store.Employees.Remove(e);
                    store.Accounts.Remove(store.FindAccount(e.ID));
                    store.EmployeePermissions.Remove(e.ID);
                    return ApiResult.Ok("Employee", e);
                }
                if (req.IsSuspend || req.UnSuspend)
                {
                    e.IsSuspended = req.IsSuspend;
                    store.FindAccount(e.ID).IsReadOnly = req.IsSuspend;
                    return ApiResult.Ok("Employee", e);
                }
                if (string.IsNullOrWhiteSpace(data.Name) || string.IsNullOrWhiteSpace(data.Email))
                    return ApiResult.Fail("NameAndEmailRequired");
                var other = store.FindByEmail(data.Email);
                if (other != null && (e == null || other.Account.ID != e.ID))
                    return ApiResult.Fail("EmailAlreadyRegistered");
                if (e == null)
                {
                    if (store.FindAccount(data.ParentID ?? 0) == null)
                        return ApiResult.Fail("AccountNotFound");
                    e = new EmployeeModel() { ID = store.NextId("Account"), ParentID = data.ParentID, IsSuspended = false };
                    store.Employees.Add(e);
                    store.Accounts.Add(new StoredAccount()
                    {
                        Account = new AccountModel() { ID = e.ID, GUID = Guid.NewGuid(), TypeID = 6 },
                        Password = Guid.NewGuid().ToString("N").Substring(0, 8),
                        LanguageID = store.FindAccount(data.ParentID.Value).LanguageID
                    });
                }
                e.Name = data.Name.Trim();
                e.SurName = data.SurName;
                e.GoodName = string.IsNullOrWhiteSpace(data.GoodName) ? (e.Name + " " + data.SurName).Trim() : data.GoodName.Trim();
                e.Email = data.Email.Trim();
                e.JobTitle = data.JobTitle;
                e.PhoneLand = data.PhoneLand;
                e.PhoneMobile = data.PhoneMobile;
                e.PhoneWhatsApp = data.PhoneWhatsApp;
                e.WeChat = data.WeChat;
                e.IsDefault = req.IsDefaultContact;
                e.SupplierName = store.AccountName(e.ParentID);
                var acc = store.FindAccount(e.ID).Account;
                acc.Name = e.Name;
                acc.SurName = e.SurName;
                acc.GoodName = e.GoodName;
                acc.Email = e.Email;
                acc.JobTitle = e.JobTitle;
                acc.PhoneLand = e.PhoneLand;
                acc.PhoneMobile = e.PhoneMobile;
                acc.PhoneWhatsApp = e.PhoneWhatsApp;
                acc.WeChat = e.WeChat;
                return ApiResult.Ok("Employee", e);
            });

            ApiRoutes.Map<CheckInvitationEmailRequest>(app, "Employees/CheckInvitationEmailAddress", (req, store, ctx) =>
            {
                if (string.IsNullOrWhiteSpace(req.Email) || !req.Email.Contains("@"))
                    return ApiResult.Fail("InvalidEmail");
                var acc = store.FindByEmail(req.Email);
                return ApiResult.Ok("EmailCheck", new CheckEmailAddressModel() { IsRegistered = acc != null, IsEmployee = acc != null && store.FindEmployee(acc.Account.ID) != null, Account = acc?.Account });
            });

            ApiRoutes.Map<InviteSomeoneRequestArgs>(app, "Employees/InviteSomeone", (req, store, ctx) =>
            {
                var parent = store.FindAccount(req.ParentID);
                if (parent == null)
                    return ApiResult.Fail("AccountNotFound");
                if (string.IsNullOrWhiteSpace(req.NameSurname) || string.IsNullOrWhiteSpace(req.Email) || !req.Email.Contains("@"))
                    return ApiResult.Fail("NameAndEmailRequired");
                if (store.FindByEmail(req.Email) != null)
                    return ApiResult.Fail("EmailAlreadyRegistered");
                var names = req.NameSurname.Trim().Split(new[] { ' ' }, 2);
                var e = new EmployeeModel()
                {
                    ID = store.NextId("Account"),
                    ParentID = parent.Account.ID,
                    Name = names[0],
                    SurName = names.Length > 1 ? names[1] : null,
                    GoodName = req.NameSurname.Trim(),
                    Email = req.Email.Trim(),
                    JobTitle = req.Position,
                    PhoneMobile = req.Phone,
                    IsSuspended = false,
                    IsMMInvited = true,
                    InvitationCode = "TM" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant(),
                    SupplierName = store.AccountName(parent.Account.ID)
                };
                store.Employees.Add(e);
                store.Accounts.Add(new StoredAccount()
                {
                    Account = new AccountModel() { ID = e.ID, GUID = Guid.NewGuid(), TypeID = 6, Name = e.Name, SurName = e.SurName, GoodName = e.GoodName, Email = e.Email, JobTitle = e.JobTitle, PhoneMobile = e.PhoneMobile, InvitationCode = e.InvitationCode, IsMMInvited = true },
                    LanguageID = parent.LanguageID
                });
                store.Invitations.Add(new Invitation() { Code = e.InvitationCode, AccountID = parent.Account.ID });
                store.EmployeePermissions[e.ID] = new EmployeePermissionModel() { CanReceiveNotifications = req.CanReceiveNotifications, EmployeePages = (req.Pages ?? new List<MobilePagesModel>()).Count > 0 ? req.Pages : CompanyPages(store, parent.Account.ID) };
                store.Mails.Add(new SentMail() { To = e.Email, Subject = "Invitation to " + e.SupplierName, Body = "Your invitation code: " + e.InvitationCode });
                return ApiResult.Ok("InvitationCode", e.InvitationCode);
            });

            ApiRoutes.Map<GetCompanyPermissionsRequestArgs>(app, "Employees/GetCompanyPermissions", (req, store, ctx) =>
                store.FindAccount(req.CompanyID) == null ? ApiResult.Fail("AccountNotFound") : ApiResult.Ok("CompanyPages", CompanyPages(store, req.CompanyID)));

            ApiRoutes.Map<GetEmployeePermissionsRequestArgs>(app, "Employees/GetEmployeePermissions", (req, store, ctx) =>
            {
                var e = store.FindEmployee(req.EmployeeAccountID);
                if (e == null)
                    return ApiResult.Fail("EmployeeNotFound");
                if (!store.EmployeePermissions.TryGetValue(e.ID, out var permissions))
                    permissions = new EmployeePermissionModel() { EmployeePages = CompanyPages(store, e.ParentID ?? 0) };
                return ApiResult.Ok("Permissions", permissions);
            });

            ApiRoutes.Map<EditPermissionsRequestArgs>(app, "Employees/EditEmployeePermissions", (req, store, ctx) =>
            {
                var e = store.FindEmployee(req.EmployeeID);
                if (e == null)
                    return ApiResult.Fail("EmployeeNotFound");
                var company = CompanyPages(store, e.ParentID ?? 0);
                var pages = req.SetDefaultPermissions ? company : company.Where(p => (req.Pages ?? new List<MobilePagesModel>()).Any(x => x.ID == p.ID)).ToList();
                if (pages.Count == 0)
                    return ApiResult.Fail("PermissionRequired");
                store.EmployeePermissions[e.ID] = new EmployeePermissionModel() { CanReceiveNotifications = req.CanReceiveNotifications, EmployeePages = pages };
                return ApiResult.Ok();
            });
        }

        static List<MobilePagesModel> CompanyPages(Store store, int companyId)
        {
            var groups = store.FindAccount(companyId)?.UserGroupIDs ?? new List<int>();
            return store.UserGroups.Where(g => groups.Contains(g.GroupID)).SelectMany(g => g.Pages ?? new List<MobilePagesModel>()).GroupBy(p => p.ID).Select(g => g.First()).ToList();
        }
    }
}
