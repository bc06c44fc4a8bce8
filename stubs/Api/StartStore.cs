// Stand-in for the LanneVan server: invitation codes that a signed-in user accepts to join an account.
using System.Collections.Generic;

namespace LanneVan.Api
{
    public class Invitation
    {
        public string Code { get; set; }
        public int AccountID { get; set; }
        public int? AcceptedBy { get; set; }
    }

    public partial class SeedData
    {
        public List<Invitation> Invitations { get; set; } = new List<Invitation>();
    }
}
