/*
 * Keeps the current account's favourite products in a bindable collection. Reload replaces the
 * whole list from the server and flags IsRefreshing while it runs. Adding and removing both go
 * through Update, which asks the server first and touches the local list only after success.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views
{
    public class FavoritesModelView : INotifyPropertyChanged
    {
        bool isRefreshing;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<ProductModel> Items { get; } = new ObservableCollection<ProductModel>();

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { isRefreshing = value; OnPropertyChanged(); }
        }

        public async Task Reload()
        {
            IsRefreshing = true;
            var res = await App.RestBridge.GetCustomerFavorites(new CustomerProductsFiltersRequestArgs() { CustomerID = App.AccountID });
            // On failure or an empty result, the previous items are kept.
            if (res.Success && res.ExpectedObject != null)
            {
                Items.Clear();
                foreach (var item in ((JToken)res.ExpectedObject).ToObject<List<ProductModel>>())
                    Items.Add(item);
            }
            IsRefreshing = false;
        }

        public Task<bool> AddToFavorites(int ProductID)
        {
            return Update(ProductID, false);
        }

        public Task<bool> RemoveFromFavorites(int ProductID)
        {
            return Update(ProductID, true);
        }

        async Task<bool> Update(int ProductID, bool IsRemove)
        {
            // A single endpoint serves both directions; IsRemove selects which one.
            var args = new AddItemToFavoritesRequestArgs() { AccountID = App.AccountID, ProductID = ProductID, IsRemove = IsRemove };
            var res = await App.RestBridge.AddItemToFavorites(args);
            // On a server refusal the local list is left unchanged.
            if (!res.Success)
                return false;
            if (IsRemove)
            {
                // Removes every copy with that ID. ToList takes a snapshot first, because removing
                // while enumerating the live collection would throw.
                foreach (var item in Items.Where(x => x.ID == ProductID).ToList())
                    Items.Remove(item);
            }
            else if (!Items.Any(x => x.ID == ProductID))
            {
                // Uses the product returned by the server if there is one; otherwise the whole
                // list is reloaded.
                if (res.ExpectedObject is JToken product)
                    Items.Add(product.ToObject<ProductModel>());
                else
                    await Reload();
            }
            // True means the server accepted the change, even if the local list was unchanged.
            return true;
        }

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
