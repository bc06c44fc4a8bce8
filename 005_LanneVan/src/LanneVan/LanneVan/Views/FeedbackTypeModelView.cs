/*
 * Lists feedback types. The constructor starts loading without awaiting, so Items fills in after
 * the call completes.
 */
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class FeedbackTypeModelView : ListModelView<FeedbackTypesModel>
    {
        public FeedbackTypeModelView(bool editable)
        {
            _ = RefreshData();
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetFeedbackTypes();
        }
    }
}
