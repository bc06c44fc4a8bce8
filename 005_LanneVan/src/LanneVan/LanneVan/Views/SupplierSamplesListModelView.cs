/*
 * Lists samples for one supplier with one status. The SampleStatus enum value is sent as its
 * integer StatusID.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class SupplierSamplesListModelView : ListModelView<InvestingSamplesModel>
    {
        public SupplierSamplesListModelView(bool ignoreItemTypes)
        {
        }

        public int SupplierID { get; set; }

        public SampleStatus SampleStatus { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetSamplesForSupplier(new GetSupplierSamplesRequestArgs { SupplierID = SupplierID, StatusID = (int)SampleStatus });
        }
    }
}
