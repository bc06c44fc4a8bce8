/*
 * Adds a SubModels list of SubModelModel to BaseApiResponse's status fields.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class SubModelListResponse : BaseApiResponse
    {
        public List<SubModelModel> SubModels { get; set; }
    }
}
