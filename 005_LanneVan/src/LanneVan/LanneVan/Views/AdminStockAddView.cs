/*
 * Holds stock items being added; callers fill Items directly.
 */
using System.Collections.ObjectModel;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class AdminStockAddView
    {
        public ObservableCollection<StockModel> Items { get; } = new ObservableCollection<StockModel>();
    }
}
