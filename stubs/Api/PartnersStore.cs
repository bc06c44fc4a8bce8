// Stand-in for the LanneVan server: the contacts (employees) of partner accounts and of the own company.
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;

namespace LanneVan.Api
{
    public partial class SeedData
    {
        public List<EmployeeModel> Employees { get; set; } = new List<EmployeeModel>();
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
