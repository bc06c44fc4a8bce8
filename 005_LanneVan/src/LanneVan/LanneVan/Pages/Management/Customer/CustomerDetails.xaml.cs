/*
 * Shows one customer's details page: the constructor stores the customer and hooks tab changes,
 * and every appearance runs loadDetails, which fills the labels, refetches the customer by ID and
 * picks one of three views. An invited customer gets a pull-to-refresh list of their latest
 * orders, a registered one gets cart items, and anyone else sees the invite panel. Sending an
 * invitation marks the held customer invited and runs loadDetails again. The toolbar button and
 * tab handler act only on the first tab, which opens the edit page.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Pages.Management.Orders;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control;
using Syncfusion.SfPullToRefresh.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Extended;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.SfNumericTextBox.XForms;
using LanneVan.Models.Request;

namespace LanneVan.Pages.Management.Customer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerDetails : ContentPage
    {
        #region Layout

        /// <summary>
        /// Starts as the constructor's argument and is replaced by loadDetails with the server's
        /// record of the same ID, so later loads and edits use the fresher copy.
        /// </summary>
        private CustomerModel CustomerData;

        private SortItem sortData { get; set; }

        private bool IsLoaded { get; set; }

        private SearchBar searchBar;

        #endregion

        #region  Constructors



        List<SortItem> sortList = new List<SortItem>();

        public CustomerDetails(CustomerModel CustomerData)
        {
            InitializeComponent();

            // loadDetails reads CustomerData with no null checks, so the page expects a non-null
            // customer.
            if (CustomerData != null)
            {
                this.CustomerData = CustomerData;
                Title = CustomerData.Name;
            }
            tvCustomerDetails.SelectionChanged += TvSupplierDetails_SelectionChanged;
        }
        #endregion

        #region Events

        private void TvSupplierDetails_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            // Only the first tab changes the toolbar text; selecting other tabs leaves whatever
            // text it already had.
            if (tvCustomerDetails.SelectedIndex == 0)
            {
                btnToolbarItem.Text = MultiLanguage.Translate("Edit Details");
            }
        }

        public void btnToolbarMenuClicked(object sender, EventArgs e)
        {
            if (tvCustomerDetails.SelectedIndex == 0)
            {
                // Dummy sender and args are passed because the edit handler ignores both.
                btnEditSupplierClicked(new object(), new EventArgs());

            }
        }

        #endregion

        #region Overrides

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including returns from the edit and order pages, so their
            // changes show up here.
            await loadDetails();
        }
        #endregion

        #region Methods

        private async Task loadDetails()
        {
            //Customer Details
            lblCustomerName.Text = CustomerData.Name;
            // These labels are filled from the data held before the refresh below, so a newer
            // server record shows in them on the next appearance.
            lblCustomerTitle.Text = CustomerData.ContactTitle;
            lblCustomerAddress.Text = CustomerData.Address;
            lblCustomerProvince.Text = CustomerData.Province;
            lblCustomerBazaar.Text = CustomerData.Bazaar;
            // With Telephone "123" and Fax null this shows "123 - ".
            lblCustomerPhone.Text = NullToString(CustomerData.Telephone) + " - " + NullToString(CustomerData.Fax);
            lblCustomerEmail.Text = CustomerData.Email;
            lblCustomerWeChat.Text = CustomerData.WeChat;
            lblCustomerDebit.Text = App.RestBridge.AuthDetails.Culture.NumberFormat.CurrencySymbol + " " + CustomerData.Debit.ToString();


            RestResponseModel<List<CustomerModel>> response = await App.RestBridge.GetCustomersList();
            if (response.Success)
            {
                // The refresh matches by ID; if the fetch fails or no match is found, the held
                // customer stays as it was.
                var data = response.Data.FirstOrDefault(x => x.ID == CustomerData.ID);
                if (data != null)
                {
                    CustomerData = data;
                }
            }


            if (CustomerData.IsMMInvited)
            {
                //already invited
                pnlInvite.IsVisible = false;

                List<OrderModel> customerOrderList = new List<OrderModel>();

                var OrderResponse = await App.RestBridge.GetOrders();
                if (OrderResponse.Success)
                {
                    // Keeps this customer's orders, newest first, at most 20 of them.
                    customerOrderList = OrderResponse.Data.Where(x => x.CustomerAccountID == CustomerData.ID).OrderByDescending(x => x.Created).Take(20).ToList();


                    // Refresh is held at Manual while handlers and templates are wired, then
                    // switched to PullDown at the end.
                    lstCustomerOrders.RefreshMode = ListViewRefreshMode.Manual;
                    lstCustomerOrders.ItemsSource = customerOrderList;
                    // Detaching before attaching keeps each handler attached once, since
                    // loadDetails runs on every appearance and after an invitation.
                    lstCustomerOrders.Refreshing -= RefreshOrders;
                    lstCustomerOrders.Refreshing += RefreshOrders;
                    lstCustomerOrders.LoadMoreOption = LOA;
                    lstCustomerOrders.LoadMore -= LstMovementsLoadMore;
                    lstCustomerOrders.LoadMore += LstMovementsLoadMore;
                    lstCustomerOrders.RefreshMode = ListViewRefreshMode.PullDown;

                    lstCustomerOrders.HeaderTemplate = viewHeader(lstCustomerOrders);
                    lstCustomerOrders.RefreshHeaderTemplate = viewRefreshHeader(lstCustomerOrders);
                    lstCustomerOrders.RefreshContentTemplate = viewRefreshContent(lstCustomerOrders);

                    lblNoOrders.IsVisible = false;
                    lstCustomerOrders.IsVisible = true;
                }
                else
                {
                    // On failure the error goes out through MessagingCenter and the order list
                    // keeps its previous contents.
                    MessagingCenter.Send<App, string>((App)Xamarin.Forms.Application.Current, "API Error", OrderResponse.Message);
                }


            }
            else if (CustomerData.IsMMRegistered)
            {
                //already invited and reistered
                pnlInvite.IsVisible = false;

                String cartTitle = MultiLanguage.Translate("Customer Cart Items");
                var cart = await App.RestBridge.GetCustomerCart(CustomerData.ID);
                if (cart.Success)
                {
                    // Counts distinct products over every order's lines: lines for products A, B
                    // and A across two orders give " - 2".
                    cartTitle += " - " + (cart.Data.Orders.SelectMany(a => a.CartLines).GroupBy(a => a.ProductID).Count());
                }
                tabitemCart.Text = cartTitle;
                lstCartItems.ItemsSource = getCustomerCart(cart.Data);
                lstCartItems.HeaderTemplate = viewCartHeader(lstCartItems);
                lstCartItems.RefreshHeaderTemplate = viewCartRefreshHeader(lstCartItems);
                lstCartItems.RefreshContentTemplate = viewCartRefreshContent(lstCartItems);

                lstCartItems.Refreshing -= RefreshCart;
                lstCartItems.Refreshing += RefreshCart;
                lstCartItems.ItemTapped -= CartItemTapped;
                lstCartItems.ItemTapped += CartItemTapped;

            }
            else
            {
                pnlInvite.IsVisible = true;
            }


        }

        public async void btnEditSupplierClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CustomerEdit(CustomerData));
        }

        public async void btnInviteToMM_Clicked(object sender, EventArgs e)
        {
            // The loader is cancelled before any dialog, whatever the result; a failed send shows
            // nothing further.
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            // The customer's ID is sent as the SupplierAccountID of the request.
            var req = new SupplierIniviationRequestArgs()
            {
                SupplierAccountID = CustomerData.ID
            };

            var res = await App.RestBridge.SendLanneVanInvitation(req);


            await activity.Cancel();
            if (res.Success)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"),
                                        MultiLanguage.Translate("Dialog.InvitationSent"),
                                        MultiLanguage.Translate("Button.OK"));

                // Setting the flag locally and reloading hides the invite panel; the reload still
                // replaces CustomerData with the server's record when one matches, and the branch
                // then follows its flags.
                CustomerData.IsMMInvited = true;
                await loadDetails();
            }

        }

        private string NullToString(string Value)
        {
            // Null and empty both become "", so the phone line never shows null text.
            if (string.IsNullOrEmpty(Value))
                return "";
            else
                return Value;
        }


        private async void lstCustomerOrders_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var selectedOrder = (OrderModel)lstCustomerOrders.SelectedItem;

            // Opens the order page by ID, reading the list's SelectedItem rather than the event
            // args.
            await Navigation.PushAsync(new OrderDetails(selectedOrder.ID));
        }


        #endregion
    }
}
