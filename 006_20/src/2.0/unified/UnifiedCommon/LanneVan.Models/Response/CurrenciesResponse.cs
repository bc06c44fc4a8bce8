using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// Sistem desteklediği para birimleri
    /// </summary>
    public class CurrenciesResponse : BaseApiResponse
    {
        /// <summary>
        /// All supported currencies; CurrencyResponse carries just one.
        /// </summary>
        public List<CurrencyModel> Currencies { get; set; }
    }
}
