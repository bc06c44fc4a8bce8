// Stand-in for the LanneVan server: the contacts (employees) of partner accounts and of the own company.
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;

namespace LanneVan.Api
{
    public class OrderShipment
    {
        public int ID { get; set; }
        public int OrderID { get; set; }
        public int ShipmentCompanyID { get; set; }
        public string TrackingCode { get; set; }
        public string Note { get; set; }
        public DateTime ShipmentDate { get; set; }
        public int CreatedBy { get; set; }
        public List<int> StockIDs { get; set; } = new List<int>();
    }

    public partial class SeedData
    {
        public List<EmployeeModel> Employees { get; set; } = new List<EmployeeModel>();
        public List<ShipmentCompanyModel> ShippingCompanies { get; set; } = new List<ShipmentCompanyModel>();
        public List<OrderShipment> OrderShipments { get; set; } = new List<OrderShipment>();
        public Dictionary<int, EmployeePermissionModel> EmployeePermissions { get; set; } = new Dictionary<int, EmployeePermissionModel>();
    }

    public partial class Store
    {
        public EmployeeModel FindEmployee(int id) => Employees.FirstOrDefault(x => x.ID == id);

        public string AccountName(int? id)
        {
            var acc = id.HasValue ? FindAccount(id.Value)?.Account : null;
            return acc == null ? null : string.IsNullOrEmpty(acc.GoodName) ? ((acc.Name ?? "") + " " + (acc.SurName ?? "")).Trim() : acc.GoodName;
        }
    }
}
