/*
 * Holds supplier products passed in by the caller and counts those not yet in the database.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class AdminSupplierNewProductsModelView
    {
        public AdminSupplierNewProductsModelView(bool load)
        {
        }

        public ObservableCollection<NewProductBaseModel> Items { get; } = new ObservableCollection<NewProductBaseModel>();

        /// <summary>
        /// Recounted on every read, with no change notification of its own.
        /// </summary>
        public int NotFoundCount => Items.Count(x => !x.IsExistsInDb);

        public Task RefreshData(List<NewProductBaseModel> products)
        {
            Items.Clear();
            // A null list just clears the items.
            foreach (var item in products ?? new List<NewProductBaseModel>())
                Items.Add(item);
            return Task.CompletedTask;
        }
    }
}
