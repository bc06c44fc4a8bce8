/*
 * Shows the offers made on one product within one tender and opens the details of whichever offer
 * is tapped. Each time the page appears, the tender ID and product given to the constructor are
 * copied onto the bound model view. The model view then reloads its items, and the page shows
 * either the list or the empty label.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Controls;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductOffers : ContentPage
    {
        InvestingProductModel ItemData { get; set; }
        int TenderID { get; set; }
        AdminTenderProductOffersModelView modelView { get; set; }


        public ProductOffers()
        {
            InitializeComponent();
            modelView = new AdminTenderProductOffersModelView(false);
        }
        public ProductOffers(InvestingProductModel itemData,int tenderID)
        {
            InitializeComponent();
            ItemData = itemData;
            TenderID = tenderID;

            // Set Data Context
            modelView = new AdminTenderProductOffersModelView(false); 
            this.BindingContext = modelView;

            // Hookup Events
            this.lstTenderProducts.SelectionChanged += LstTenderProducts_SelectionChanged;

        }



        protected override async void OnAppearing()
        {
            
            base.OnAppearing();

            await LoadDetails();

        }

        async Task LoadDetails()
        {
            var activity = await Tellenex.Xam.Dialogs.Loader.Show("Loading...");
            // Both IDs are assigned before RefreshData runs, so the refresh sees the current
            // tender and product.
            modelView.TenderID = TenderID; 
            modelView.ProductID = ItemData.InvestingProductID;
            await modelView.RefreshData();
            // With no items the list is hidden and the no-offers label is shown instead, so
            // exactly one of the two is visible.
            if (modelView.Items.Count > 0)
            {
                lstTenderProducts.IsVisible = true;
                lblNoProducOffers.IsVisible = false;
            }
            else
            {
                lstTenderProducts.IsVisible = false;
                lblNoProducOffers.IsVisible = true;
            }
            activity.Cancel();
           

        }



        async void LstTenderProducts_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Only the first added item is used, and its index in the data source picks the offer
            // to open.
            var addedItemsIndex = lstTenderProducts.DataSource.Items.IndexOf(e.AddedItems[0]);
            var item = (InvestingProductOfferModel)lstTenderProducts.DataSource.Items[addedItemsIndex];

            // The details page receives a new model that holds only the offer ID.
            await Navigation.PushAsync(new OfferDetails(new InvestingOffersModel() { 	ID=item.OfferID }));
                     

        }

    }
}
