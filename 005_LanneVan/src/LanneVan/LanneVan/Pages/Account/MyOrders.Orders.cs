/*
 * The code behind an orders page loads order data on first appearance and again whenever a Page
 * sends the "common_myorders_update" message. Selecting an order opens its details. A pay button
 * offers the enabled payment types and opens the matching payment page. Typing in a search bar
 * filters the list by transaction code. The searchBar field carries the latest search bar from the
 * text handler to the filter predicate, and IsLoaded keeps later appearances from loading again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Controls;
using LanneVan.Views;
using LanneVan.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Account
{
    public partial class MyOrders : ContentPage
    {
        private OrderListModelView orderView;
        private PaymentTypesModelView paymentTypesView;
        private bool IsLoaded;
        private SortItem sortData { get; set; }
        private List<SortItem> sorttList = new List<SortItem>();
        private SearchBar searchBar;

        public MyOrders()
        {
            InitializeComponent();

            orderView = new OrderListModelView(false);
            paymentTypesView = new PaymentTypesModelView(false);

            this.lstOrders.SelectionChanged += LstOrders_SelectionChanged;

            MessagingCenter.Unsubscribe<Page>(this, "common_myorders_update");
            // The handler starts LoadData on a background task and does not wait for it, so the
            // message sender carries on at once.
            MessagingCenter.Subscribe<Page>(this, "common_myorders_update", (sender) =>
            {
                Task.Run(async () => 
                {
                    await LoadData();
                });
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // IsLoaded becomes true only after the first load completes. Later appearances, such
            // as returning from order details, do not reload, so fresh data then comes only
            // through the update message.
            if(!IsLoaded)
            {
                await LoadData();                
                IsLoaded = true;
            }
            NavStack.Clear(this, true);
        }

        private async void LstOrders_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // The order is read from the list's SelectedItem rather than from the event args, and
            // only its ID is passed to the details page.
            OrderModel o = (OrderModel)this.lstOrders.SelectedItem;
            await Navigation.PushAsync(new Common.Order.OrderDetails(o.ID));
            lstOrders.SelectedItem = -1;
        }

        private void lstItems_BindingContextChanged(object sender, EventArgs e)
        {
            var v = (SfListView)sender;

            if (v.ItemsSource != null)
            {
                var c = ((List<CartProductModel>)v.ItemsSource).Count;
                // Height covers every row plus 25. For example, ItemSize 100, 3 items and spacing
                // of 5 top and 5 bottom give 300 + 15 + 15 + 25 = 355.
                v.HeightRequest = (v.ItemSize * c) + (v.ItemSpacing.Bottom * c) + (v.ItemSpacing.Top * c) + 25;
                v.RefreshView();
            }
        }

        private async void btnPayNowClicked(object sender, EventArgs e)
        {
            Tellenex.Xam.Controls.Button c = sender as Tellenex.Xam.Controls.Button;
            // The button's BindingContext is the order row it sits in, so the payment page
            // receives that order.
            OrderModel itemData = c.BindingContext as OrderModel;

            List<ActionItem> ai = new List<ActionItem>();
            // Only enabled payment types are offered. Each keeps its ID for the switch below, and
            // its name is translated for display.
            foreach (var m in paymentTypesView.Items)
            {
                if (m.IsEnabled)
                {
                    ai.Add(new ActionItem()
                    {
                        ID = m.ID,
                        Text = MultiLanguage.Translate(m.Name)
                    });
                }
            }

            ActionItem ac = await Tellenex.Xam.Dialogs.Action.Show(ai, 0, MultiLanguage.Translate("Payment Type"));
            if (ac != null)
            {

                // IDs 1 to 6 each open their own payment page. Any other ID, or a null result from
                // the dialog, leaves the page as it is.
                switch (ac.ID)
                {
                    case 1: //Account balance
                        await Navigation.PushAsync(new Common.Order.PaymentAccountBalance(itemData));
                        break;
                    case 2: //Credit card
                        await Navigation.PushAsync(new Common.Order.PaymentCreditCard(itemData));
                        break;
                    case 3: //Wire Transfer
                        await Navigation.PushAsync(new Common.Order.PaymentInlWireTransfer(itemData));
                        break;
                    case 4: //Local Bank Transfer
                        await Navigation.PushAsync(new Common.Order.PaymentLocalBankTransfer(itemData));
                        break;
                    case 5: //Cash on Delivery
                        await Navigation.PushAsync(new Common.Order.PaymentCashOnDelivery(itemData));
                        break;
                    case 6: //Pay on Store
                        await Navigation.PushAsync(new Common.Order.PaymentPayOnStore(itemData));
                        break;
                }
            }
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // The sender is stored so that SearchItems can read the current text. The filter is
            // assigned and refreshed on every change.
            searchBar = sender as SearchBar;

            if (this.lstOrders.DataSource != null)
            {
                this.lstOrders.DataSource.Filter = SearchItems;
                this.lstOrders.DataSource.RefreshFilter();
            }
        }

        private bool SearchItems(object obj)
        {
            // With no search bar or null text, every order passes, so the full list shows.
            if (searchBar == null || searchBar.Text == null)
            {
                return true;
            }

            // The match is a case-insensitive substring test on TransactionCode, so "ab" matches
            // "XAB12".
            if ((obj as OrderModel).TransactionCode.ToLower().Contains(searchBar.Text.ToLower()))
            {
                return true;
            }

            return false;
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            DoSort(new object(), new EventArgs());
        }
    }
}
