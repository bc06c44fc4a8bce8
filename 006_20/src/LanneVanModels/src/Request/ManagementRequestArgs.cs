/*
 * Request arguments for customer and employee administration: listing, details, add, edit, delete
 * and suspend actions, permissions and warehouse assignment. Each class is a set of
 * auto-properties; action flags default to false, and nested models and lists default to null.
 */
using System.Collections.Generic;

namespace LanneVan.Models.Request
{
    public class GetCustomerListRequestArgs
    {
        public int StatusID { set; get; }
    }

    public class GetCustomerDetailsRequestArgs
    {
        public int CustomerID { get; set; }
        public bool IsAdmin { get; set; }
    }

    public class AddOrEditCustomerRequest
    {
        public CustomerModel CustomerData { set; get; }
        public bool IsEdit { set; get; }
        public bool IsDelete { set; get; }
        /// <summary>
        /// IsSuspend and UnSuspend are separate booleans rather than one state, so both can arrive
        /// true; this class does not resolve that.
        /// </summary>
        public bool IsSuspend { set; get; }
        public bool UnSuspend { set; get; }
        public bool IsSocialLogin { get; set; }
    }

    public class EmployeeListRequest
    {
        public int AccountID { get; set; }
    }

    public class GetEmployeeDetailsRequestArgs
    {
        public int EmployeeID { get; set; }
    }

    public class AddOrEditEmployeeRequest
    {
        public EmployeeModel EmployeeData { get; set; }
        public bool IsDefaultContact { get; set; }
        public bool IsEdit { get; set; }
        public bool IsDelete { get; set; }
        public bool IsSuspend { get; set; }
        public bool UnSuspend { get; set; }
    }

    /// <summary>
    /// Carries the same EmployeeData and IsDefaultContact members as AddOrEditEmployeeRequest,
    /// without its action flags.
    /// </summary>
    public class EditEmployeeRequest
    {
        public EmployeeModel EmployeeData { set; get; }
        public bool IsDefaultContact { get; set; }
    }

    public class GetEmployeePermissionsRequestArgs
    {
        public int EmployeeAccountID { get; set; }
    }

    public class GetCompanyPermissionsRequestArgs
    {
        public int CompanyID { set; get; }
    }

    public class EditPermissionsRequestArgs
    {
        public int EmployeeID { get; set; }
        /// <summary>
        /// SetDefaultPermissions is a flag next to an explicit Pages list; both can be set
        /// together, and the class gives neither precedence.
        /// </summary>
        public bool SetDefaultPermissions { get; set; }
        public bool CanReceiveNotifications { get; set; }
        public List<MobilePagesModel> Pages { get; set; }
    }

    public class EditEmployeeWarehousesRequestArgs
    {
        public int CreatorID { set; get; }
        public int AccountID { get; set; }
        public List<int> WarehouseIDs { get; set; }
    }
}
