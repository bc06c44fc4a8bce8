/*
 * Shows one order's details on the management side. The constructor stores only the order ID. On
 * the first appearance, the page loads the order through an OrderModelView and binds the page to
 * the order and the item list to the view model. It shows the delivery panel only when the order
 * has a shipment, and sizes the list to its item count.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Views;
using Newtonsoft.Json;
using P42.Utils;
using Plugin.Media;
using Syncfusion.ListView.XForms;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Orders
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminOrderDetails : ContentPage
    {

        OrderModel ItemData { get; set; }
        int OrderID { get; set; }
        bool ItemsLoaded { get; set; }
        OrderModelView orderView = new OrderModelView(true);

        public AdminOrderDetails(int OrderID)
        {
            InitializeComponent();

            // Nothing is fetched here; loading waits until OnAppearing runs.
            this.OrderID = OrderID;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            await LoadData();
            
        }


        private async Task LoadData()
        {

            // ItemsLoaded becomes true only at the end of a completed load, so later appearances
            // skip reloading.
            if (!ItemsLoaded)
            {
                await Loader.Show("Loading");
                orderView.OrderID = OrderID;
                await orderView.RefreshData();

                ItemData = orderView.Order;

                BindingContext = orderView.Order;
                Title = MultiLanguage.Translate("Order") + " : " + orderView.Order.TransactionCode;

    

                lstItems.BindingContext = orderView;

                if (orderView.Order.OrderShipment != null)
                {
                    pnlDelivery.IsVisible = true;
                
                }
                else
                {
                    pnlDelivery.IsVisible = false;
                   
                }

                if (orderView.Items != null)
                {
                    var count = orderView.Items.Count;
                    // Sums each row's size and top and bottom spacing, plus 20. For example, 3
                    // items of 100 with spacing 5 and 5 give 300+15+15+20 = 350.
                    lstItems.HeightRequest = lstItems.ItemSize * count + lstItems.ItemSpacing.Bottom * count + lstItems.ItemSpacing.Top * count + 20;
                    lstItems.RefreshView();
                }


                await Loader.Cancel();

                ItemsLoaded = true;
            }

        }

        private async void lstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var item = (CartProductModel)lstItems.SelectedItem;
            var shipment = orderView.Order.OrderShipment;
       

            // Resets the selection after each tap.
            lstItems.SelectedItem = -1;
        }


    }

}
