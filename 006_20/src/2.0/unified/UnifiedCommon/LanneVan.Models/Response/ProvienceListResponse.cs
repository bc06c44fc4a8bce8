/*
 * Adds a Proviences list of ProvinceModel to BaseApiResponse's status fields.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class ProvienceListResponse : BaseApiResponse
    {
        public List<ProvinceModel> Proviences { get; set; }
    }
}
