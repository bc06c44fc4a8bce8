/*
 * Loads one tender each time the page appears and shows its header, its orders and its offers. The
 * tender ID comes from the page's bound search view model, and the tender is fetched over HTTP and
 * converted into a tender model that backs four labels. That model's fill ID then drives two
 * further lookups, and each result either fills its list or shows an empty-state label. The fields
 * are set in order, so `_searchTender` must be assigned before the fetch reads its tender ID.
 */
using Tellenex.Xam.Dialogs.Page.ViewModels;
using LanneVan.Generics;
using LanneVan.Models;
using LanneVan.Models.Management;
using LanneVan.ViewModels.Management;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TenderDetails : ContentPage
    {
        SearchTenderViewModel _searchTender;

        ListSearchTenderViewModel _tenderDetail;

        Models.Tender _tender;
        List<TenderDetailPriceFillDetail> _priceFillDetails;
        List<TenderDetailOrderFillDetail> _tenderOrderDetails;

        public TenderDetails()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            ShowLoading();

            // An `as` cast leaves this null if the binding context is another type; the fetch then
            // throws inside its try block and an alert is shown.
            _searchTender = BindingContext as SearchTenderViewModel;

            _tenderDetail = await GetSearchTenderViewModelAsync();
            // Null covers no internet, a non-OK status, an unsuccessful response, an empty list or
            // a caught exception; the loader is cleared and nothing is bound.
            if (_tenderDetail == null)
            {
                HasLoading = false;
                return;
            }

            //Tender
            _tender = ObjectOperations.Convert<ListSearchTenderViewModel, Models.Tender>(_tenderDetail);

            lblTenderName.BindingContext = _tender;
            lblTenderDate.BindingContext = _tender;
            lblTenderCode.BindingContext = _tender;
            lblTenderStatus.BindingContext = _tender;

            //TenderOrders
            _tenderOrderDetails = await TenderOperations.GetTenderOrderDetails(int.Parse(_tender.FillId), TagConstants.TAG_ORDER_LABEL);
            // `int.Parse` needs `FillId` to be numeric text or it throws here, outside any try. An
            // empty result hides the list and shows the no-order label instead.
            if (_tenderOrderDetails.Count > 0)
            {
                lstTenderOrders.ItemsSource = _tenderOrderDetails;
                lstTenderOrders.IsVisible = true;
                lblNoOrder.IsVisible = false;
            }
            else
            {
                lstTenderOrders.IsVisible = false;
                lblNoOrder.IsVisible = true;
            }

            _priceFillDetails = await TenderOperations.GetTenderPriceFillDetails(int.Parse(_tender.FillId), TagConstants.TAG_OFFER_LABEL);
            // Offers follow the same show-list-or-empty-label pattern, looked up with the offer
            // tag.
            if (_priceFillDetails.Count > 0)
            {
                lstTenderOffers.ItemsSource = _priceFillDetails;
                lstTenderOffers.IsVisible = true;
                lblNoOfferForTender.IsVisible = false;
            }
            else
            {
                lstTenderOffers.IsVisible = false;
                lblNoOfferForTender.IsVisible = true;
            }

            HasLoading = false;
        }

        private async Task<ListSearchTenderViewModel> GetSearchTenderViewModelAsync()
        {
            try
            {
                // Without internet access no request is made and null is returned without an
                // alert.
                if (AppContext.NetworkStatus == NetworkAccess.Internet)
                {
                    HttpResponseMessage response = await _httpClient.GetAsync(_serviceUrl + $"/api/General/GetSearchTenders?tenderId={_searchTender.Tender.TenderID}");

                    if (response != null && response.StatusCode == HttpStatusCode.OK)
                    {
                        string responseJson = await response.Content.ReadAsStringAsync();

                        ResponseModel responseModel = JsonConvert.DeserializeObject<ResponseModel>(responseJson);


                        // The `Data` payload is turned back into JSON text with `ToString` and
                        // parsed a second time as the tender search result.
                        SearchTender searchTender = JsonConvert.DeserializeObject<SearchTender>(responseModel.Data.ToString());

                        if (responseModel.IsSuccess)
                        {
                            if (searchTender != null && searchTender.SearchTenderList != null && searchTender.SearchTenderList.Count > 0)
                            {
                                // `DistinctBy` keeps the first row for each `TenderID`, so rows
                                // with IDs 7, 7, 9 become 7, 9 and the first row with ID 7 is
                                // returned.
                                var tenderDetail = searchTender.SearchTenderList.DistinctBy(p => p.TenderID).ToList();

                                return tenderDetail[0];
                            }
                        }
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                // The alert title is "HATA" when the language is tr-TR and "ERROR" otherwise.
                await DialogService.AlertAsync(ex.Message, AppContext.Language == "tr-TR" ? "HATA" : "ERROR");

                return null;
            }
        }
    }
}
