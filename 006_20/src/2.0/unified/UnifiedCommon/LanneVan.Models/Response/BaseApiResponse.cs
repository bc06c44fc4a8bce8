namespace LanneVan.Models.Response
{
    public class BaseApiResponse
    {
        /// <summary>
        /// İşlemin başarı durumunu verir...
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// 0: Başarılı kayıtlı bilgisi, -1: Kayıtsız ancak gerçek bilgi
        /// İşlem başarısız sadece success true ise geçerli olur. eğer success false ise başarıız olur..
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// de-tr : tr olacak türkçe hatalar için
        /// de-en: en olacak ingilizce hatalar için
        /// en-de: de olacak almanca hatalar için
        /// </summary>
        public string StatusDesc { get; set; }
        public string StatusEx { get; set; }
    }
}
