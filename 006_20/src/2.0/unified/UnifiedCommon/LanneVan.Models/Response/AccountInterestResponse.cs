using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// Müşteri ilgi alanı Bilgisi Response Arguments
    /// </summary>
    public class AccountInterestResponse : BaseApiResponse
    {
        public List<AccountStreamOptionsModel> Interests { get; set; }
    }
}
