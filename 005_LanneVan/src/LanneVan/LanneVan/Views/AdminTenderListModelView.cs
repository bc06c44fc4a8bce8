/*
 * Tender list filtered by TenderStatus, sent as its numeric value. The page number is not used.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class AdminTenderListModelView : ListModelView<InvestingModel>
    {
        public AdminTenderListModelView(bool editable)
        {
        }

        public TenderStatus TenderStatus { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetTenders(new GetTendersRequestArgs { StatusID = (int)TenderStatus });
        }
    }
}
