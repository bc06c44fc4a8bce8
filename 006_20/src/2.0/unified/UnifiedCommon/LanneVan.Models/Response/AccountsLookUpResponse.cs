using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    /// <summary>
    /// Eperten ve Tedarikçi Listeleme Response Arguments
    /// </summary>
    public class SupplierAndResellerListResponseArgs : BaseApiResponse
    {
        public List<AccountModel> Accounts { get; set; }
    }
}
