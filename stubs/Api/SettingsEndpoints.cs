// Stand-in for the LanneVan server: Settings controller (app settings, languages, texts, currencies).
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace LanneVan.Api
{
    public static class SettingsEndpoints
    {
        public static void Map(WebApplication app)
        {
            ApiRoutes.Map<AppSettingsRequest>(app, "Settings/GetAppSettings", (req, store, ctx) =>
                ApiResult.Ok("Settings", new AppSettingsModel()
                {
                    AndroidVersion = int.TryParse(store.Setting("AndroidVersion"), out int android) ? android : 0,
                    IosVersion = int.TryParse(store.Setting("IosVersion"), out int ios) ? ios : 0,
                    IsMandatory = bool.TryParse(store.Setting("IsMandatory"), out bool mandatory) && mandatory
                }));

            ApiRoutes.Map<AppSettingsRequest>(app, "Settings/GetAppSettingsV2", (req, store, ctx) =>
                ApiResult.Ok("SettingsV2", store.Settings));

            ApiRoutes.Map<AppSettingsRequest>(app, "Settings/GetLanguage", (req, store, ctx) =>
                ApiResult.Ok("LangModel", store.LanguageFor(CultureOf(req, ctx))));

            ApiRoutes.Map<AppSettingsRequest>(app, "Settings/GetLanguageData", (req, store, ctx) =>
            {
                var language = store.LanguageFor(CultureOf(req, ctx));
                var fallback = store.LanguageFor(store.Setting("App.Default.Culture"));
                var values = new Dictionary<string, string>();
                foreach (var culture in new[] { fallback.Culture, language.Culture })
                    if (store.Texts.TryGetValue(culture, out var texts))
                        foreach (var text in texts)
                            values[text.Key] = text.Value;
                return ApiResult.Ok("LangData", new LanguageCacheModel() { Culture = language.Culture, Values = values });
            });

            ApiRoutes.Map(app, "Settings/GetCurrencies", (store, ctx) =>
                ApiResult.Ok("Currencies", store.Currencies));
        }

        static string CultureOf(AppSettingsRequest req, HttpContext ctx)
        {
            if (!string.IsNullOrEmpty(req.CulturInfo))
                return req.CulturInfo;
            return ctx.Request.Headers.AcceptLanguage.ToString().Split(',').Select(x => x.Split(';')[0].Trim()).FirstOrDefault(x => x.Length > 0);
        }
    }
}
