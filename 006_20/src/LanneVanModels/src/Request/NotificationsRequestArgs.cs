/*
 * Three request bags, each holding a single int ID that is 0 when not set.
 */
namespace LanneVan.Models.Request
{
    public class GetNotificationRequestArgs
    {
        public int AccountID { get; set; }
    }

    public class SetNotificationRequestArgs
    {
        public int NotificationID { get; set; }
    }

    public class SendPushTestRequestArgs
    {
        public int AccountID { get; set; }
    }
}
