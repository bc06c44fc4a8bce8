/*
 * Adds a Models list of ModelModel to BaseApiResponse's status fields.
 */
using System.Collections.Generic;
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class ModelListResponse : BaseApiResponse
    {
        public List<ModelModel> Models { get; set; }
    }
}
