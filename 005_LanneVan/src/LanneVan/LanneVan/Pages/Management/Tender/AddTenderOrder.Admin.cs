/*
 * Lets an admin turn a supplier's tender offer into an order delivered to a chosen warehouse. The
 * constructor shows the offer code, the supplier and the products, and computes the total. When
 * the page first appears, it loads the tender's name and code and the warehouse choices. Saving
 * checks the warehouse, the product list, the quantities and the total, in that order. It then
 * sends one request built from the offer and its products, and opens the tender orders page on
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Tender
{
    public partial class AddTenderOrder : ContentPage
    {
        InvestingOffersModel Offer { get; set; }

        /// <summary>
        /// Never null. An offer without products yields an empty list, and a new one is created on
        /// each read in that case.
        /// </summary>
        List<InvestingOffersProductsModel> Products => Offer.OfferProducts ?? new List<InvestingOffersProductsModel>();

        /// <summary>
        /// Sum of count times offer price, with a missing price counted as zero. For example, 3
        /// items at 2.50 plus 2 items with no price gives 7.50.
        /// </summary>
        decimal Total => Products.Sum(p => p.ItemCount * (p.OfferPrice ?? 0));

        public AddTenderOrder(InvestingOffersModel offer)
        {
            Offer = offer;
            InitializeComponent();
            lblOfferCode.Text = offer.OfferCode;
            lblSupplierName.Text = offer.SupplierName;
            lstOfferProducts.ItemsSource = Products;
            // Formatted with two decimals, so 7.5 shows as "7.50".
            lblTotal.Text = Total.ToString("0.00");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // A warehouse list that is already loaded means the page has appeared before, so both
            // requests are skipped. If the warehouse request failed, both requests run again the
            // next time the page appears.
            if (cmbWarehouse.ItemsSource != null)
                return;
            var tender = await App.RestBridge.GetTenderDetails(new GetTenderDetailsRequestArgs { TenderID = Offer.InvestingID, ForAdmin = true });
            if (tender.Success)
            {
                lblTenderName.Text = ((InvestingModel)tender.ExpectedObject).Name;
                lblInvestingCode.Text = ((InvestingModel)tender.ExpectedObject).InvestingCode;
            }
            var warehouses = await App.RestBridge.AdminGetWarehouse(new GetWarehouseRequestArgs { AccountID = App.AccountID });
            if (warehouses.Success)
                cmbWarehouse.ItemsSource = ((JToken)warehouses.ExpectedObject).ToObject<List<WarehouseModel>>();
        }

        async void btnSave_Clicked(object sender, EventArgs e)
        {
            if (cmbWarehouse.SelectedItem == null)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("Oops", "Please select the warehouse for delivery.", "OK");
                return;
            }
            if (Products.Count == 0)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("Oops", "You should add at least one product in the order.", "OK");
                return;
            }
            if (Products.Any(p => p.ItemCount <= 0))
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("Oops", "You cannot order zero or negative quanity of a product.", "OK");
                return;
            }
            // Catches, for example, orders whose prices are all missing, since a missing price
            // counts as zero.
            if (Total == 0)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("Oops", "The order total cannot be zero.", "OK");
                return;
            }
            // Disabled during the request so a second tap cannot start another save. It is enabled
            // again whatever the result.
            btnSave.IsEnabled = false;
            var activity = await Loader.Show("Loading...");
            var res = await App.RestBridge.AddNewInvestingOrder(new NewInvestingOrderRequestArgs
            {
                InvestingID = Offer.InvestingID,
                InvestingOfferID = Offer.ID,
                SupplierID = Offer.SupplierID,
                CreatedBy = App.LoggedUser.AccountID,
                Note = txtOrderNote.Text,
                WareHouseID = ((WarehouseModel)cmbWarehouse.SelectedItem).ID,
                TotalItems = Products.Sum(p => p.ItemCount),
                TotalPrice = Total,
                InvestingOrderProducts = Products.Select(p => new InvestingOrderProductsModel { InvestingProductID = p.InvestingProductID, OrderName = p.OrderName, ProductName = p.OrderName }).ToList()
            });
            await activity.Cancel();
            btnSave.IsEnabled = true;
            // On failure the page stays open with the server's message, so the user can retry.
            if (res.Success)
            {
                await Toast.Show("Operation Succeed");
                await Navigation.PushAsync(new TenderOrders());
            }
            else
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("Oops", res.StatusDesc, "OK");
            }
        }
    }
}
