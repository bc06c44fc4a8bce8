/*
 * Adds one AppSettingsModel, Settings, to BaseApiResponse's status fields.
 */
namespace LanneVan.Models.Response
{
    /// <summary>
    /// Uygulama parametreleri
    /// </summary>
    public class AppSettingsResponse : BaseApiResponse
    {
        public AppSettingsModel Settings { get; set; }
    }
}
