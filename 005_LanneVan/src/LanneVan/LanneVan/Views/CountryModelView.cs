/*
 * Lists all countries with one server call that takes no arguments; no page number is passed.
 */
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class CountryModelView : ListModelView<CountryModel>
    {
        public CountryModelView(bool editable)
        {
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetCountries();
        }
    }
}
