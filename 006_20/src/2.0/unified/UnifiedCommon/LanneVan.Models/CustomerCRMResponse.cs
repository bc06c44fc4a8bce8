/*
 * Response envelopes for customers, one holding a list and one a single record. Each adds one
 * member to the status fields of BaseApiResponse.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class CustomerListResponse : BaseApiResponse
    {
        public List<CustomerModel> Customers { get; set; }
    }

    /// <summary>
    /// Firma bilgisi Response Arguments
    /// </summary>
    public class CustomerDetailsResponse : BaseApiResponse
    {
        public CustomerModel Customer { get; set; }
    }
}
