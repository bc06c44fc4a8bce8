/*
 * Shows an offer's details to an admin and lets them start an order from it. Every time the page
 * appears, it fetches the offer again, replaces ItemData with the result, and fills the labels and
 * product list. The create-order button is enabled only after that, so the order page receives the
 * fetched copy.
 */
using System;
using LanneVan.Models;
using LanneVan.Models.Request;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Tender
{
    public partial class OfferDetails : ContentPage
    {
        InvestingOffersModel ItemData { get; set; }

        public OfferDetails(InvestingOffersModel itemData)
        {
            ItemData = itemData;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            var res = await App.RestBridge.GetOfferDetails(new GetOfferDetailsRequestArgs { OfferID = ItemData.ID, ForAdmin = true });
            // On failure the message is shown, and the labels and the button keep their current
            // state.
            if (!res.Success)
            {
                await Toast.Show(res.StatusDesc, true);
                return;
            }
            ItemData = (InvestingOffersModel)res.ExpectedObject;
            lblOfferCode.Text = ItemData.OfferCode;
            lblSupplierName.Text = ItemData.SupplierName;
            lblOfferDate.Text = ItemData.ModifiedDate.ToShortDateString();
            lblOfferStatus.Text = ItemData.Status;
            lstOfferProducts.ItemsSource = ItemData.OfferProducts;
            btnCreateOrder.IsEnabled = true;
        }

        async void btnCreateOrder_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AddTenderOrder(ItemData));
        }
    }
}
