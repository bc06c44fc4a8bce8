/*
 * Property bags for an app settings request and for reporting one API error model; unset strings
 * stay null.
 */
namespace LanneVan.Models.Request
{
    public class AppSettingsRequest
    {
        public string CulturInfo { get; set; }
        public string Hash { get; set; }
        public string Platform { get; set; }
    }

    public class ApiErrorsRequest
    {
        public AppApiErrorsModel ApiError { set; get; }
    }
}
