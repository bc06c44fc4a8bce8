/*
 * Shows tender orders in a list that can be searched, filtered by status and sorted. Each time the
 * page appears, it reloads data through its model view and shows either the list or an empty
 * label. It then reapplies the stored sort choice, or the first default field if there is none.
 * Search text and the status dialog each set a predicate on the list's data source, and the source
 * holds only one Filter, so whichever ran last decides which rows show. Tapping a row opens that
 * order's details page.
 */
using System;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using LanneVan.CustomControls;
using LanneVan.Views;
using Newtonsoft.Json;
using Syncfusion.DataSource;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TenderOrders : ContentPage
    {
        /// <summary>
        /// Set once as the binding context; OnAppearing refreshes its Items rather than replacing
        /// it.
        /// </summary>
        private AdminTenderOrdersModelView modelView;
        /// <summary>
        /// Last search bar that raised a text change; SearchItems reads its Text on every filter
        /// pass.
        /// </summary>
        private SearchBar searchBar;
        /// <summary>
        /// Current sort choice; null until the first appearance picks a default or the user applies
        /// one, then kept for later appearances of this page.
        /// </summary>
        private SortItem sortData { get; set; }
        /// <summary>
        /// Last filter dialog result; its ID preselects the dialog next time and its Text is
        /// matched against each row's StatusOther.
        /// </summary>
        private FilterItem resFilter { get; set; }

        /// <summary>
        /// Sortable fields of the order model, rebuilt on each appearance and offered by the sort
        /// dialog.
        /// </summary>
        System.Collections.Generic.List<SortItem> sortList = new System.Collections.Generic.List<SortItem>();

        public TenderOrders()
        {
            InitializeComponent();
            modelView = new AdminTenderOrdersModelView(false);
            BindingContext = modelView;
            lstItems.SelectionChanged += LstItems_SelectionChanged;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var loadinDialog = await Loader.Show("Loading...");

            // Status is reset to All before each reload.
            modelView.OrderStatus = TenderOrderStatus.All;
            await modelView.RefreshData();

            if (modelView.Items.Count > 0)
            {
                lstItems.IsVisible = true;
                lblEmpty.IsVisible = false;
            }
            else
            {
                lstItems.IsVisible = false;
                lblEmpty.IsVisible = true;
            }
            await loadinDialog.Cancel();

            // Rebuilt after loading, but an existing sortData is reapplied as it is rather than
            // looked up in this list.
            sortList = Utils.GetSortableFields(typeof(Models.InvestingOrdersModel));
            // A stored choice keeps its own direction; otherwise the first field flagged IsDefault
            // is applied ascending and remembered, and if none is flagged the descriptors are left
            // unchanged.
            if (sortData != null)
            {
                lstItems.DataSource.SortDescriptors.Clear();
                var direction = Syncfusion.DataSource.ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    direction = Syncfusion.DataSource.ListSortDirection.Descending;
                lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = sortData.FieldName, Direction = direction });
            }
            else
            {
                foreach (var i in sortList)
                {
                    if (i.IsDefault)
                    {
                        lstItems.DataSource.SortDescriptors.Clear();
                        lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = i.FieldName, Direction = Syncfusion.DataSource.ListSortDirection.Ascending });
                        sortData = i;
                        break;
                    }
                }
            }
            // Redraws the list so the new descriptors take effect.
            lstItems.RefreshView();
            NavStack.Clear(this, true);
        }
        private async void LstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            // Read before the reset below, which replaces SelectedItem.
            var selectedItem = (Models.InvestingOrdersModel)lstItems.SelectedItem;
            lstItems.SelectedItem = -1;
            await Navigation.PushAsync(new TenderOrderDetails(selectedItem));
        }
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (lstItems.DataSource != null)
            {
                // Installing this predicate replaces any status filter, so search and status
                // filtering do not combine.
                lstItems.DataSource.Filter = SearchItems;
                lstItems.DataSource.RefreshFilter();
            }
        }
        private bool SearchItems(object obj)
        {
            // Without a search bar or text every row passes; otherwise matching is a
            // case-insensitive substring test on Code or InvestingCode, e.g. text "ab" matches
            // code "XAB12".
            if (searchBar == null || searchBar.Text == null)
                return true;
            var item = obj as Models.InvestingOrdersModel;
            if (item.Code.ToLower().Contains(searchBar.Text.ToLower()) || item.InvestingCode.ToLower().Contains(searchBar.Text.ToLower()))
                return true;
            return false;
        }
        private async Task btnOpenFilterClickedAsync(object sender, EventArgs e)
        {
            var collection = new System.Collections.Generic.List<FilterItem>();
            collection.Add(new FilterItem { ID = 1, Text = "Waiting Shipment" });
            collection.Add(new FilterItem { ID = 2, Text = "Shipped by Supplier" });
            collection.Add(new FilterItem { ID = 3, Text = "Received Shipment" });
            collection.Add(new FilterItem { ID = 4, Text = "Entering Stock" });
            collection.Add(new FilterItem { ID = 5, Text = "Added to Stock" });
            collection.Add(new FilterItem { ID = 6, Text = "Finished" });

            // Passes the previous ID so the dialog opens with that option selected, or 0 when
            // nothing was chosen.
            if (resFilter != null)
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(collection, resFilter.ID, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));
            else
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(collection, 0, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));

            // A null result keeps the list's current predicate but clears the stored choice, so
            // the next dialog opens with 0; an ID above zero installs FilterItems, any other ID
            // removes the filter and shows all rows.
            if (resFilter != null)
            {
                if (resFilter.ID > 0)
                {
                    if (lstItems.DataSource != null)
                    {
                        lstItems.DataSource.Filter = FilterItems;
                        lstItems.DataSource.RefreshFilter();
                    }
                }
                else
                {
                    if (lstItems.DataSource != null)
                    {
                        lstItems.DataSource.Filter = null;
                        lstItems.DataSource.RefreshFilter();
                    }
                }
            }
        }
        private bool FilterItems(object obj)
        {
            if (resFilter == null)
                return true;
            var item = obj as Models.InvestingOrdersModel;
            // Exact comparison with the option's display text, e.g. "Finished" only matches a
            // StatusOther of "Finished".
            if (item.StatusOther.Equals(resFilter.Text))
                return true;
            return false;
        }
        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // DoSort ignores its arguments, so placeholder values are passed.
            DoSort(new object(), new EventArgs());
        }
        private async void DoSort(object sender, EventArgs e)
        {
            // A null result means the dialog was cancelled, and the current sort stays in place.
            var result = await Sort.ShowRetain(sortList, sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");
            if (result != null)
            {
                var loadinDialog = await Loader.Show("İşleniyor...");
                sortData = result;
                if (sortData.Text == "Status" || sortData.Text == "Warehouse Name" || sortData.Text == "Supplier" && !sortData.IsDescending)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.sort_standard;
                }
                else if(sortData.Text == "Status" || sortData.Text == "Warehouse Name" || sortData.Text == "Supplier" && sortData.IsDescending)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.sort_reverse_standard;
                }
				else
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Sort;
                }
                // Only one descriptor is kept, so the list is sorted by a single field.
                lstItems.DataSource.SortDescriptors.Clear();
                var direction = Syncfusion.DataSource.ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    direction = Syncfusion.DataSource.ListSortDirection.Descending;
                lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = sortData.FieldName, Direction = direction });
                lstItems.RefreshView();
                await Loader.Cancel();
            }
        }
        private async void btnFilter_Clicked(object sender, EventArgs e)
        {
            // Delegates with placeholder arguments, which the async method does not use.
            await btnOpenFilterClickedAsync(new object(), new EventArgs());
        }
    }
}
