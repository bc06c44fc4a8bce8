/*
 * Loads and shows a customer's details page once. It fetches the customer's orders and current
 * cart through App.RestBridge while a loading indicator is shown. Each list is bound to its
 * control, with a fallback label when the list is empty. It then hides the loader, copies the
 * account fields into labels and sorts the orders list. IsLoaded is set only at the very end, so a
 * run that throws before then leaves the page loadable again.
 */
using System;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Customer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerDetails : ContentPage
    {
        private async Task CommonSetup()
        {
            // The guard means later appearances of the page never refetch or re-sort.
            if (IsLoaded)
            {
                return;
            }
            var loader = await Loader.Show(MultiLanguage.Translate("Loading"));

            // The two requests are awaited one after the other, orders first. Asking for page 1
            // with PageSize 999 puts up to 999 orders in a single page.
            var ordersResponse = await App.RestBridge.GetOrdersForCustomer(new GetOrdersRequestArgs()
                { CustomerID = ((AccountModel)CustomerData).ID, CurrentPage = 1, PageSize = 999 });
            var cartItemResponse = await App.RestBridge.GetCartForCustomer(new GetCartItemsRequestArgs()
                { 
                    CustomerID = ((AccountModel)CustomerData).ID  
                });
            if (cartItemResponse.Success)
            {
                // The payload is treated as a JToken and converted, so its JSON shape must match
                // OrderModel.
                var cart = ((JToken) cartItemResponse.ExpectedObject).ToObject<OrderModel>();
                if (cart != null)
                {
                    // The source is bound before the count check, so an empty list is still
                    // attached, just hidden.
                    lstCartItems.ItemsSource = cart.OrderDetail;
                    if (cart.OrderDetail.Count > 0)
                    {
                        lstCartItems.IsVisible = true;
                        lblNocart.IsVisible = false;
                    }
                    else
                    {
                        lstCartItems.IsVisible = false;
                        lblNocart.IsVisible = true;
                    }
                }
                else
                {
                    lstCartItems.IsVisible = false;
                    lblNocart.IsVisible = true;
                }
            }
            else
            {
                await Toast.Show("Internal Error #CD74");
            }



            // Both success and a non-null payload are required before the orders are converted.
            if (ordersResponse.Success && ordersResponse.ExpectedObject != null)
            {
                var orders = ((JToken) ordersResponse.ExpectedObject).ToObject<OrdersPageModel>();
                lstCustomerOrders.ItemsSource = orders.Orders;
                if (orders.Orders.Count > 0)
                {
                    lstCustomerOrders.IsVisible = true;
                    lblNoOrders.IsVisible = false;
                }
                else
                {
                    lstCustomerOrders.IsVisible = false;
                    lblNoOrders.IsVisible = true;
                }

            }
            else
            {
                await Toast.Show("Internal Error #CD96");
            }


            if (!cartItemResponse.Success)
            {
                await Toast.Show("Internal Error #120");
            }


            await loader.Cancel();

            lblCustomerName.Text = ((AccountModel) CustomerData).Name;
            lblCustomerTitle.Text = ((AccountModel)CustomerData).Title;
            lblCustomerAddress.Text = ((AccountModel)CustomerData).Address;
            lblCustomerPhone.Text = ((AccountModel) CustomerData).PhoneLand;
            lblCustomerWeChat.Text = ((AccountModel) CustomerData).WeChat;
            lblCustomerEmail.Text = ((AccountModel) CustomerData).Email;
            lblCustomerProvince.Text = ((AccountModel) CustomerData).Provience;
            lblCustomerBazaar.Text = ((AccountModel) CustomerData).Bazaar;
            // The "c" format uses the current culture's currency pattern, so the "US" prefix comes
            // before whatever symbol that culture adds.
            lblCustomerDebit.Text = string.Format("US {0:c}", ((AccountModel) CustomerData).Debit);
            // The sortable fields are read from OrderModel's metadata on every run that passes the
            // guard.
            sortList = LanneVan.Utils.GetSortableFields(typeof(OrderModel));
            if (sortData != null)
            {
                // Clearing first leaves exactly one sort descriptor in place.
                lstCustomerOrders.DataSource.SortDescriptors.Clear();
                ListSortDirection dr = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                {
                    dr = ListSortDirection.Descending;
                }
                lstCustomerOrders.DataSource.SortDescriptors.Add(new SortDescriptor()
                {
                    PropertyName = sortData.FieldName, Direction = dr
                });
            }
            else
            {
                // Only the first field marked IsDefault is used. If no field is marked, the
                // existing descriptors are left untouched and sortData stays null.
                foreach (var item in sortList)
                {
                    if (item.IsDefault)
                    {
                        lstCustomerOrders.DataSource.SortDescriptors.Clear();
                        lstCustomerOrders.DataSource.SortDescriptors.Add(new SortDescriptor()
                        {
                            PropertyName =  item.FieldName, Direction = ListSortDirection.Ascending
                        });
                        // Storing the default in sortData makes it the current sort choice from
                        // now on.
                        sortData = item;
                        break;
                    }
                }

            }
            // The refresh makes the list redraw with the new sort descriptors.
            lstCustomerOrders.RefreshView();
            IsLoaded = true;
        }
    }
}
