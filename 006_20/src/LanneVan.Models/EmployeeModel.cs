/*
 * An employee record and a permission set. EmployeeModel carries contact details, status flags and
 * the warehouses assigned to the employee, and EmployeePermissionModel pairs a notification flag
 * with a list of pages.
 */
using System.Collections.Generic;
using Tellenex.Xam.Core.Attributes;

namespace LanneVan.Models
{
    public class EmployeeModel
    {
        [Sortable("Create Date", true)]
        public int ID { get; set; }
        /// <summary>
        /// Nullable, so an employee can have no parent.
        /// </summary>
        public int? ParentID { get; set; }
        [Sortable("Name", false)]
        public string Name { get; set; }
        public string SurName { get; set; }
        public string GoodName { get; set; }
        public string JobTitle { get; set; }
        public string SupplierName { get; set; }
        public string Email { get; set; }
        public string PhoneLand { get; set; }
        public string PhoneMobile { get; set; }
        public string PhoneWhatsApp { get; set; }
        public string WeChat { get; set; }
        public byte[] WeChatPhoto { get; set; }
        public byte[] BusinessCard { get; set; }
        public string InvitationCode { get; set; }
        /// <summary>
        /// IsSuspended is the one nullable flag; the flags after it default to false.
        /// </summary>
        public bool? IsSuspended { get; set; }
        public bool IsMMInvited { get; set; }
        public bool IsMMJoined { get; set; }
        public bool IsAdmin { get; set; }
        public bool IsDefault { get; set; }
        /// <summary>
        /// Uses WarehouseModel, whose Keepers list points the other way, from warehouse to account
        /// records.
        /// </summary>
        public List<WarehouseModel> AssignedWarehouses { get; set; }
    }

    public class EmployeePermissionModel
    {
        public bool CanReceiveNotifications { get; set; }
        public List<MobilePagesModel> EmployeePages { get; set; }
    }
}
