/*
 * Shows a single tender to the logged-in supplier, with its products, the offers made on it and
 * the details of one chosen offer. Each time the page appears it shows a loader and, if it was
 * built with a tender, asks App.RestBridge for that tender's details using the tender ID and the
 * supplier's ID. It then binds the product and offer lists. Choosing an offer fills the detail tab
 * and switches to it, while RefreshEmptyStates swaps between that panel and a placeholder. The two
 * buttons open TenderNewOffer for the loaded tender, or, after confirmation, cancel the chosen
 * offer on the server.
 */
using Forms9Patch;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Models.Response;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LanneVan.Pages.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TenderDetails : ContentPage
    {
        #region ItemData
        /// <summary>
        /// Stays null when the parameterless constructor is used, in which case OnAppearing loads
        /// nothing and only the empty states are set.
        /// </summary>
        private InvestingModel ItemData { get; set; }
        #endregion

        #region ctor
        public TenderDetails()
        {
            InitializeComponent();

            lstTenderProductsOffers.SelectionChanged += LstTenderProductsOffers_SelectionChanged;
        }

        public TenderDetails(InvestingModel ItemData)
        {
            // Assigned before InitializeComponent; the title then shows the tender's code.
            this.ItemData = ItemData;
            InitializeComponent();

            lstTenderProductsOffers.SelectionChanged += LstTenderProductsOffers_SelectionChanged;
            Title = ItemData.InvestingCode;
        }
        #endregion

        #region OnAppearing
        /// <summary>
        /// Runs on every appearance, including returning from a pushed page, so the tender details
        /// are fetched again each time. LoadTenderDeails shows its own loader inside this one, and
        /// each call closes the loader it opened.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var activity = await Loader.Show("Loading...");

            if (ItemData != null)
            {
                await LoadTenderDeails(ItemData);
            }

            // Prepara gli stati di 'Empty' 
            RefreshEmptyStates();

            activity.Cancel();
        }
        #endregion

        #region SelectedTender
        /// <summary>
        /// Holds the tender object returned by the server rather than the one passed to the
        /// constructor. It is the object handed to TenderNewOffer.
        /// </summary>
        InvestingModel SelectedTender { get; set; } = null;
        #endregion

        #region LoadTenderDeails
        async Task LoadTenderDeails(InvestingModel Tender)
        {
            var activity = await Loader.Show("Loading...");

            var args = new GetTenderDetailsRequestArgs
            {
                TenderID = Tender.ID,
                SupplierID = App.LoggedUser.Account.SupplierID
            };

            var getTenderDetailsResponse = await App.RestBridge.GetTenderDetails(args);

            if (getTenderDetailsResponse.Success)
            {
                // The response carries its payload untyped, so it is cast back to the tender model
                // here.
                var tender = ((InvestingModel)getTenderDetailsResponse.ExpectedObject);

                #region Lista prodotti tender
                lstTenderProducts.ItemsSource = tender.Products;
                SelectedTender = tender;

                if (tender.Products != null)
                {
                    var itemCount = tender.Products.Count;

                    // The height is fixed to the rows plus their top and bottom spacing. For
                    // example, 3 items of size 60 with spacing 5 above and 5 below give 180 + 15 +
                    // 15 = 210.
                    lstTenderProducts.HeightRequest =
                        (lstTenderProducts.ItemSize * itemCount) +
                        (lstTenderProducts.ItemSpacing.Bottom * itemCount) +
                        (lstTenderProducts.ItemSpacing.Top * itemCount);

                    lstTenderProducts.RefreshView();
                }
                #endregion

                #region Lista offerte
                // With at least one offer, the list replaces the "no offer" label and is sized the
                // same way as the product list. With none, the label is shown instead.
                if (SelectedTender.Offers.Count > 0)
                {
                    lblNoOffer.IsVisible = false;
                    lstTenderProductsOffers.IsVisible = true;
                    lstTenderProductsOffers.ItemsSource = SelectedTender.Offers;

                    var itemCount = SelectedTender.Offers.Count;
                    lstTenderProductsOffers.HeightRequest =
                        (lstTenderProductsOffers.ItemSize * itemCount) +
                        (lstTenderProductsOffers.ItemSpacing.Bottom * itemCount) +
                        (lstTenderProductsOffers.ItemSpacing.Top * itemCount);

                    lstTenderProductsOffers.RefreshView();
                }
                else
                {
                    lstTenderProductsOffers.IsVisible = false;
                    lblNoOffer.IsVisible = true;
                }
                #endregion

                // The tender ID is stored on the button and cast back to int in
                // btnCreateOfferClicked.
                btnCreateOffer.CommandParameter = tender.ID;
                lblSelectedTenderName.Text = tender.InvestingCode;

                // This panel is only ever made visible here; an empty note leaves it as it was.
                if (!string.IsNullOrEmpty(tender.Note))
                {
                    pnlTenderNote.IsVisible = true;
                    lblTenderNote.Text = tender.Note;
                }

                RefreshEmptyStates();
            }

            activity.Cancel();
        }
        #endregion

        #region selectedOffer
        /// <summary>
        /// Set only by the offer list's selection handler, and read by btnCancelOffer_Clicked to
        /// know which offer to cancel.
        /// </summary>
        InvestingOffersModel selectedOffer { get; set; } = null; // Dichiara l'offerta selezionata
        #endregion

        #region LstTenderProductsOffers_SelectionChanged
        private void LstTenderProductsOffers_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Trova l'offerta selezionata
            var addedItems = e.AddedItems;
            // Looks up the first newly selected item in the list's data source, then takes the
            // item at that position as the chosen offer.
            var currentIndex = lstTenderProductsOffers.DataSource.Items.IndexOf(addedItems[0]);
            selectedOffer = (InvestingOffersModel)lstTenderProductsOffers.DataSource.Items[currentIndex];

            // Aggiorna lo stato del pannello 
            RefreshEmptyStates();

            // Seleziona la tab corrispondente al dettaglio
            tvTenderDetails.SelectedIndex = 1;

            #region Refresh del dettaglio offerta
            // Abilita/Disabilita l'annulla dell'offerta in base allo stato
            if (selectedOffer.StatusID == (int)InvestingOffersModel.OfferStatus.New)
            {
                // Cancelling is offered only while the offer is still in the New status.
                btnCancelOffer.IsVisible = true;
            }
            else
            {
                btnCancelOffer.IsVisible = false;
            }

            // Imposta i parametri di testata dell'offerta
            lblOfferCode.Text = selectedOffer.OfferCode;
            // Uses the default DateTime formatting of the current culture.
            lblOfferDate.Text = selectedOffer.ModifiedDate.ToString();
            lblOfferStatus.Text = selectedOffer.Status;
            #endregion

            // Esegue il binding dei dettagli offerta nel rispettivo pannello
            lstOfferProducts.ItemsSource = selectedOffer.OfferProducts;
            if (selectedOffer.OfferProducts != null)
            {
                var itemCount = selectedOffer.OfferProducts.Count;

                // Sized like the other lists. For example, 2 offer products of size 50 with
                // spacing 4 above and 4 below give 100 + 8 + 8 = 116.
                lstOfferProducts.HeightRequest =
                    (lstOfferProducts.ItemSize * itemCount) +
                    (lstOfferProducts.ItemSpacing.Bottom * itemCount) +
                    (lstOfferProducts.ItemSpacing.Top * itemCount);

                lstOfferProducts.RefreshView();
            }
        }
        #endregion

        #region RefreshEmptyStates
        /// <summary>
        /// Decides only from whether the offer list has a selected item: the detail panel and the
        /// "no offer selected" label are always shown opposite to each other.
        /// </summary>
        private void RefreshEmptyStates()
        {
            if (lstTenderProductsOffers.SelectedItem == null)
            {
                pnlSelectedOfferDetails.IsVisible = false;
                lblNoOfferSelected.IsVisible = true;
            }
            else
            {
                pnlSelectedOfferDetails.IsVisible = true;
                lblNoOfferSelected.IsVisible = false;
            }
        }
        #endregion

        #region btnCreateOfferClicked
        private async void btnCreateOfferClicked(object sender, EventArgs e)
        {
            var paramButton = sender as StateButton;

            var tenderID = (int)paramButton.CommandParameter;

            // Navigates with the tender loaded from the server; the ID read from the button is not
            // passed on.
            await Navigation.PushAsync(new TenderNewOffer(SelectedTender));
        }
        #endregion

        #region btnCancelOffer_Clicked
        private async void btnCancelOffer_Clicked(object sender, EventArgs e)
        {
            // Resolves to true only for the "Yes" choice, so answering "Cancel" leaves the offer
            // untouched.
            var confirm = await Tellenex.Xam.Dialogs.DisplayAlert.Show
                ("Confirm", "You are about to CANCEL an offer you previously made.\r\nThis will cause negative point to your supplier point.\r\nAre you sure?",
                "Yes", "Cancel");

            if (confirm)
            {
                var activity = await Loader.Show("Loading...");

                // Identifies the offer by the selected offer's ID, together with the logged-in
                // supplier's ID.
                var args = new CancelTenderOfferRequestArgs
                {
                    OfferID = selectedOffer.ID,
                    SupplierID = App.LoggedUser.Account.SupplierID
                };

                var cancelOfferResponse = await App.RestBridge.CancelTenderOffer(args);

                // Only a toast reports the outcome; the lists and the selected offer's labels are
                // left as they were until the page is loaded again.
                if (cancelOfferResponse.Success)
                {
                    await Toast.Show("Offer cancelled.", false);
                }
                else
                {
                    await Toast.Show("Operation error, please feedback to administrator!", true);
                }

                // The loader is closed whether the request succeeded or failed.
                activity.Cancel();
            }
        }
        #endregion
    }
}
