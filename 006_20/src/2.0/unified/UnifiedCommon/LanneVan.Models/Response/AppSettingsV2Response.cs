/*
 * A response whose only added member is a list of AppSettingsV2Model entries.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// Uygulama parametreleri V2
    /// </summary>
    public class AppSettingsV2Response : BaseApiResponse
    {
        public List<AppSettingsV2Model> SettingsV2 { get; set; }
    }
}
