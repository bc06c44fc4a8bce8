/*
 * Shows a tender to an admin: its code, name, status, note, products, suppliers, and offer and
 * order counts. The data is reloaded every time the page appears and after each successful status
 * change. Tapping a product opens its offers. The cancel and complete buttons set status 2 or 3
 * after the user confirms.
 */
using System;
using System.Threading.Tasks;
using LanneVan.Models;
using LanneVan.Models.Request;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Tender
{
    public partial class TenderDetails : ContentPage
    {
        readonly int tenderID;

        public TenderDetails(int tenderID)
        {
            this.tenderID = tenderID;
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadData();
        }

        async Task LoadData()
        {
            var res = await App.RestBridge.GetTenderDetails(new GetTenderDetailsRequestArgs { TenderID = tenderID, ForAdmin = true });
            // A failed or empty response leaves the earlier values on screen and shows no message.
            if (!res.Success || res.ExpectedObject == null)
                return;
            var tender = (InvestingModel)res.ExpectedObject;
            lblTenderCode.Text = tender.InvestingCode;
            lblTenderName.Text = tender.Name;
            lblTenderStatus.Text = tender.Status;
            lblTenderNote.Text = tender.Note;
            lstTenderProducts.ItemsSource = tender.Products;
            lstTenderSuppliers.ItemsSource = tender.Suppliers;
            lblOffers.Text = MultiLanguage.Translate("Offers") + ": " + tender.OfferCount;
            lblOrders.Text = MultiLanguage.Translate("Orders") + ": " + tender.OrdersCount;
            // The options panel is visible only while the status ID is 1, so cancel and complete
            // are offered only in that state.
            pnlOptions.IsVisible = tender.StatusID == 1;
        }

        async void lstTenderProducts_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Passes this page's tender ID along with the tapped product.
            await Navigation.PushAsync(new ProductOffers((InvestingProductModel)e.Item, tenderID));
        }

        async void btnSetTenderCancel_Clicked(object sender, EventArgs e)
        {
            await SetStatus(2);
        }

        async void btnSetTenderComplete_Clicked(object sender, EventArgs e)
        {
            await SetStatus(3);
        }

        async Task SetStatus(int statusID)
        {
            // Nothing is sent unless the user confirms.
            if (!await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Confirm"), MultiLanguage.Translate("Dialog.AreYouSure"), MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.Cancel")))
                return;
            var res = await App.RestBridge.SetTenderStatus(new SetTenderStatusRequestArgs { TenderID = tenderID, StatusID = statusID });
            // Reloading after success updates the status label and hides the options once the
            // status is no longer 1.
            if (res.Success)
                await LoadData();
            else
                await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Error"), res.StatusDesc, MultiLanguage.Translate("Button.OK"));
        }
    }
}
