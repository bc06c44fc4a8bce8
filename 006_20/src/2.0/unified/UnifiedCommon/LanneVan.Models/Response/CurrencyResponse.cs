namespace LanneVan.Models.Response
{
    /// <summary>
    /// Sistem desteklediği tek bir para birimi
    /// </summary>
    public class CurrencyResponse : BaseApiResponse
    {
        /// <summary>
        /// A single currency; the full set uses CurrenciesResponse.
        /// </summary>
        public CurrencyModel Currency { get; set; }
    }
}
