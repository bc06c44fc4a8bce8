/*
 * Lists the comments on the stream set in StreamID. The current App.AccountID is sent as both the
 * account and the viewer.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class MyStream_CommentView : ListModelView<StreamCommentModel>
    {
        public MyStream_CommentView(bool editable)
        {
        }

        public int StreamID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetStreamComments(new CommentStreamRequestArgs { StreamID = StreamID, AccountID = App.AccountID, ViewerAccountID = App.AccountID });
        }
    }
}
