/*
 * Loads and shows the details of one tender, and routes the user's actions on this page to shared
 * model objects. A load copies the page's tender id, source page id and selected tender type into
 * AppTenderModel and resets its request and offer objects. It then calls the one DetailsFor method
 * that matches the type, or shows a warning when the type is NONE. Button and list taps check
 * SelectedTenderType or the proceed-status list to choose between the status update page, a
 * scan-type popup, and the product or supplier detail pages. Callers must set TmpTenderId,
 * RequestFromPageId and SelectedTenderType before a load, because GetTenderDetailsAsync reads them
 * only when it runs.
 */
#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
#pragma warning disable CS0612 // Type or member is obsolete
using Tellenex.Xam.Dialogs.Enums;

using LanneVan.Controls;
using LanneVan.Models.Management;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LanneVan.Pages.Management.Tender
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TenderDetails : ContentPage
    {
        /// <summary>
        /// Temporary tender id
        /// </summary>
        public int TmpTenderId = 0;
		/// <summary>
		/// Starts as an empty collection, so bindings have a list before anything is loaded.
		/// </summary>
		public ObservableCollection<Catalogue> objCatalogue { set; get; } = new ObservableCollection<Catalogue>();

		public bool IsActiveRefresher { set; get; } = true;

		public TrueFalseEnum IsActivePaging { set; get; } = TrueFalseEnum.True;

		/// <summary>
		/// The expression body builds a new Command on every read, and it calls
		/// GetTenderDetailsAsync with the default blnb of true, so a bound refresh always reloads.
		/// </summary>
		public Command GetTenderDetails => new Command(() => GetTenderDetailsAsync());

		/// <summary>
		/// While this stays NONE, a load only shows the type-not-selected warning.
		/// </summary>
		public TenderTypeEnum SelectedTenderType { set; get; } = TenderTypeEnum.NONE;

		public TenderProceedStatusEnum TenderProceedStatus { set; get; } = TenderProceedStatusEnum.NONE;

		/// <summary>
		/// Copied into AppTenderModel at the start of each load.
		/// </summary>
		public int RequestFromPageId { set; get; } = 0;

		public TenderDetails()
		{
            
			InitializeComponent();
		}

        /// <summary>
        /// Perform refreshing when request the details for tender from webservice
        /// Load tender details, products and suppliers.
        /// </summary>
        /// <param name="blnb">If reload list or lookup items.</param>
        /// <example>
        /// GetTenderDetailsAsync()
        /// </example>
        public async void GetTenderDetailsAsync(bool blnb = true)
        {
            // The model is marked not ready before any field changes or any fetch starts.
            this.AppTenderModel.IsObjectsReady = TrueFalseEnum.False;

            this.AppTenderModel.Id = TmpTenderId;

            this.AppTenderModel.RequestFromPageId = RequestFromPageId;

            // Runs after the id is set but before the type-specific call, so that call starts from
            // fresh Tender objects and not those left by a previous tender.
            ClearCurrentModels();

            this.AppTenderModel.CustPageType = this.SelectedTenderType;

            // At most one branch runs, and a type value not listed here leads to no load and no
            // warning.
            if (this.SelectedTenderType == TenderTypeEnum.TENDER_REQUEST)
            {
                this.AppTenderModel.DetailsForTenderRequest(isReloading: blnb);
            }
            else if (this.SelectedTenderType == TenderTypeEnum.PENDING)
            {
                this.AppTenderModel.DetailsForPendingTender(isReloading: blnb);
            }
            else if (this.SelectedTenderType == TenderTypeEnum.ACTIVE)
            {
                this.AppTenderModel.DetailsForActiveTender(isReloading: blnb);
            }
            else if (this.SelectedTenderType == TenderTypeEnum.EVALUATION)
            {
                this.AppTenderModel.DetailsForEvaluationTender(isReloading: blnb);
            }
            else if (this.SelectedTenderType == TenderTypeEnum.CLOSED)
            {
                this.AppTenderModel.DetailsForClosedTender(isReloading: blnb);
            }
            else if (this.SelectedTenderType == TenderTypeEnum.COMPLETED)
            {
                this.AppTenderModel.DetailsForCompleteTender(isReloading: blnb);
            }
            else if (this.SelectedTenderType == TenderTypeEnum.NONE)
            {
                // The warning text is looked up by tag in the language model.
                this.AppTenderModel.Warning(this.AppLanguageModel.DataByTag("SegmentTypeNotSelectedTag").StringValue);
            }
        }

		/// <summary>
		/// Remove the current oreder details loaded on previous actions.
		/// </summary>
		/// <example>
		/// ClearCurrentModels()
		/// </example>
		public void ClearCurrentModels()
		{
			// Any exception from replacing the two Tender objects is passed to Manage and not
			// rethrown.
			try
			{
				this.AppTenderModel.DetailsRequest = new Models.Management.Tender();
				this.AppTenderModel.DetailsOffer = new Models.Management.Tender();
			}
			catch (Exception ex)
			{
				ex.Manage();
			}
		}

		/// <summary>
		/// Perform display more screens at the end of list
		/// </summary>
		/// <example>
		/// loadTriggerView_LoadMore()
		/// </example>
		private void loadTriggerView_LoadMore(object sender, EventArgs e)
		{
			try
			{
				// When paging is off, reaching the end of the list does nothing. When paging is
				// on, DetailsForNoProducts runs only if the tender has no products.
				if (this.IsActivePaging == TrueFalseEnum.True)
				{
					if (this.AppTenderModel.HasTenderProducts)
					{
					}
					else
					{
						this.AppTenderModel.DetailsForNoProducts();
					}
				}
			}
			catch (Exception ex)
			{
				ex.Manage();
			}
		}

		private void srcbr_TextChanged(object sender, TextChangedEventArgs e)
		{
		}

		private void tbvwTenderDetails_SelectionChanged(object sender, Syncfusion.XForms.TabView.TabSelectionChangedEventArgs e)
		{

		}

		#region EVENTS

		private void btnSetTenderCancel_Clicked(object sender, EventArgs e)
        {
		}
		#endregion

		private async void btnSetTenderComplete_Clicked(object sender, EventArgs e)
		{
            // With more than two statuses, the update page opens at once. With exactly two and the
            // second ProceedType "CLOSE", it also opens. Example: [X, CLOSE] opens the update
            // page, while [X] or [X, Y] shows the scan popup.
            if(this.AppTenderProceedStatusModel.StatusList.Count <= 2)
            {
                if(this.AppTenderProceedStatusModel.StatusList.Count > 1 && this.AppTenderProceedStatusModel.StatusList[1].ProceedType == "CLOSE")
                {
					// The tender id is set before the command runs, so the update page works on
					// this tender.
					this.AppTenderProceedStatusModel.SelectedTenderId = this.AppTenderModel.Id;
					this.AppTenderProceedStatusModel.LaunchUpdateStatusPage.Execute(null);
				}
				else
                {
                    // The scan selection status comes from a settings tag and is set before the
                    // popup appears.
                    this.AppTenderModel.TenderScanSelectionStatus = this.AppSettingsModel.DataByTag("PreferScanProductTrueTag").StringValue;
                    await this.Navigation.PushPopupAsync(this.AppTenderModel.TenderScanTypeLayout);
                }
			}
			else
            {
				// The same id handoff as above, used for status lists longer than two.
				this.AppTenderProceedStatusModel.SelectedTenderId = this.AppTenderModel.Id;
				this.AppTenderProceedStatusModel.LaunchUpdateStatusPage.Execute(null);
			}
		}

		private void btnTenderOrder_Clicked(object sender, EventArgs e)
        {
		}

		private void tbvwDetails_SelectionChanged(object sender, Syncfusion.XForms.TabView.TabSelectionChangedEventArgs e)
		{
		}

		private void lstviewTenderProducts_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
		{
            // Only completed tenders open product details, and taps in other types are ignored.
            if(SelectedTenderType == TenderTypeEnum.COMPLETED)
            {
                Syncfusion.ListView.XForms.SfListView lv = (Syncfusion.ListView.XForms.SfListView)sender;
                // The tapped item is cast directly, so an item that is not a Product throws
                // InvalidCastException.
                Product p = (Product)e.ItemData;
                this.AppTenderProductModel.SelectedTenderProductViewModel = p;
                this.AppTenderProductModel.RequestFromPageId = 1; ////From TENDER_DETAILS
                this.AppTenderProductModel.LaunchTenderProductDetailsPage.Execute(null);
            }
		}

        private void lstviewTenderSuppliers_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // Supplier details open only for closed or completed tenders.
            if (SelectedTenderType == TenderTypeEnum.CLOSED || SelectedTenderType == TenderTypeEnum.COMPLETED)
            {
                Syncfusion.ListView.XForms.SfListView lv = (Syncfusion.ListView.XForms.SfListView)sender;
                // A direct cast, as for products, so an item that is not a Supplier throws.
                Supplier s = (Supplier)e.ItemData;
                this.AppTenderSupplierModel.SelTenderSupplierViewModel = s;
                this.AppTenderSupplierModel.RequestFromPageId = 1; ////From TENDER_DETAILS
                this.AppTenderSupplierModel.LaunchTenderSupplierDetailsPage.Execute(null);
            }
        }

        private void lstviewTenderOffers_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            if (SelectedTenderType == TenderTypeEnum.EVALUATION)
            {
                Syncfusion.ListView.XForms.SfListView lv = (Syncfusion.ListView.XForms.SfListView)sender;
                SupplierOffer offer = (SupplierOffer)lv.SelectedItem;
            }
        }
    }
}
