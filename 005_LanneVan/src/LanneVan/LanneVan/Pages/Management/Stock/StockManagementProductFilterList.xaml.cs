/*
 * Shows a warehouse's product stock list, loaded through a view model in a chosen sort order,
 * filtered locally by search text, with a menu that opens detail pages. LoadData runs each time
 * the page appears and whenever an "added_ProductStockDetail" message arrives, but it does work
 * only while ItemsLoaded is false, so returning to the page reloads only after the message has
 * cleared that flag. The chosen sort is kept in sortData across loads, and the first load falls
 * back to the field marked IsDefault. Search text is captured from the search bar and read by the
 * filter predicate each time the list refreshes its filter.
 */
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Management.Stock;
using LanneVan.Views.Admin;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    [ XamlCompilation( XamlCompilationOptions.Compile ) ]
    public partial class StockManagementProductFilterList : ContentPage
    {
        /// <summary>
        /// Supplies the WarehouseID sent to the view model on every refresh, and its value decides
        /// which page the Details action opens.
        /// </summary>
        private StockManagementProductFilterModel WarehouseData
        {
            get;
            set;
        }

        private AdminStockManagementProductsModelView modelView = new AdminStockManagementProductsModelView();
        private SearchBar searchBar;
        private List<SortItem> sortList = new List<SortItem>();
        private SortItem sortData
        {
            get;
            set;
        }

        /// <summary>
        /// Guard for LoadData: set at the end of a load, cleared by the message handler to force
        /// the next reload.
        /// </summary>
        private bool ItemsLoaded { get;set; }

        private SortRequest sortModel = new SortRequest();

        public StockManagementProductFilterList(StockManagementProductFilterModel WarehouseData)
        {
            InitializeComponent();
            // The same template serves both normal and selected rows, so selecting a row does not
            // change how it looks.
            lstItems.ItemTemplate = lstItems.SelectedItemTemplate = CreateProductItemTemplate();

            this.WarehouseData = WarehouseData;

            MessagingCenter.Unsubscribe<Page, List<StockModel>>(this, "added_ProductStockDetail");
            MessagingCenter.Subscribe<Page, List<StockModel>>(this, "added_ProductStockDetail", (sender, value) =>
            {
                // Clearing the flag before the call is what lets LoadData run again; the reload is
                // queued on the main thread because it updates controls.
                ItemsLoaded = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LoadData();
                });
            });
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();
        }

        private async Task LoadData()
        {
            if (!ItemsLoaded)
            {
                await Loader.Show(MultiLanguage.Translate("Loading"));

                // Rebuilt on every load from the sortable fields of the detail model; this is the
                // list the sort dialog offers.
                sortList = Utils.GetSortableFields(typeof(StockManagementProductDetailModel));

                // A sort already picked, whether by the user or as the default, is reused;
                // otherwise the first item with IsDefault wins, and if none has it, sortModel
                // keeps its earlier value and SortData is not set here.
                if (sortData != null)
                {
                    sortModel = new SortRequest
                    {
                        ID = sortData.ID,
                        FieldName = sortData.FieldName,
                        IsDescending = sortData.IsDescending
                    };
                    modelView.SortData = sortModel;
                }
                else
                {
                    foreach (var item in sortList)
                    {
                        if (item.IsDefault)
                        {
                            sortModel = new SortRequest
                            {
                                ID = item.ID,
                                FieldName = item.FieldName,
                                IsDescending = item.IsDescending
                            };
                            modelView.SortData = sortModel;

                            sortData = item;

                            break;
                        }
                    }
                }

                modelView.WarehouseID = this.WarehouseData.WarehouseID;

                await modelView.RefreshData(false);

                // Bound only after the refresh has finished, so the list first sees the loaded
                // items.
                this.BindingContext = modelView;

                // Shows either the list or the empty label, never both.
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

                // Set only after every earlier step has finished, so a load that stops early is
                // retried on the next appearance.
                ItemsLoaded = true;
            }
        }

        async void lstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            // The handler reads the tapped row from SelectedItem rather than from the event
            // arguments.
            var itemData = (StockManagementProductDetailModel)lstItems.SelectedItem;
            
            ActionItem resActions = await Tellenex.Xam.Dialogs.Action.Show(new List<ActionItem>
                    {
                        new ActionItem{ ID = 1, Text = MultiLanguage.Translate("Details") }
                    }, 0, MultiLanguage.Translate("Button.Options"), MultiLanguage.Translate("Button.Cancel"));

            if (resActions != null)
            {
                switch (resActions.ID)
                {
                    case 1:
                        {
                            // A positive WarehouseID opens the per-warehouse list for this
                            // product; zero or below opens the product's overall stock details.
                            if (this.WarehouseData.WarehouseID > 0)
                            {
                                await Navigation.PushAsync(new StockWarehouseFilterList(itemData.Product.ID, this.WarehouseData));
                            }
                            else
                            {
                                await Navigation.PushAsync(new ProductStocksDetail(itemData.Product));
                            }

                            break;
                        }
                }
            }

            // Runs whatever the dialog returned, including cancel, so the row is deselected and
            // tapping the same row again raises the event.
            lstItems.SelectedItem = -1;
        }

        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Kept in a field because FilterContacts takes only the item and reads the current
            // text from here.
            searchBar = sender as SearchBar;

            if (lstItems.DataSource != null)
            {
                // The predicate is reassigned on every change, and RefreshFilter applies it again
                // to each item.
                lstItems.DataSource.Filter = FilterContacts;
                lstItems.DataSource.RefreshFilter();
            }
        }

        bool FilterContacts(object obj)
        {
            // With no search bar yet or null text every item passes; empty text also passes every
            // item, since Contains with an empty string is true.
            if (searchBar != null && searchBar.Text != null)
            {
                var prod = (obj as StockManagementProductDetailModel);
                // Matching ignores case and checks name, article code and OEM code, with null
                // codes treated as empty; for example "ab" matches article code "XAB1".
                if (prod.Product.Name.ToLower().Contains(searchBar.Text.ToLower()) ||
                    (prod.Product.ArticleCode ?? string.Empty).ToLower().Contains(searchBar.Text.ToLower()) ||
                    (prod.Product.OemCode ?? string.Empty).ToLower().Contains(searchBar.Text.ToLower()))
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        private void btnFilter_Clicked(object sender, EventArgs e)
        {

        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // The sort button only forwards to DoSort with placeholder arguments.
            DoSort(new object(), new EventArgs());
        }

        private async void DoSort(object sender, EventArgs e)
        {
            // The dialog starts from the current sortData and returns null on cancel, in which
            // case nothing changes.
            var resPopUpEdit = await Sort.ShowRetain(sortList, sortData,
                        MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"),
                        MultiLanguage.Translate("Button.Ascending"),
                        MultiLanguage.Translate("Button.Descending"));

            if (resPopUpEdit != null)
            {
                await Loader.Show("İşleniyor...");

                sortData = resPopUpEdit;

                sortModel = new SortRequest
                {
                    ID = sortData.ID,
                    FieldName = sortData.FieldName,
                    IsDescending = sortData.IsDescending
                };

                // Unlike LoadData this does not reset BindingContext; it relies on the same
                // modelView instance already being bound.
                modelView.SortData = sortModel;

                modelView.WarehouseID = this.WarehouseData.WarehouseID;

                await modelView.RefreshData(false);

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

                // The icon depends on the field's Text label and direction: "Name" descending
                // gives ZtoA, one of the three count labels ascending gives NumberAscending, and
                // any other label gives the generic Sort icon.
                if (sortData.Text == "Name" && !sortData.IsDescending)
                {
                    btnSort.Icon = ToolIcon.AtoZ;
                }
                else if (sortData.Text == "Name" && sortData.IsDescending)
                {
                    btnSort.Icon = ToolIcon.ZtoA;
                }
                else if ((sortData.Text == "Stock Count" || sortData.Text == "Sample Count" ||
                        sortData.Text == "Ordered Products") && !sortData.IsDescending)
                {
                    btnSort.Icon = ToolIcon.NumberAscending;
                }
                else if ((sortData.Text == "Stock Count" || sortData.Text == "Sample Count" ||
                            sortData.Text == "Ordered Products") && sortData.IsDescending)
                {
                    btnSort.Icon = ToolIcon.NumberDescending;
                }
                else
                {
                    btnSort.Icon = ToolIcon.Sort;
                }

                await Loader.Cancel();
            }
        }

        private async void btnNew_Clicked(object sender, EventArgs e)
        {
            // Passes the same WarehouseData on, so the next page works on this warehouse.
            await Navigation.PushAsync(new ProductListToFreeStock(WarehouseData));
        }
    }
}
