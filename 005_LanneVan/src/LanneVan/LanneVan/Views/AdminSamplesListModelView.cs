/*
 * Investing samples list filtered by status.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class AdminSamplesListModelView : ListModelView<InvestingSamplesModel>
    {
        public AdminSamplesListModelView(bool editable)
        {
        }

        public SampleStatus SampleStatus { get; set; }

        public SampleStatus SampleStatus2 { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            // SampleStatus2 takes precedence unless it is All, in which case SampleStatus is sent.
            // The page number is not used.
            return App.RestBridge.GetSamples(new GetSamplesRequestArgs { StatusID = (int)(SampleStatus2 != SampleStatus.All ? SampleStatus2 : SampleStatus) });
        }
    }
}
