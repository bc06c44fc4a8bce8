/*
 * Lists notifications for the account in AccountID. The request carries only that ID and no page.
 */
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class NotificationsModelView : ListModelView<NotificationsModel>
    {
        public NotificationsModelView(bool editable)
        {
        }

        public int AccountID { get; set; }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetNotifications(new GetNotificationRequestArgs { AccountID = AccountID });
        }
    }
}
