namespace LanneVan.Models.Response
{
    /// <summary>
    /// Adds only CheckEmail to the fields inherited from BaseApiResponse.
    /// </summary>
    public class CheckInvitationEmailResponse : BaseApiResponse
    {
        /// <summary>
        /// Bu email adresine gönderilen davet varsa ve daha önce kayıt olunmamışsa bilgileri veririr
        /// </summary>
        public CheckEmailAddressModel CheckEmail { get; set; }
    }
}
