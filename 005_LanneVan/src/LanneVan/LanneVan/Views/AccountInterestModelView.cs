/*
 * Loads the logged-in account's interests as one VariablesModel and splits it into six typed lists
 * exposed as properties. A property change notification is raised for each list. Read then returns
 * all six lists concatenated as the list items, so Items mixes several model types.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views
{
    public class AccountInterestModelView : ListModelView<object>
    {
        public AccountInterestModelView(bool editable)
        {
        }

        public List<PartTypeModel> PartTypes { get; private set; } = new List<PartTypeModel>();

        public List<BrandModel> Brands { get; private set; } = new List<BrandModel>();

        public List<ModelModel> Models { get; private set; } = new List<ModelModel>();

        public List<SubModelModel> SubModels { get; private set; } = new List<SubModelModel>();

        public List<ColorModel> Colors { get; private set; } = new List<ColorModel>();

        public List<QualityTypeModel> QualityTypes { get; private set; } = new List<QualityTypeModel>();

        protected override Task<RestResponseModel> Fetch(int page)
        {
            // Requires App.LoggedUser to be set. The page number is not sent.
            return App.RestBridge.GetAccountInterests(new AccountDetailsRequestArgs { AccountID = App.LoggedUser.AccountID });
        }

        protected override IEnumerable<object> Read(JToken data)
        {
            VariablesModel interests = data.ToObject<VariablesModel>();
            // A list missing from the response becomes empty, so bindings never see null.
            PartTypes = interests.Var_Parttypes ?? new List<PartTypeModel>();
            Brands = interests.Var_Brands ?? new List<BrandModel>();
            Models = interests.Var_Models ?? new List<ModelModel>();
            SubModels = interests.Var_Submodels ?? new List<SubModelModel>();
            Colors = interests.Var_Colors ?? new List<ColorModel>();
            QualityTypes = interests.Var_Qualities ?? new List<QualityTypeModel>();
            // Notifications are raised only after all six lists are assigned, so a handler reading
            // one list sees the others already updated.
            foreach (string name in new[] { nameof(PartTypes), nameof(Brands), nameof(Models), nameof(SubModels), nameof(Colors), nameof(QualityTypes) })
                OnPropertyChanged(name);
            // Item order is part types, brands, models, submodels, colours, then quality types.
            return PartTypes.Cast<object>().Concat(Brands).Concat(Models).Concat(SubModels).Concat(Colors).Concat(QualityTypes);
        }
    }
}
