/*
 * Adds a Cities list of CityModel to BaseApiResponse's status fields.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class CityListResponse : BaseApiResponse
    {
        public List<CityModel> Cities { get; set; }
    }
}
