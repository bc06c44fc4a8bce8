/*
 * Lists the cities of one province. Fetch sends the ProvinceID set on the view, so set it before
 * refreshing.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class CityModelView : ListModelView<CityModel>
    {
        public CityModelView(bool editable)
        {
        }

        public int ProvinceID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetCities(new CityRequest { ProvinceID = ProvinceID });
        }
    }
}
