/*
 * Lists the stock items of one pack and product, fetched through AdminTransferPackStocksModelView.
 * On first appearance it picks a sort order, sets the pack and product IDs on the model view,
 * refreshes it, and shows either the list or the empty label. Search text narrows the bound list
 * on the page itself. The filter and sort dialogs rebuild stockFilter or sortModel and call
 * ApplyFilters, which pushes the pack, product, sort and filter to the model view and refreshes
 * it. Tapping an item opens its StockDetails page.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Internals;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Models.Response;
using Plugin.Media;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockTransferPackStockList : ContentPage
    {
        /// <summary>
        /// Set by OnFilterTextChanged so that FilterContacts can read the current search text.
        /// </summary>
        private SearchBar SearchBar;
        AdminTransferPackStocksModelView modelView = new AdminTransferPackStocksModelView();
        /// <summary>
        /// Stays true after the first load, so later appearances do not fetch again.
        /// </summary>
        bool ItemsLoaded { get; set; }
        int PackID { get; set; }
        int ProductID { get; set; }
        List<SortItem> sortList = new List<SortItem>();
        /// <summary>
        /// The current sort choice, passed to the sort dialog so it opens with that field
        /// preselected.
        /// </summary>
        SortItem sortData { get; set; }
        SortRequest sortModel = new SortRequest();
        /// <summary>
        /// Null means no filter; otherwise exactly one of its three IDs is non-zero.
        /// </summary>
        StockFilterModel stockFilter { get; set; }
        /// <summary>
        /// The last filter dialog result; its ID preselects the next dialog, and 0 means no filter.
        /// </summary>
        FilterItem resFilter { get; set; }

        /// <summary>
        /// Only stores the IDs; nothing is fetched until OnAppearing.
        /// </summary>
        public StockTransferPackStockList(int PackID, int ProductID)
        {
            InitializeComponent();
            this.PackID = PackID;
            this.ProductID = ProductID;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadData();
        }
        async Task LoadData()
        {
            // OnAppearing runs again when the user comes back from StockDetails; this guard keeps
            // that from reloading and resetting the sort.
            if (ItemsLoaded == false)
            {
                sortList = Utils.GetSortableFields(typeof(StockModel));
                // A sort already chosen is reused; otherwise the first field flagged IsDefault is
                // used, and if none is flagged modelView.SortData is left as it was.
                if (sortData != null)
                {
                    sortModel = new SortRequest() { ID = sortData.ID, FieldName = sortData.FieldName, IsDescending = sortData.IsDescending};
                    modelView.SortData = sortModel;
                }
                else
                {
                    foreach (var item in sortList)
                    {
                        if (item.IsDefault)
                            {
                            sortModel = new SortRequest() { ID = item.ID, FieldName = item.FieldName, IsDescending = item.IsDescending };
                            modelView.SortData = sortModel;
                            sortData = item;
                            break;
                        }
                    }
                }
                await Loader.Show(MultiLanguage.Translate("Loader"));
                modelView.PackID = PackID;
                modelView.ProductID = ProductID;
                await modelView.RefreshData();
                lstItems.BindingContext = modelView;
                // Checks Items here, while the filter paths check ItemsMore after refreshing.
                if (modelView.Items.Count > 0)
                {
                    lblEmpty.IsVisible = false;
                    lstItems.IsVisible = true;
                }
                else
                {
                    lblEmpty.IsVisible = true;
                    lstItems.IsVisible = false;
                }
                await Loader.Cancel();

                ItemsLoaded = true;
            }
        }

        private async void lstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var selectedItem = (StockModel)this.lstItems.SelectedItem;
            await Navigation.PushAsync(new StockDetails(selectedItem));
            this.lstItems.SelectedItem = -1;
        }
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // The filter is reapplied on every keystroke. Before lstItems has a DataSource, only
            // the search bar is stored.
            SearchBar = sender as SearchBar;
            if (lstItems.DataSource != null)
            {
                lstItems.DataSource.Filter = FilterContacts;
                lstItems.DataSource.RefreshFilter();
            }
        }
        bool FilterContacts(object obj)
        {
            // With no search text, every item passes.
            if (SearchBar == null || SearchBar.Text == null)
            {
                return true;
            }
            var item = obj as StockModel;
            // The search text is lowercased; Warehouse, ItemStatus and PackingStatus are
            // lowercased too, but the QR code string is compared as it is.
            if (item.QRCode.ToString().Contains(SearchBar.Text.ToLower()) ||
                item.Warehouse.ToLower().Contains(SearchBar.Text.ToLower()) ||
                item.ItemStatus.ToLower().Contains(SearchBar.Text.ToLower()) ||
                item.PackingStatus.ToLower().Contains(SearchBar.Text.ToLower()))
            {
                return true;
            }

            return false;
        }
        async void btnFilter_Clicked(object sender, EventArgs e)
        {
            // IDs 1 to 5 match the cases of the switch below, and an ID of 0 means the None
            // choice.
            var filterList = new List<FilterItem>();
            filterList.Add(new FilterItem() { ID = 1, Text = MultiLanguage.Translate("Sample") });
            filterList.Add(new FilterItem() { ID = 2, Text = MultiLanguage.Translate("Product") });
            filterList.Add(new FilterItem() { ID = 3, Text = MultiLanguage.Translate("With Box") });
            filterList.Add(new FilterItem() { ID = 4, Text = MultiLanguage.Translate("Without Box") });
            filterList.Add(new FilterItem() { ID = 5, Text = MultiLanguage.Translate("Brand New") });

            if (resFilter != null)
            {
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(filterList, resFilter.ID, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));
            }
            else
            {
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(filterList, 0, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));
            }
            // A null result leaves stockFilter and the list unchanged, and the next dialog then
            // opens with 0 preselected.
            if (resFilter != null)
            {
                // Each option sets one criterion and zeroes the other two, so only one is active.
                // For example, "With Box" (ID 3) gives PackingStatusID 1, StockTypeID 0 and
                // ItemStatusID 0.
                stockFilter = new StockFilterModel();
                if (resFilter.ID > 0)
                {
                    switch (resFilter.ID)
                    {
                        case 1:
                            stockFilter.StockTypeID = 1; // SAMPLE
                            stockFilter.PackingStatusID = 0;
                            stockFilter.ItemStatusID = 0;
                            break;
                        case 2:
                            stockFilter.StockTypeID = 2; // PRODUCT
                            stockFilter.PackingStatusID = 0;
                            stockFilter.ItemStatusID = 0;
                            break;
                        case 3:
                            stockFilter.PackingStatusID = 1; // WITH BOX
                            stockFilter.StockTypeID = 0;
                            stockFilter.ItemStatusID = 0;
                            break;
                        case 4:
                            stockFilter.PackingStatusID = 2; // WITHOUT BOX
                            stockFilter.StockTypeID = 0;
                            stockFilter.ItemStatusID = 0;
                            break;
                        case 5:
                            stockFilter.ItemStatusID = 1;// BRAND NEW
                            stockFilter.StockTypeID = 0;
                            stockFilter.PackingStatusID = 0;
                            break;
                    }
                    await ApplyFilters();
                    // An empty result under an active filter shows lblEmptyFilter rather than the
                    // general empty label.
                    if (modelView.ItemsMore.Count == 0)
                    {
                        lblEmpty.IsVisible = false;
                        lblEmptyFilter.IsVisible = true;
                        lstItems.IsVisible = false;
                    }
                    else
                    {
                        lblEmpty.IsVisible = false;
                        lblEmptyFilter.IsVisible = false;
                        lstItems.IsVisible = true;
                    }

                }
                else
                {
                    // Choosing None clears the filter, so the refresh returns the unfiltered list,
                    // and an empty result then shows lblEmpty.
                    stockFilter = null;
                    await ApplyFilters();
                    if (modelView.ItemsMore.Count == 0)
                    {
                        lblEmptyFilter.IsVisible = false;
                        lblEmpty.IsVisible = true;
                        lstItems.IsVisible = false;
                    }
                    else
                    {
                        lblEmptyFilter.IsVisible = false;
                        lblEmpty.IsVisible = false;
                        lstItems.IsVisible = true;
                    }
                }
            }
        }
        void btnSort_Clicked(object sender, EventArgs e)
        {
            // DoSort ignores its arguments, so placeholder values are passed.
            DoSort(new object(), new EventArgs());
        }

        private async void DoSort(object sender, EventArgs e)
        {
            // A null result means no sort was chosen, and nothing changes.
            var resPopUpEdit = await Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Sort"), MultiLanguage.Translate("Cancel"), MultiLanguage.Translate("Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));
            if (resPopUpEdit != null)
            {
                await Loader.Show("İşleniyor...");
                sortData = resPopUpEdit;
                sortModel = new SortRequest() { ID = sortData.ID, FieldName = sortData.FieldName, IsDescending = sortData.IsDescending };
                // Reapplies the current stockFilter together with the new sort. Unlike the filter
                // handler, this path does not update the empty labels.
                await ApplyFilters();
                // The toolbar icon is picked from the chosen field's display text and direction;
                // any other field sets FilterOff.
                if (sortData.Text == "Packing Status" || (sortData.Text == "Item Status" && sortData.IsDescending == false))
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.FilterOnDESC;
                }
                else if (sortData.Text == "Packing Status" || (sortData.Text == "Item Status" && sortData.IsDescending == true))
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.FilterOnASC;
                }
                else
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.FilterOff;
                }
                await Loader.Cancel();

            }
        }
        /// <summary>
        /// Every field is copied to the model view before RefreshData, so a sort change keeps the
        /// active filter and a filter change keeps the sort. The callers handle the visibility of
        /// the list and labels.
        /// </summary>
        async Task ApplyFilters()
        {
            // Loader.Show returns a handle, and the loader is closed through that handle once the
            // refresh finishes.
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            modelView.SortData = sortModel;
            modelView.Filter = stockFilter;
            modelView.ProductID = ProductID;
            modelView.PackID = PackID;
            await modelView.RefreshData();
            await activity.Cancel();
        }
    }
}
