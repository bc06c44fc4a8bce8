/*
 * Loads the current cart as one order and mirrors its products into a bindable collection. Reload
 * picks the store or the customer cart endpoint from the constructor flag and converts the JSON
 * result to an OrderModel. It then refills Items and updates the logged-in user's cart count.
 * Reload raises OnItemsLoaded whether or not the call succeeded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;

namespace LanneVan.Views
{
    public class CartModelView : INotifyPropertyChanged
    {
        OrderModel order;
        readonly bool forStore;

        public event PropertyChangedEventHandler PropertyChanged;
        public event Action OnItemsLoaded;

        public ObservableCollection<CartProductModel> Items { get; } = new ObservableCollection<CartProductModel>();

        public OrderModel Order
        {
            get { return order; }
            // TotalAmount is read from the order, so it is re-announced each time Order is
            // replaced.
            private set { order = value; OnPropertyChanged(); OnPropertyChanged(nameof(TotalAmount)); }
        }

        public decimal TotalAmount
        {
            // Zero until an order has loaded.
            get { return order?.TotalAmount ?? 0; }
        }

        public CartModelView(bool LoadData = true, bool ForStore = false)
        {
            forStore = ForStore;
            if (LoadData)
                _ = Reload();
        }

        public async Task Reload()
        {
            // The store cart is keyed by the user's CompanyID, and the customer cart by
            // App.AccountID.
            var res = forStore ? await App.RestBridge.GetCartForStore(new GetCartItemsRequestArgs() { CustomerID = App.LoggedUser.CompanyID })
                : await App.RestBridge.GetCartForCustomer(new GetCartItemsRequestArgs() { CustomerID = App.AccountID });
            if (res.Success && res.ExpectedObject != null)
            {
                Order = ((JToken)res.ExpectedObject).ToObject<OrderModel>();
                Items.Clear();
                // A missing product list leaves the cart empty instead of throwing.
                foreach (var item in Order.ProductList ?? new List<CartProductModel>())
                    Items.Add(item);
                // With no logged-in user the count is simply not stored.
                if (App.LoggedUser != null)
                    App.LoggedUser.CartItemsCount = Items.Count;
            }
            // Fires even after a failed call; in that case the previous Order and Items stay in
            // place.
            OnItemsLoaded?.Invoke();
        }

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
