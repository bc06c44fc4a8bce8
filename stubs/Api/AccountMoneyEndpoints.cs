// Stand-in for the LanneVan server: the languages a user may choose, saving a currency's exchange rate and an account group.
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Microsoft.AspNetCore.Builder;

namespace LanneVan.Api
{
    public static class AccountMoneyEndpoints
    {
        public static void Map(WebApplication app)
        {
            ApiRoutes.Map(app, "Settings/GetLanguages", (store, ctx) => ApiResult.Ok("LangModel", store.Languages));

            ApiRoutes.Map<AddOrEditCurrencyRequestArgs>(app, "Settings/AddOrEditCurrency", (req, store, ctx) =>
            {
                var data = req.Currency;
                if (data == null || string.IsNullOrWhiteSpace(data.Name) || string.IsNullOrWhiteSpace(data.Code) || !(data.Rate > 0))
                    return ApiResult.Fail("InvalidData");
                var currency = req.IsEdit ? store.Currencies.FirstOrDefault(x => x.ID == data.ID) : null;
                if (req.IsEdit && currency == null)
                    return ApiResult.Fail("CurrencyNotFound");
                if (store.Currencies.Any(x => x != currency && string.Equals(x.Code, data.Code.Trim(), System.StringComparison.OrdinalIgnoreCase)))
                    return ApiResult.Fail("CurrencyExists");
                if (currency == null)
                    store.Currencies.Add(currency = new CurrencyModel { ID = store.NewId("Currency", store.Currencies.Select(x => x.ID)) });
                currency.Name = data.Name.Trim();
                currency.Code = data.Code.Trim().ToUpperInvariant();
                currency.CultureInfo = data.CultureInfo;
                currency.Rate = data.Rate;
                return ApiResult.Ok("Currency", Store.Copy<CurrencyModel>(currency));
            });

            ApiRoutes.Map<AddOrEditGroupRequestArgs>(app, "Account/AddOrEditGroup", (req, store, ctx) =>
            {
                var data = req.Group;
                if (data == null || string.IsNullOrWhiteSpace(data.Name) || data.DiscountPercent < 0 || data.DiscountPercent > 100)
                    return ApiResult.Fail("InvalidData");
                var group = req.IsEdit ? store.AccountGroups.FirstOrDefault(x => x.ID == data.ID) : null;
                if (req.IsEdit && group == null)
                    return ApiResult.Fail("GroupNotFound");
                if (store.AccountGroups.Any(x => x != group && string.Equals(x.Name, data.Name.Trim(), System.StringComparison.OrdinalIgnoreCase)))
                    return ApiResult.Fail("GroupExists");
                if (group == null)
                    store.AccountGroups.Add(group = new AccountGroupModel { ID = store.NewId("AccountGroup", store.AccountGroups.Select(x => x.ID)), ParentName = data.ParentName });
                group.Name = data.Name.Trim();
                group.IsDiscountGroup = data.DiscountPercent > 0;
                group.DiscountPercent = data.DiscountPercent;
                return ApiResult.Ok("Group", Store.Copy<AccountGroupModel>(group));
            });
        }
    }
}
