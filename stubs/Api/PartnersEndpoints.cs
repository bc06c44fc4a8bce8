// Stand-in for the LanneVan server: contacts of partner accounts (Employees/*).
using System;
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
        }
    }
}
