
/*
 * Reseller responses. The detail and general responses each carry one AccountModel named Reseller,
 * and the invitation response carries an invite code string.
 */
namespace LanneVan.Models.Response
{
    public class ResellerDetailResponse : BaseApiResponse
    {
        public AccountModel Reseller { get; set; }
    }

    public class ResellerInvitationResponse : BaseApiResponse
    {
        public string InviteCode { get; set; }
    }

    public class ResellerResponse : BaseApiResponse
    {
        public AccountModel Reseller { get; set; }
    }
}
