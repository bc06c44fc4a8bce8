/*
 * Lists feedback entries for an account. The request carries AccountID, the IsAdmin flag, the sort
 * order and the filter as they are set when the fetch runs.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class FeedbackModelView : ListModelView<FeedbackModel>
    {
        public FeedbackModelView(bool editable)
        {
        }

        public int AccountID { get; set; }

        public bool IsAdmin { get; set; }

        public SortRequest SortData { get; set; }

        public FeedbackFilterModel Filter { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetFeedbacks(new GetFeedbackListRequestArgs { AccountID = AccountID, IsAdmin = IsAdmin, SortData = SortData, Filter = Filter });
        }
    }
}
