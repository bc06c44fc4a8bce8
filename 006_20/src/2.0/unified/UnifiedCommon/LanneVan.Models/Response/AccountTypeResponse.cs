/*
 * Adds an AccountTypes list of AccountTypeModel to BaseApiResponse's status fields.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class AccountTypeResponse : BaseApiResponse
    {
        public List<AccountTypeModel> AccountTypes { get; set; }
    }
}
