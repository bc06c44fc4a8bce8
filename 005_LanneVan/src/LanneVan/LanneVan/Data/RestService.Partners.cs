using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Data
{
    public partial class RestService
    {
        public async Task<RestResponseModel> GetEmployees(EmployeeListRequest ItemData)
        {
            return await CallApiWithResponse("Employees/GetEmployees", ItemData, "Employees");
        }

        public async Task<RestResponseModel> AddOrEditEmployee(AddOrEditEmployeeRequest ItemData)
        {
            return await CallApiWithResponse("Employees/AddOrEditEmployee", ItemData, "Employee");
        }
    }
}
