/*
 * Adds a Groups list of AccountGroupModel to BaseApiResponse's status fields.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class AccountGroupsResponse : BaseApiResponse
    {
        public List<AccountGroupModel> Groups { get; set; }
    }
}
