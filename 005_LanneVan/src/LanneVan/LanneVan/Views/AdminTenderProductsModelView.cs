/*
 * Holds a bindable collection of tender products and tells bindings when the whole collection is
 * swapped for another one.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using LanneVan.Models;

namespace LanneVan.Views
{
    public class AdminTenderProductsModelView : INotifyPropertyChanged
    {
        ObservableCollection<InvestingProductModel> items = new ObservableCollection<InvestingProductModel>();

        public AdminTenderProductsModelView(bool editable)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<InvestingProductModel> Items
        {
            get => items;
            // Only replacing the collection raises Items; adds and removes inside it notify
            // through the ObservableCollection itself.
            set { items = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Items))); }
        }
    }
}
