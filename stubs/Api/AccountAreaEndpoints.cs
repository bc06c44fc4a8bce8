// Stand-in for the LanneVan server: addresses, avatar, locations, notifications, news, FAQ and feedback.
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace LanneVan.Api
{
    public static class AccountAreaEndpoints
    {
        public static void Map(WebApplication app)
        {
            ApiRoutes.Map(app, "Settings/GetCountries", (store, ctx) => ApiResult.Ok("Countries", store.Countries));

            ApiRoutes.Map<ProvienceRequest>(app, "Settings/GetProvinces", (req, store, ctx) =>
                ApiResult.Ok("Proviences", store.Provinces.Where(x => store.ProvinceCountries.TryGetValue(x.ID, out int country) && country == req.CountryID).ToList()));

            ApiRoutes.Map<CityRequest>(app, "Settings/GetCities", (req, store, ctx) =>
                ApiResult.Ok("Cities", store.Cities.Where(x => store.CityProvinces.TryGetValue(x.ID, out int province) && province == req.ProvinceID).ToList()));

            ApiRoutes.Map<GetAccountAddressRequest>(app, "Account/GetAccountAddresses", (req, store, ctx) =>
                ApiResult.Ok("Addresses", store.AddressesOf(req.CustomerID).Select(store.Named).ToList()));

            ApiRoutes.Map<AddOrEditAccountAddressRequest>(app, "Account/AddOrEditAccountAddress", (req, store, ctx) =>
            {
                var data = req.Address;
                var acc = data == null ? null : store.FindAccount(data.AccountID);
                if (acc == null || acc.IsGuest)
                    return ApiResult.Fail("UserNotFound");
                int accountId = acc.Account.ID;
                AccountAddresModel address;
                if (req.IsEdit)
                {
                    address = store.AddressesOf(accountId).FirstOrDefault(x => x.ID == data.ID);
                    if (address == null)
                        return ApiResult.Fail("AddressNotFound");
                    if (req.IsDelete)
                    {
                        address.IsDeleted = true;
                        var rest = store.AddressesOf(accountId);
                        if (address.IsDefault == true && rest.Count > 0 && !rest.Any(x => x.IsDefault == true))
                            rest[0].IsDefault = true;
                        return ApiResult.Ok("Address", address);
                    }
                    if (!req.IsDefault)
                    {
                        if (string.IsNullOrWhiteSpace(data.Address) || data.CountryID == null)
                            return ApiResult.Fail("InvalidAddress");
                        var keep = address.ID;
                        address = Store.Copy<AccountAddresModel>(data);
                        address.ID = keep;
                        store.Addresses[store.Addresses.FindIndex(x => x.ID == keep)] = address;
                    }
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(data.Address) || data.CountryID == null)
                        return ApiResult.Fail("InvalidAddress");
                    address = Store.Copy<AccountAddresModel>(data);
                    address.ID = store.NewId("Address", store.Addresses.Select(x => x.ID));
                    store.Addresses.Add(address);
                }
                address.AccountID = accountId;
                address.IsDeleted = false;
                bool isDefault = req.IsDefault || address.IsDefault == true || !store.AddressesOf(accountId).Any(x => x.IsDefault == true && x != address);
                foreach (var x in store.AddressesOf(accountId))
                    x.IsDefault = isDefault ? x == address : x.IsDefault == true && x != address;
                return ApiResult.Ok("Address", store.Named(address));
            });

            // A preset avatar is kept by name; a photo is kept by the server and its address is returned.
            ApiRoutes.Map<AddPhotoToAccountRequestArgs>(app, "Account/AddPhotoAccount", (req, store, ctx) =>
            {
                var acc = store.FindAccount(req.AccountID);
                if (acc == null || acc.IsGuest)
                    return ApiResult.Fail("UserNotFound");
                var employee = store.FindEmployee(req.AccountID);
                if ((req.IsWeChat || req.IsBusiness) && req.ImageData != null && req.ImageData.Length > 0)
                {
                    if (req.IsWeChat)
                        acc.Account.WeChatPhoto = req.ImageData;
                    if (employee != null && req.IsWeChat)
                        employee.WeChatPhoto = req.ImageData;
                    else if (employee != null)
                        employee.BusinessCard = req.ImageData;
                    return ApiResult.Ok("ImagePath", null);
                }
                if (!string.IsNullOrEmpty(req.Avatar))
                    acc.Account.Avatar = req.Avatar;
                else if (req.ImageData != null && req.ImageData.Length > 0)
                {
                    store.AvatarImages[acc.Account.ID] = req.ImageData;
                    acc.Account.Avatar = (req.ImagePrefixString ?? "/Assets/Avatars/") + acc.Account.ID + ".jpg";
                }
                else
                    return ApiResult.Fail("NoImage");
                return ApiResult.Ok("ImagePath", acc.Account.Avatar);
            });

            ApiRoutes.Map<CurrencyUpdateRequest>(app, "Account/CurrencyUpdate", (req, store, ctx) =>
            {
                var acc = store.FindAccount(req.UserID);
                var currency = store.Currencies.FirstOrDefault(x => x.ID == req.CurrencyID);
                if (acc == null || currency == null)
                    return ApiResult.Fail(acc == null ? "UserNotFound" : "CurrencyNotFound");
                acc.Account.DefaultCurrencyID = currency.ID;
                return ApiResult.Ok("Currency", currency);
            });

            app.MapGet("/Assets/Avatars/{id:int}.jpg", (int id, Store store) =>
            {
                lock (store.Sync)
                    return store.AvatarImages.TryGetValue(id, out var image) ? Results.Bytes(image, "image/jpeg") : Results.NotFound();
            });

            ApiRoutes.Map<GetNotificationRequestArgs>(app, "Notifications/GetNotifications", (req, store, ctx) =>
                ApiResult.Ok("Notifications", store.Notifications.Where(x => x.AccountID == req.AccountID).OrderByDescending(x => x.NotificationDate).ToList()));

            ApiRoutes.Map<SetNotificationRequestArgs>(app, "Notifications/SetNotificationRead", (req, store, ctx) =>
            {
                var notification = store.Notifications.FirstOrDefault(x => x.ID == req.NotificationID);
                if (notification == null)
                    return ApiResult.Fail("NotificationNotFound");
                notification.IsRead = true;
                return ApiResult.Ok();
            });

            ApiRoutes.Map<SetNotificationRequestArgs>(app, "Notifications/SetNotificationDelete", (req, store, ctx) =>
                store.Notifications.RemoveAll(x => x.ID == req.NotificationID) > 0 ? ApiResult.Ok() : ApiResult.Fail("NotificationNotFound"));

            ApiRoutes.Map<GetNewsListRequestArgs>(app, "CustomerService/GetNewsList", (req, store, ctx) =>
                ApiResult.Ok("News", store.News.Where(x => x.UserGroupIDs.Count == 0 || x.UserGroupIDs.Intersect(req.UserGroupIDs ?? new List<int>()).Any())
                    .OrderByDescending(x => x.UpdateDate).Select(x => new NewsModel() { ID = x.ID, Title = x.Title, Content = x.Content, UpdateDate = x.UpdateDate }).ToList()));

            ApiRoutes.Map(app, "CustomerService/GetFaqList", (store, ctx) => ApiResult.Ok("FAQs", store.Faqs));

            ApiRoutes.Map(app, "CustomerService/GetFeedbackTypes", (store, ctx) => ApiResult.Ok("FeedbackTypes", store.FeedbackTypes));

            ApiRoutes.Map<GetFeedbackListRequestArgs>(app, "CustomerService/GetFeedbacks", (req, store, ctx) =>
                ApiResult.Ok("Feedbacks", store.Feedbacks.Where(x => (req.IsAdmin || x.AccountID == req.AccountID)
                    && (req.Filter == null || ((req.Filter.StatusID == 0 || x.StatusID == req.Filter.StatusID) && (req.Filter.TypeID == 0 || x.TypeID == req.Filter.TypeID))))
                    .OrderByDescending(x => x.CreatedDate).ToList()));

            ApiRoutes.Map<GetFeedbackMessagesRequestArgs>(app, "CustomerService/GetFeedbackMessages", (req, store, ctx) =>
            {
                var feedback = store.Feedbacks.FirstOrDefault(x => x.ID == req.FeedbackID);
                return feedback == null ? ApiResult.Fail("FeedbackNotFound") : ApiResult.Ok("FeedbackMessages", feedback.FeedbackMessages);
            });

            ApiRoutes.Map<AddOrEditFeedbackRequestArgs>(app, "CustomerService/AddOrEditFeedback", (req, store, ctx) =>
            {
                var acc = store.FindAccount(req.CreatorID);
                if (acc == null || acc.IsGuest || req.Feedback == null)
                    return ApiResult.Fail("UserNotFound");
                var message = req.FeedbackMessage;
                if (!req.IsMessageOnly && !req.IsEdit && !req.IsDelete)
                {
                    var type = store.FeedbackTypes.FirstOrDefault(x => x.ID == req.Feedback.TypeID);
                    if (string.IsNullOrWhiteSpace(req.Feedback.Title) || type == null || string.IsNullOrWhiteSpace(message?.Message))
                        return ApiResult.Fail("InvalidFeedback");
                    var created = new StoredFeedback()
                    {
                        ID = store.NewId("Feedback", store.Feedbacks.Select(x => x.ID)),
                        AccountID = acc.Account.ID,
                        Title = req.Feedback.Title.Trim(),
                        TypeID = type.ID,
                        FeedbackType = type.Name,
                        StatusID = 1,
                        FeedbackStatus = "Open",
                        CreatorName = req.CreatorName,
                        CreatedDate = DateTime.UtcNow,
                        FeedbackMessages = new List<FeedbackMessagesModel>()
                    };
                    store.Feedbacks.Add(created);
                    created.FeedbackMessages.Add(NewMessage(store, acc, req.CreatorName, message.Message));
                    return ApiResult.Ok("Feedback", created);
                }
                var feedback = store.Feedbacks.FirstOrDefault(x => x.ID == req.Feedback.ID && (x.AccountID == acc.Account.ID || acc.Account.IsAdmin == true));
                if (feedback == null)
                    return ApiResult.Fail("FeedbackNotFound");
                if (req.IsDelete)
                    store.Feedbacks.Remove(feedback);
                else if (req.IsMessageOnly)
                {
                    if (feedback.IsClosed)
                        return ApiResult.Fail("FeedbackClosed");
                    if (string.IsNullOrWhiteSpace(message?.Message))
                        return ApiResult.Fail("EmptyMessage");
                    feedback.FeedbackMessages.Add(NewMessage(store, acc, req.CreatorName, message.Message));
                }
                else
                {
                    var type = store.FeedbackTypes.FirstOrDefault(x => x.ID == req.Feedback.TypeID);
                    if (string.IsNullOrWhiteSpace(req.Feedback.Title) || type == null)
                        return ApiResult.Fail("InvalidFeedback");
                    feedback.Title = req.Feedback.Title.Trim();
                    feedback.TypeID = type.ID;
                    feedback.FeedbackType = type.Name;
                }
                return ApiResult.Ok("Feedback", feedback);
            });
        }

        static FeedbackMessagesModel NewMessage(Store store, StoredAccount acc, string name, string text) => new FeedbackMessagesModel()
        {
            ID = store.NewId("FeedbackMessage", store.Feedbacks.SelectMany(x => x.FeedbackMessages).Select(x => x.ID)),
            CreatorID = acc.Account.ID,
            CreatorName = string.IsNullOrEmpty(name) ? acc.Account.Name : name,
            Message = text.Trim(),
            CreatedDate = DateTime.UtcNow
        };
    }
}
