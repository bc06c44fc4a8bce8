/*
 * Shows a supplier's tender orders in a Syncfusion list and lets the user search, filter by
 * status, sort and open an order's details. Each time the page appears it reloads the orders for
 * the logged-in supplier, toggles between the list and an empty-orders label, and reapplies the
 * remembered sort choice. The search box and the status dialog both work by setting the one
 * DataSource.Filter delegate, so only one of them is active at a time. Sort and filter choices
 * live in fields and persist while the page instance lives.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Web;
using Tellenex.Xam.Dialogs.Internals;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Views;

namespace LanneVan.Pages.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TenderOrders : ContentPage
    {
        /// <summary>
        /// Captured from the text-changed event so FilterContacts can read the current search text
        /// when the data source re-runs the filter.
        /// </summary>
        private SearchBar searchBar;
        /// <summary>
        /// The sort choice in effect, kept across appearances so OnAppearing reapplies it instead
        /// of the default.
        /// </summary>
        private SortItem sortData { get; set; }
        /// <summary>
        /// The last status picked in the filter dialog; FilterItems matches each order's
        /// StatusOther against its Text.
        /// </summary>
        private FilterItem resFilter { get; set; }
        private SupplierTenderOrderListModelView tenderOrdersView = new SupplierTenderOrderListModelView(false);
        /// <summary>
        /// Stays empty until OnAppearing fills it from the sortable fields of InvestingOrdersModel,
        /// so the sort dialog before then has no options.
        /// </summary>
        private List<SortItem> sortList = new List<SortItem>();
        public TenderOrders()
        {
            InitializeComponent();

            lstTenderOrders.SelectionChanged += LstTenderOrders_SelectionChanged;
        }

        protected async override void OnAppearing()
		{
            base.OnAppearing();
            var loader = await Loader.Show("Loading...");

			tenderOrdersView.SupplierID = App.LoggedUser.Account.SupplierID;

			// The data must be loaded before the item count below is read to decide which view is
			// visible.
			await tenderOrdersView.RefreshData();
			lstTenderOrders.BindingContext = tenderOrdersView;
			if (tenderOrdersView.Items.Count > 0) {
				lblNoActiveOrder.IsVisible = false;
				lstTenderOrders.IsVisible = true;
			}
			else
			{
				lblNoActiveOrder.IsVisible = true;
				lstTenderOrders.IsVisible = false;
			}
            await loader.Cancel();

			// On first appearance sortData is null, so the first field marked IsDefault is applied
			// ascending and remembered; if no field is default, no sort descriptor is set.
			sortList = Utils.GetSortableFields(typeof(InvestingOrdersModel));
			if (sortData != null)
			{
				lstTenderOrders.DataSource.SortDescriptors.Clear();
				var direction = ListSortDirection.Ascending;
				if (sortData.IsDescending) direction = ListSortDirection.Descending;
				lstTenderOrders.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = direction });
			}
			else
			{
				foreach (var item in sortList)
				{
					if (item.IsDefault)
					{
						lstTenderOrders.DataSource.SortDescriptors.Clear();
						lstTenderOrders.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = item.FieldName, Direction = ListSortDirection.Ascending });
						sortData = item;
						break;
					}
				}
			}
			lstTenderOrders.RefreshView();

			// Called after every appearance, once the list is set up.
			NavStack.Clear(this, true);
		}

        private async void LstTenderOrders_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Only the first item added to the selection is used, and it is looked up by index in
            // the data source's items to get the order.
            var removedItems = e.AddedItems;
            var selectedItemIndex = lstTenderOrders.DataSource.Items.IndexOf(removedItems[0]);
            InvestingOrdersModel order = (InvestingOrdersModel)lstTenderOrders.DataSource.Items[selectedItemIndex];
            // The selection is cleared before navigating to the details page for that order.
            lstTenderOrders.SelectedItems.Clear();

            await Navigation.PushAsync(new TenderOrderDetails(order));
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (lstTenderOrders.DataSource != null)
            {
                lstTenderOrders.DataSource.Filter = FilterContacts;
                lstTenderOrders.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// Keeps an order when there is no search text, or when its InvestingCode or Code contains
        /// the text, ignoring case. Any exception, such as a null code, hides the item.
        /// </summary>
        private bool FilterContacts(object obj)
        {
            try
            {
                if (searchBar == null || searchBar.Text == null)
                    return true;

                var refurb = obj as InvestingOrdersModel;
                if (refurb.InvestingCode.ToLower().Contains(searchBar.Text.ToLower()) || refurb.Code.ToLower().Contains(searchBar.Text.ToLower()))
                    return true;

                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        
        private async Task btnOpenFilterClickedAsync(object sender, EventArgs e)
        {
            var Filters = new List<FilterItem>();
            Filters.Add(new FilterItem() { ID = 1, Text = "Waiting Shipment" });
            Filters.Add(new FilterItem() { ID = 2, Text = "Items Shipped" });
            Filters.Add(new FilterItem() { ID = 3, Text = "Items Delivered" });
            Filters.Add(new FilterItem() { ID = 4, Text = "Processing" });
            Filters.Add(new FilterItem() { ID = 6, Text = "Finished" });

            // The dialog opens with the previous status preselected, or with ID 0 when none was
            // chosen.
            if (resFilter != null)
            {
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(Filters, resFilter.ID, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));
            }
            else
            {
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(Filters, 0, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));
            }

            // A null result leaves the current filter delegate untouched but still overwrites
            // resFilter, so FilterItems then lets every item through on its next run.
            if (resFilter != null)
            {
                if (resFilter.ID > 0)
                {
                    if (lstTenderOrders.DataSource != null)
                    {
                        lstTenderOrders.DataSource.Filter = FilterItems;
                        lstTenderOrders.DataSource.RefreshFilter();
                    }
                }
                else {
                    // ID 0 or less clears the filter delegate entirely, which also removes any
                    // active search-text filter.
                    if (lstTenderOrders.DataSource != null)
                    {
                        lstTenderOrders.DataSource.Filter = null;
                        lstTenderOrders.DataSource.RefreshFilter();
                    }
                }
            }

        }
        /// <summary>
        /// Keeps all items when no status is chosen; otherwise needs an exact, case-sensitive match
        /// between StatusOther and the chosen text.
        /// </summary>
        private bool FilterItems(object obj)
        {
            if (resFilter == null)
                return true;
            else if ((obj as InvestingOrdersModel).StatusOther.Equals(resFilter.Text))
                return true;
            return false;
        }

		private async void btnFilter_Clicked(object sender, EventArgs e)
		{
			await btnOpenFilterClickedAsync(new object(), new EventArgs());
		}

		private void btnSort_Clicked(object sender, EventArgs e)
		{
			DoSort(new object(), new EventArgs());
		}

		private async void DoSort(object sender, EventArgs e)
		{
			var res = await Sort.ShowRetain(sortList, sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");
			if (res != null)
			{
				var loader = await Loader.Show("İşleniyor...");

				sortData = res;
				// Status, Warehouse Name, or Supplier ascending get the A_Z icon; Supplier
				// descending gets Z_A; any other field gets the plain sort icon.
				if (sortData.Text == "Status" || sortData.Text == "Warehouse Name" || (sortData.Text == "Supplier" && sortData.IsDescending == false))
					btnSort.Icon = ToolIcon.A_Z;
				else if (sortData.Text == "Status" || sortData.Text == "Warehouse Name" || (sortData.Text == "Supplier" && sortData.IsDescending == true))
					btnSort.Icon = ToolIcon.Z_A;
				else
					btnSort.Icon = ToolIcon.Sort;


				// Replaces any earlier descriptor with one built from the chosen field and
				// direction, the same mapping OnAppearing uses.
				lstTenderOrders.DataSource.SortDescriptors.Clear();
				var direction = ListSortDirection.Ascending;
				if (sortData.IsDescending) direction = ListSortDirection.Descending;
				lstTenderOrders.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = direction });
				lstTenderOrders.RefreshView();

				await Loader.Cancel();
			}
		}
	}
}
