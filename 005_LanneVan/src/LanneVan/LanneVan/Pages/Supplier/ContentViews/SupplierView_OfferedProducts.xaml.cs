/*
 * Lists the logged-in supplier's offered products from a SupplierSOPsView model and reloads them
 * when an "nspo_Update" message arrives. Picking an item opens its detail page, and the button
 * opens a page for a new offer. The host must call OnAppearing, which loads the data and binds the
 * list.
 */
using LanneVan.Models;
using LanneVan.Pages.Supplier.SelfOffers;
using LanneVan.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Supplier.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplierView_OfferedProducts : ContentView
    {
        SupplierSOPsView viewSOPs = new SupplierSOPsView();

        public SupplierView_OfferedProducts()
        {
            InitializeComponent();

            MessagingCenter.Unsubscribe<Page>(this, "nspo_Update");
            MessagingCenter.Subscribe<Page>(this, "nspo_Update", (sender) =>
            {
                // The message can come from any thread, so the reload runs on the main thread
                // because it touches the list.
                Device.BeginInvokeOnMainThread(async () => {
                    await Load();
                    return;
                });
                return;
            });

            // App.LoggedUser must already be set when this view is built.
            viewSOPs.SupplierAccountID = App.LoggedUser.CompanyID;
            viewSOPs.IsAdmin = false;

            lstOffers.SelectionChanged += LstOffers_SelectionChanged;
        }

        private async void LstOffers_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var addedItems = e.AddedItems;
            // This expects at least one added item and expects the data source items to be
            // SupplierSOProductsModel instances.
            var idx = ((IList<object>)lstOffers.DataSource.Items).IndexOf(addedItems[0]);
            var item = (SupplierSOProductsModel)((IList<object>)lstOffers.DataSource.Items)[idx];

            var detail = new SelfOfferDetail(item);
            await Navigation.PushAsync(detail);
        }

        private bool isLoaded { get; set; }

        public async Task OnAppearing()
        {
            if (!isLoaded)
            {
                await Load();
            }

            // The binding context is set after loading, so the list binds to data that has already
            // been fetched.
            lstOffers.BindingContext = viewSOPs;
        }

        public async Task Load()
        {
            await viewSOPs.RefreshData();

            lstOffers.RefreshView();
        }

        private async void BtnBlueButton_Clicked(object sender, EventArgs e)
        {
            var page = new NewSelfProductOffer();
            // Passing false pushes the page without animation.
            await Navigation.PushAsync(page, false);
        }
    }
}
