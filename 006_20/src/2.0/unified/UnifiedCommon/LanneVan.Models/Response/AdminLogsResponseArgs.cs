/*
 * A response that carries admin log entries in a list named Stream.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class AdminLogsResponseArgs : BaseApiResponse
    {
        public List<AdminLogsModel> Stream { get; set; }
    }
}
