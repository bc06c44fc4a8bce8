/*
 * Adds a Colors list of ColorModel to BaseApiResponse's status fields.
 */
using System.Collections.Generic;
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class ColorListResponse : BaseApiResponse
    {
        public List<ColorModel> Colors { get; set; }
    }
}
