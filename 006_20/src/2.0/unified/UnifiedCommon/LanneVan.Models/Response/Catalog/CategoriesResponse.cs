/*
 * Adds a Categories list of CategoriesModel to BaseApiResponse's status fields.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class CategoriesResponse : BaseApiResponse
    {
        public List<CategoriesModel> Categories { get; set; }
    }
}
