/*
 * Response types for supplier screens, each adding one payload to BaseApiResponse: stream entries,
 * supplier accounts, products, types, an invitation code, checked products or SO product lists.
 */
using LanneVan.Models;
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class SupplierStreamResponses : BaseApiResponse
    {
        public List<SupplierStreamModel> Stream { get; set; }
    }

    public class SupplierListResponses : BaseApiResponse
    {
        public List<AccountModel> Suppliers { set; get; }
    }
    public class SupplierResponse : BaseApiResponse
    {
        public AccountModel Supplier { set; get; }
    }

    public class SupplierProductsResponse : BaseApiResponse
    {
        public List<ProductModel> SupplierProducts { get; set; }
    }

    public class SupplierTypesResponse : BaseApiResponse
    {
        public List<SupplierTypeModel> SupplierTypes { get; set; }
    }
    public class SupplierInvitationResponse : BaseApiResponse
    {
        /// <summary>
        /// InviteCode is the only scalar payload among these responses; it is a string that is null
        /// when unset.
        /// </summary>
        public string InviteCode { set; get; }
    }

    public class CheckProductsResponseArgs : BaseApiResponse
    {
        public List<NewProductBaseModel> Products { get; set; }
    }
    public class GetSupplierSPOsResponseArgs : BaseApiResponse
    {
        public List<SupplierSOProductsModel> SOProducts { get; set; }
    }
}
