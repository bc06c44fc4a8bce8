/*
 * Adds a CompanyPages list of MobilePagesModel to BaseApiResponse's status fields.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class CompanyPermissionsResponse : BaseApiResponse
    {
        public List<MobilePagesModel> CompanyPages { get; set; }
    }
}
