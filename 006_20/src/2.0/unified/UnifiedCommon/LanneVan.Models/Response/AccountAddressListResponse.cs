using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// Müşteri Adres Bilgisi Response Arguments
    /// </summary>
    public class AccountAddressListResponse : BaseApiResponse
    {
        /// <summary>
        /// Defaults to null rather than an empty list until assigned.
        /// </summary>
        public List<AccountAddresModel> Addresses { get; set; }
    }
}
