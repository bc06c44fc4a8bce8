namespace LanneVan.Models.Response
{
    /// <summary>
    /// ürün kalite dataları response
    /// </summary>
    public class QualityTypeRespose : BaseApiResponse
    {
        /// <summary>
        /// One quality type, not a list; null until assigned.
        /// </summary>
        public QualityTypeModel QualityType { get; set; }
    }
}
