/*
 * A response that lists resellers, each given as an AccountModel.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class ResellerListResponses : BaseApiResponse
    {
        public List<AccountModel> Resellers { get; set; }
    }
}
