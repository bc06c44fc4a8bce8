/*
 * Declares GetNotificationsResponse, adding a list of NotificationsModel to the status fields.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class GetNotificationsResponse : BaseApiResponse
    {
        public List<NotificationsModel> Notifications { get; set; }
    }
}
