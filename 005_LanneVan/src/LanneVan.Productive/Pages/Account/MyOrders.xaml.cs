/*
 * Shows the user's orders and backs the list with a view model that loads orders page by page from
 * Api.GetUserOrders into an Orders collection. The search, reset and load commands share the
 * _ordersPage counter: search and reset set the prefix, put the counter back to zero and run a
 * load. A load at page zero starts a new collection before appending results.
 */
using Tellenex.Xam.Dialogs.Extensions;
using LanneVan.Dialogs;
using LanneVan.Models;
using LanneVan.Services;
using System;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyOrders : ContentPage
    {
        public MyOrders()
        {
            InitializeComponent();
            BindingContext = this;
        }

        private void OnCloseTap(object sender, EventArgs e)
        {
            App.Current.BackOut.Invoke();
        }
    }

    public class OrdersViewModel : BaseViewModel
    {
        private Orders _orders;
        private string _searchPrefix;

        public Orders Orders
        {
            get => _orders;
            set { _orders = value; OnPropertyChanged(); }
        }

        public string SearchPrefix
        {
            get => _searchPrefix; 
            // Only IsSeachDefined is notified here, so this setter does not refresh bindings on
            // SearchPrefix itself.
            set { _searchPrefix = value; OnPropertyChanged(nameof(IsSeachDefined)); }
        }

        public bool IsSeachDefined => !string.IsNullOrWhiteSpace(SearchPrefix) || SearchPrefix == "clear";

        public int PageSize = 10;
        private int _ordersPage = 0;

        /// <summary>
        /// Each read of the property builds a new Cmd, and the parameter is unboxed to int, so it
        /// must be a boxed int order id.
        /// </summary>
        public Cmd OrderTapped => new Cmd((object orderId) =>
        {
            App.Current.AppNav.PushAsync(new OrderDetail((int)orderId));
        });

        // Caricare la prossima pagina (_ordersPage) in Orders
        public Cmd LoadNextOrdersPageCmd => new Cmd(() =>
        {
            // Runs the same steps as loadNextOrdersPage, but on a thread-pool task that the
            // command returns.
            return System.Threading.Tasks.Task.Run(() =>
            {
                if (_ordersPage == 0)
                {
                    Orders = new Orders();
                }

                var orders = Api.GetUserOrders(_ordersPage, PageSize, SearchPrefix);

                if (orders != null)
                {
                    _ordersPage += 1;

                    foreach (var order in orders)
                        Orders.Add(order);
                }
            });
        });

        public Cmd LoadNextOrdersPageCommand => Cmd.From(loadNextOrdersPage);
        private void loadNextOrdersPage()
        {
            // Page zero means a new search or a reset, so a new Orders replaces the old list
            // instead of having results appended to it.
            if (_ordersPage == 0)
            {
                Orders = new Orders();
            }

            var orders = Api.GetUserOrders(_ordersPage, PageSize, SearchPrefix);

            // A null result leaves the counter unchanged, so the next load asks for the same page
            // again.
            if (orders != null)
            {
                _ordersPage += 1;

                foreach (var order in orders)
                    Orders.Add(order);
            }
        }

        public Cmd SearchCmd => new Cmd((txt) =>
        {
            string searchBy = null;

            if (txt != null)
            {
                // Keeps digits only, so "A12-3" becomes "123", which is accepted because its
                // length is 3.
                var res = Regex.Replace(txt.ToString(), "[^0-9]", "");

                if (res.Length <= 4)
                {
                    searchBy = res;
                }
                else
                {
                    // With input such as "123456", searchBy stays null, so the prefix is cleared
                    // and the unfiltered list is reloaded.
                    App.Current.DisplayInfo("Inserisci fino a 4 caratteri");
                }
            }

            SearchPrefix = searchBy;
            _ordersPage = 0;

            LoadNextOrdersPageCommand.Exec();
        });

        public Cmd ResetSearchCmd => new Cmd(() =>
        {
            SearchPrefix = null;
            _ordersPage = 0;

            LoadNextOrdersPageCommand.Exec();
        });

    }
}
