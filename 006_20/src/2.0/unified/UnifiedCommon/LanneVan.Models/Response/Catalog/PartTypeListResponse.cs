/*
 * Adds a PartTypes list of PartTypeModel entries to BaseApiResponse's inherited status fields.
 */
using System.Collections.Generic;
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class PartTypeListResponse : BaseApiResponse
    {
        public List<PartTypeModel> PartTypes { get; set; }
    }
}
