/*
 * Lists the current account's warehouses through the shared list base and, for the warehouse whose
 * ID equals ID, works out which employees are its keepers.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;

namespace LanneVan.Views
{
    public class WarehouseModelView : ListModelView<WarehouseModel>
    {
        public WarehouseModelView(bool editable)
        {
        }

        public int ID { get; set; }

        public ObservableCollection<EmployeeModel> Accounts { get; private set; }

        public ObservableCollection<object> SelectedAccounts { get; } = new ObservableCollection<object>();

        /// <summary>
        /// Loads employees and then warehouses, and selects the employees whose ID appears in the
        /// matched warehouse's Keepers. With no matching warehouse or with null Keepers, nothing is
        /// selected. Accounts has a private setter that raises no notification, so
        /// OnPropertyChanged is called explicitly.
        /// </summary>
        public async Task LoadAccounts()
        {
            var employees = new EmployeeModelView(false) { AccountID = App.AccountID };
            await employees.RefreshData();
            await RefreshData();
            var keepers = Items.FirstOrDefault(x => x.ID == ID)?.Keepers?.Select(x => x.ID).ToList();
            SelectedAccounts.Clear();
            foreach (var e in employees.Items.Where(x => keepers != null && keepers.Contains(x.ID)))
                SelectedAccounts.Add(e);
            Accounts = employees.Items;
            OnPropertyChanged(nameof(Accounts));
        }

        protected override Task<RestResponseModel> Fetch(int page)
        {
            return App.RestBridge.GetWarehouse(new GetWarehouseRequestArgs { AccountID = App.AccountID });
        }
    }
}
