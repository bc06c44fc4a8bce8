/*
 * Holds stock items for a product shipment screen. Nothing here loads them; callers fill Items.
 */
using System.Collections.ObjectModel;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class AdminProductShipmentModelView
    {
        public AdminProductShipmentModelView(bool editable)
        {
        }

        public ObservableCollection<StockModel> Items { get; } = new ObservableCollection<StockModel>();
    }
}
