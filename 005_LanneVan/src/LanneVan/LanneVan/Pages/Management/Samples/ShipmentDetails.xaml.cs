/*
 * Shows the details of one sample shipment, read-only. The labels are filled in OnAppearing rather
 * than in the constructor, so they are redrawn with the current ItemData each time the page
 * appears, including after coming back from SampleReceived. The mark-as-received button opens
 * SampleReceived for the same shipment.
 */
using System;
using LanneVan.Models;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Samples
{
    public partial class ShipmentDetails : ContentPage
    {
        private InvestingSampleShipmentsModel ItemData { get; set; }

        public ShipmentDetails(InvestingSampleShipmentsModel itemData)
        {
            ItemData = itemData;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            lblShipmentCode.Text = ItemData.ShipmentCode;
            lblShipmentDate.Text = ItemData.ShipmentDate.ToLongDateString();
            // The status label stays blank until the shipment is received.
            lblShipmentStatus.Text = ItemData.IsReceived ? MultiLanguage.Translate("Samples Received") : "";
            lblShipmentNote.Text = ItemData.ShipmentDetails;
            // The note panel is hidden when the shipment has no details text.
            pnlShipmentNote.IsVisible = !string.IsNullOrEmpty(ItemData.ShipmentDetails);
            lstShipmentProducts.ItemsSource = ItemData.ShipmentProducts;
            // The button shows only for an unreceived shipment when the logged-in account's
            // IsAdmin equals true.
            btnSetAsReceived.IsVisible = !ItemData.IsReceived && App.LoggedUser.Account.IsAdmin == true;
        }

        private async void btnSetAsReceived_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SampleReceived(ItemData));
        }
    }
}
