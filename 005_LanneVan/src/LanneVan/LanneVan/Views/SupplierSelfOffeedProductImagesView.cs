/*
 * Holds a bindable collection of supplier product images that callers fill; it loads nothing
 * itself.
 */
using System.Collections.ObjectModel;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class SupplierSelfOffeedProductImagesView
    {
        public ObservableCollection<SupplierSOPImagesModel> Items { get; } = new ObservableCollection<SupplierSOPImagesModel>();
    }
}
