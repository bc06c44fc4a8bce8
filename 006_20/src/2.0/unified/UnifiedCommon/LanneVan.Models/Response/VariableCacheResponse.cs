namespace LanneVan.Models.Response
{
    /// <summary>
    /// Genel Parametre Listesi, main db üzerinde defalarca query çalıştırmamk için bu ve benzeri sorguları tek seferde çalıştırıp cachliyorum
    /// </summary>
    public class VariableCacheResponse : BaseApiResponse
    {
        public VariableCacheModel Cache { get; set; }
    }
}
