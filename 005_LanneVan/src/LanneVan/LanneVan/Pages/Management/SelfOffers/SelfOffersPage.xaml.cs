/*
 * Shows supplier self-offer products in a Syncfusion list, with a toolbar toggle between listing
 * every offer and only offers not yet added to products. When the page appears, it loads the data
 * if needed, binds the list and reapplies the filter. The filter predicate counts the items it
 * accepts in lastFilteredCount, and RefreshViews uses that count to show either the list or the
 * empty label. Selecting a row opens that offer's detail page.
 */
using LanneVan.Models;
using LanneVan.Views;
using P42.Utils;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.LocalNotifications;
using Syncfusion.ListView.XForms;

namespace LanneVan.Pages.Management.SelfOffers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelfOffersPage : ContentPage
    {
        /// <summary>
        /// False, the starting mode, hides offers whose IsAddedToProducts is true.
        /// </summary>
        private bool ShowAllOffers { get; set; } = false;
        SupplierSOPsView viewSOPs = new SupplierSOPsView();
        public SelfOffersPage()
        {
            InitializeComponent();
            viewSOPs.IsAdmin = true;
            lstSOPs.SelectionChanged += LstSOPs_SelectionChanged;
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!isLoaded)
                await Load();
            // The list is bound before FilterChanged, which does nothing while the list's
            // DataSource is null.
            lstSOPs.BindingContext = viewSOPs;
            FilterChanged();
            NavStack.Clear(this, true);
        }
        bool isLoaded { get; set; }
        public async Task Load()
        {
            await viewSOPs.RefreshData();
            RefreshViews();
        }

        private async void LstSOPs_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var addedItems = e.AddedItems;
            // Only the first newly selected item is used; it is looked up by index in the data
            // source's items and cast back to the model.
            var ind = lstSOPs.DataSource.Items.IndexOf(addedItems[0]);
            var item = lstSOPs.DataSource.Items[ind] as SupplierSOProductsModel;
            await Navigation.PushAsync(new SelfOfferDetail(item));
        }

        private void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // The button text names the mode the next click switches to, so it is set from the
            // state before the flip.
            if (ShowAllOffers)
                btnFilter.Text = "Show All";
            else
                btnFilter.Text = "Recents";
            ShowAllOffers = !ShowAllOffers;
            FilterChanged();
        }
        void FilterChanged()
        {
            if (lstSOPs.DataSource != null)
            {
                // The count is reset because FilterContacts only increments it. For example, five
                // offers with two already added give 3 in recents mode and 5 in show-all mode.
                lastFilteredCount = 0;
                lstSOPs.DataSource.Filter = FilterContacts;
                lstSOPs.DataSource.RefreshFilter();
                RefreshViews();
            }
        }
        int lastFilteredCount { get; set; }
        bool FilterContacts(object obj)
        {
            if (ShowAllOffers)
            {
                lastFilteredCount++;
                return true;
            }
            else
            {
                if ((obj as SupplierSOProductsModel).IsAddedToProducts)
                    return false;
                else
                {
                    lastFilteredCount++;
                    return true;
                }
            }
        }

        void RefreshViews()
        {
            // A count of zero, including the case where no filter has run yet, hides the list and
            // shows the empty label.
            if (lastFilteredCount == 0)
            {
                lblEmpty.IsVisible = true;
                lstSOPs.IsVisible = false;
            }
            else
            {
                lblEmpty.IsVisible = false;
                lstSOPs.IsVisible = true;
            }

        }
    }
}
