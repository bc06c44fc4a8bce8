/*
 * Loads all warehouses and marks the ones assigned to the employee whose ID is set in ID. The full
 * list and the employee's details are fetched one after the other; the assigned IDs then pick
 * matching entries into SelectedWarehouses.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public partial class EmployeeModelView
    {
        public int ID { get; set; }

        public ObservableCollection<WarehouseModel> Warehouses { get; private set; }

        public ObservableCollection<object> SelectedWarehouses { get; } = new ObservableCollection<object>();

        public async Task LoadWarehouses()
        {
            var warehouses = new WarehouseModelView(false);
            await warehouses.RefreshData();
            var res = await App.RestBridge.GetEmployeeDetails(new GetEmployeeDetailsRequestArgs { EmployeeID = ID });
            // If ExpectedObject is not an EmployeeModel, assigned is null and no warehouse is
            // selected.
            var assigned = (res.ExpectedObject as EmployeeModel)?.AssignedWarehouses?.Select(x => x.ID).ToList();
            SelectedWarehouses.Clear();
            // Example: assigned IDs 2 and 5 with warehouses 1, 2 and 3 select only warehouse 2.
            foreach (var w in warehouses.Items.Where(x => assigned != null && assigned.Contains(x.ID)))
                SelectedWarehouses.Add(w);
            // The selection is filled before Warehouses is published and announced.
            Warehouses = warehouses.Items;
            OnPropertyChanged(nameof(Warehouses));
        }
    }
}
