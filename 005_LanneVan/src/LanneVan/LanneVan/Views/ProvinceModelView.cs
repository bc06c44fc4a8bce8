/*
 * Lists the provinces of one country. Fetch sends the CountryID set on the view, so set it before
 * refreshing.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class ProvinceModelView : ListModelView<ProvinceModel>
    {
        public ProvinceModelView(bool editable)
        {
        }

        public int CountryID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetProvinces(new ProvienceRequest { CountryID = CountryID });
        }
    }
}
