/*
 * Response envelopes for employees: a list, one employee's details, or one permissions model. Each
 * adds a single payload member to the Success, Status and status description fields of
 * BaseApiResponse.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Response
{
    public class EmployeeListResponse : BaseApiResponse
    {
        public List<EmployeeModel> Employees { get; set; }
    }

    /// <summary>
    /// employee detay arguments
    /// </summary>
    public class GetEmployeeDetailsResponse : BaseApiResponse
    {
        public EmployeeModel Employee { get; set; }
    }

    public class EmployeePermissonsResponse : BaseApiResponse
    {
        public EmployeePermissionModel Permissions { get; set; }
    }
}
