/*
 * Invitation responses: one returns user data from a check, the other returns an invite code.
 */
namespace LanneVan.Models.Response
{
    public class InvitationCheckResponse : BaseApiResponse
    {
        public UserModel UserData { get; set; }
    }

    public class InviteSuccessResponse : BaseApiResponse
    {
        public string InviteCode { get; set; }
    }
}
