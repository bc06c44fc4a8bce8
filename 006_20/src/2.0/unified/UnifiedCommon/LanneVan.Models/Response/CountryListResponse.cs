/*
 * Adds a Countries list of CountryModel to BaseApiResponse's status fields.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class CountryListResponse : BaseApiResponse
    {
        public List<CountryModel> Countries { get; set; }
    }
}
