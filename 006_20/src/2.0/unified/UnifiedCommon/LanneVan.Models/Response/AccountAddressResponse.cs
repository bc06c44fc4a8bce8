namespace LanneVan.Models.Response
{
    /// <summary>
    /// Müşteri Adres Bilgisi Response Arguments
    /// </summary>
    public class AccountAddressResponse : BaseApiResponse
    {
        /// <summary>
        /// A single address, null until set; the list form is AccountAddressListResponse.
        /// </summary>
        public AccountAddresModel Address { get; set; }
    }
}
