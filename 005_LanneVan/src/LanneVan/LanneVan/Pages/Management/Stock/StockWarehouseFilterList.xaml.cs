/*
 * Shows the stock items of one product in one warehouse as a searchable, sortable and filterable
 * list. A ProductStocksModelView holds the product and warehouse IDs, the sort request, the filter
 * and the loaded items. The first OnAppearing picks a sort, refreshes the model view and binds the
 * list; later appearances do nothing because IsLoaded stays true. The sort and filter dialogs
 * rewrite sortModel or stockFilter and call ApplyFilters, which copies both into the model view
 * and refreshes it. Messages from other pages append new stock or patch an edited item in place,
 * and tapping a row opens a details or edit page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Controls.Enums;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockWarehouseFilterList : ContentPage
    {
        /// <summary>
        /// Holds the query inputs and the loaded items in ItemsMore; every refresh on this page
        /// goes through it.
        /// </summary>
        ProductStocksModelView modelView = new ProductStocksModelView();

        /// <summary>
        /// Kept so the add page can be opened for the same warehouse.
        /// </summary>
        private StockManagementProductFilterModel WarehouseData { get; set; }

        /// <summary>
        /// Set at the end of LoadData, so the first load and the default-sort choice run once per
        /// page instance, not each time a pushed page is popped.
        /// </summary>
        private bool IsLoaded { get; set; }

        /// <summary>
        /// sortList holds StockModel's sortable fields, sortData is the chosen entry that the sort
        /// dialog preselects, and sortModel is the request built from it for the model view.
        /// </summary>
        List<SortItem> sortList = new List<SortItem>();
        private SortItem sortData { get; set; }
        private SortRequest sortModel = new SortRequest();

        /// <summary>
        /// Null means no filter; the filter dialog sets it and ApplyFilters copies it into the
        /// model view.
        /// </summary>
        private StockFilterModel stockFilter { get; set; }
        private FilterItem resFilter { get; set; }
        /// <summary>
        /// Remembered from the last text change so FilterContacts can read the current query.
        /// </summary>
        private SearchBar searchBar;

        public StockWarehouseFilterList(int  ProductID, StockManagementProductFilterModel WarehouseData)
        {
            InitializeComponent();

            modelView.ProductID = ProductID;
            modelView.WarehouseID = WarehouseData.WarehouseID;

            this.WarehouseData = WarehouseData;

            // Stock created elsewhere arrives under this key; the handler runs on the main thread
            // because it changes the list and label visibility.
            MessagingCenter.Subscribe<Page, List<StockModel>>(this, "added_ProductStockDetail", (sender, stockList) =>
            {
                Device.BeginInvokeOnMainThread(async () => {
                    await UpdateStockList(stockList);
                });
            });

            // An edited stock item arrives here, so its row is patched without reloading the list.
            MessagingCenter.Subscribe<Page, StockModel>(this, "update_stock", (sender, values) => {
                Device.BeginInvokeOnMainThread(async () => {
                    await UpdatestockItem(values);
                });
            });
        }

        /// <summary>
        /// Finds the row with the same ID and copies only QRCode, StockTypeID and StockType onto
        /// it; an ID of 0 or less is ignored. Single expects exactly one matching row and throws if
        /// there is none or more than one.
        /// </summary>
        private async Task UpdatestockItem(StockModel Data)
        {
            if (Data.ID > 0)
            {
                var index = modelView.ItemsMore.IndexOf(modelView.ItemsMore.Single((StockModel arg) => arg.ID == Data.ID));

                var source = modelView.ItemsMore.Single((StockModel arg) => arg.ID == Data.ID);
                source.QRCode = Data.QRCode;
                source.StockTypeID = Data.StockTypeID;
                source.StockType = Data.StockType;

                modelView.ItemsMore[index] = source;
            }
        }

        /// <summary>
        /// Appends the items in the order given, without re-sorting or re-filtering. A non-empty
        /// list replaces the empty label with the list; an empty list changes nothing.
        /// </summary>
        private async Task UpdateStockList(List<StockModel> stockList)
        {
            if(stockList.Count > 0)
            {
                for (var i =0; i<stockList.Count; i++)
                {
                    modelView.ItemsMore.Add(stockList[i]);
                }

                lblEmpty.IsVisible = false;
                lstItems.IsVisible = true;
            }            
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadData();
        }

        private async Task LoadData()
        {
            if(!IsLoaded)
            {
                await Loader.Show(MultiLanguage.Translate("Loading"));

                sortList = Utils.GetSortableFields(typeof(StockModel));
                // A sort chosen earlier takes priority. Otherwise the first field flagged
                // IsDefault is used and also stored as sortData, so the sort dialog opens with it
                // selected. If no field is flagged, SortData is left as it was.
                if (sortData != null)
                {
                    sortModel = new SortRequest { ID = sortData.ID, FieldName = sortData.FieldName, IsDescending = sortData.IsDescending };

                    modelView.SortData = sortModel;
                }
                else
                {
                    foreach (var sortItem in sortList)
                    {
                        if (sortItem.IsDefault)
                        {
                            sortModel = new SortRequest { ID = sortItem.ID, FieldName = sortItem.FieldName, IsDescending = sortItem.IsDescending };

                            modelView.SortData = sortModel;
                            sortData = sortItem;
                            break;
                        }
                    }
                }

                // The binding context is set after this refresh, so the list is bound to a model
                // view that already holds data.
                await modelView.RefreshData(false);

                lstItems.BindingContext = modelView;

                // Exactly one of the empty label and the list is visible.
                if (modelView.ItemsMore.Count > 0)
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

                IsLoaded = true;
            }
        }

        /// <summary>
        /// Filtering happens on the client, over items already loaded: each text change re-applies
        /// FilterContacts to the list's data source without a new request.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if(lstItems.DataSource != null)
            {
                lstItems.DataSource.Filter = FilterContacts;
                lstItems.DataSource.RefreshFilter();
            }           
        }

        /// <summary>
        /// Case-insensitive substring match on QRCode or Warehouse; with no search bar yet or null
        /// text, every item passes. For example, the query "ab" keeps an item whose QRCode is
        /// "XAB12".
        /// </summary>
        private bool FilterContacts(object obj)
        {
            if (searchBar == null || searchBar.Text == null)
                return true;

            var source = obj as StockModel;
            if (source.QRCode.ToLower().Contains(searchBar.Text.ToLower()) ||
                source.Warehouse.ToLower().Contains(searchBar.Text.ToLower()))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Offers Details (ID 1) or Edit Details (ID 2) for the tapped item; a cancelled dialog
        /// returns null and nothing opens. The selection is reset at the end whether or not an
        /// action was picked.
        /// </summary>
        private async void lstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var itemData = (StockModel)lstItems.SelectedItem;
            var resActions = await Tellenex.Xam.Dialogs.Action.Show(new List<ActionItem>
            {
                new ActionItem { ID = 1, Text = MultiLanguage.Translate("Details") },
                new ActionItem { ID = 2, Text = MultiLanguage.Translate("Edit Details") }
            },
            0,
            MultiLanguage.Translate("Button.Options"),
            MultiLanguage.Translate("Button.Cancel"));

            if(resActions != null)
            {
                if(resActions.ID == 1)
                {
                    await Navigation.PushAsync(new StockDetails(itemData));
                }

                if (resActions.ID == 2)
                {
                    await Navigation.PushAsync(new EditStockDetails(itemData));
                }
            }

            lstItems.SelectedItem = -1;
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // Delegates to DoSort with placeholder arguments, which DoSort does not read.
            DoSort(new object(), new EventArgs());
        }

        private async void DoSort(object sender, EventArgs e)
        {
            // The dialog opens with the current sortData selected; null means it was cancelled and
            // nothing changes.
            var resPopUpEdit = await Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Sort"), MultiLanguage.Translate("Cancel"), MultiLanguage.Translate("Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));
            if (resPopUpEdit != null)
            {
                await Loader.Show("İşleniyor...");

                this.sortData = resPopUpEdit;

                sortModel = new SortRequest { ID = sortData.ID, FieldName = sortData.FieldName, IsDescending = sortData.IsDescending };

                // ApplyFilters reuses the current stockFilter, so a new sort keeps any active
                // filter.
                await ApplyFilters();

                // The icon shows direction only for the fields whose Text is "Item Status" or
                // "Packing Status"; every other field gets the tick icon.
                if ((sortData.Text == "Item Status" || sortData.Text == "Packing Status") && !sortData.IsDescending)
                    btnSort.Icon = ToolIcon.UpReoord;
                else if ((sortData.Text == "Item Status" || sortData.Text == "Packing Status") && sortData.IsDescending)
                    btnSort.Icon = ToolIcon.DownRecord;
                else
                    btnSort.Icon = ToolIcon.TickRecord;                   

                await Loader.Cancel();
            }
        }

        private async void btnFilter_Clicked(object sender, EventArgs e)
        {
            var AvailableFilters = new List<FilterItem>();
            AvailableFilters.Add(new FilterItem { ID = 1, Text = MultiLanguage.Translate("Sample") });
            AvailableFilters.Add(new FilterItem { ID = 2, Text = MultiLanguage.Translate("Product") });
            AvailableFilters.Add(new FilterItem { ID = 3, Text = MultiLanguage.Translate("With Box") });
            AvailableFilters.Add(new FilterItem { ID = 4, Text = MultiLanguage.Translate("Without Box") });
            AvailableFilters.Add(new FilterItem { ID = 5, Text = MultiLanguage.Translate("Brand New") });

            // The dialog preselects the previous choice, or 0 when there is none. Because the
            // result overwrites resFilter, cancelling leaves it null, so the next opening
            // preselects 0.
            if (resFilter != null)
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(AvailableFilters,
                                    resFilter.ID,
                                    MultiLanguage.Translate("Filter"),
                                    true,
                                    MultiLanguage.Translate("None"),
                                    MultiLanguage.Translate("Button.Cancel"),
                                    MultiLanguage.Translate("Button.Apply"));
            else
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(AvailableFilters,
                                        0,
                                        MultiLanguage.Translate("Filter"),
                                        true,
                                        MultiLanguage.Translate("None"),
                                        MultiLanguage.Translate("Button.Cancel"),
                                        MultiLanguage.Translate("Button.Apply"));

            if (resFilter != null)
            {
                stockFilter = new StockFilterModel();

                // An ID of 0 or less drops the filter entirely and goes to the else branch.
                if (resFilter.ID > 0)
                {
                    // Each option sets one of the three criteria and zeroes the other two, so
                    // options never combine. For example, With Box (3) gives PackingStatusID 1,
                    // StockTypeID 0 and ItemStatusID 0.
                    switch (resFilter.ID)
                    {
                        case 1: //SAMPLE 
                            stockFilter.StockTypeID = 1;
                            stockFilter.PackingStatusID = 0;
                            stockFilter.ItemStatusID = 0;
                            break;
                        case 2: //PRODUCT
                            stockFilter.StockTypeID = 2;
                            stockFilter.PackingStatusID = 0;
                            stockFilter.ItemStatusID = 0;
                            break;
                        case 3: //WITH BOX
                            stockFilter.PackingStatusID = 1;
                            stockFilter.StockTypeID = 0;
                            stockFilter.ItemStatusID = 0;
                            break;
                        case 4: //WITHOUT BOX
                            stockFilter.PackingStatusID = 2;
                            stockFilter.StockTypeID = 0;
                            stockFilter.ItemStatusID = 0;
                            break;
                        case 5: //NEW
                            stockFilter.ItemStatusID = 1;
                            stockFilter.StockTypeID = 0;
                            stockFilter.PackingStatusID = 0;
                            break;
                    }

                    await ApplyFilters();

                    // With a filter active, an empty result shows the filter-specific empty label
                    // instead of the general one.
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
                    // Null removes the filter from the model view, so the next refresh returns the
                    // unfiltered list.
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

        /// <summary>
        /// Copies the current sort and filter into the model view before refreshing, so callers
        /// only need to change sortModel or stockFilter. DoSort calls it while its own loader is
        /// already showing, so two loaders are open at once.
        /// </summary>
        private async Task ApplyFilters()
        {
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            modelView.SortData = sortModel;
            modelView.Filter = stockFilter;
            await modelView.RefreshData(false);

            await activity.Cancel();
        }

        private async void btnNew_Clicked(object sender, EventArgs e)
        {
            // New items reach this list only through the added_ProductStockDetail message, because
            // LoadData does not reload after the first time.
            await Navigation.PushAsync(new AddStockWithQRCode(modelView.ProductID, WarehouseData));
        }
    }
}
