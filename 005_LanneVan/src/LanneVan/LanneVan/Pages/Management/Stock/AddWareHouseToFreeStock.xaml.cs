/*
 * Shows a list of warehouses from a WarehouseModelView, lets the user sort and text-filter it, and
 * acts on the warehouse they pick. Loading runs once, on first appearance: it refreshes the data,
 * switches between the list and the empty label, applies a sort, and preselects WarehouseID if one
 * was given. Picking a warehouse sends "selected_warehouse" with a
 * StockManagementProductFilterModel. The page then either closes or opens AddStockWithQRCode,
 * depending on ProductID and WarehouseID. An "added_ProductStock" message from any Page also
 * closes it.
 */
using Tellenex.Xam.Dialogs;
using LanneVan;
using LanneVan.Models;
using LanneVan.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddWareHouseToFreeStock : ContentPage
    {
        public AddWareHouseToFreeStock()
        {
            InitializeComponent();

            lstItems.SelectionChanged += LstItems_SelectionChanged;

            // Any earlier subscription held by this instance is removed first, so one message
            // can't pop the page twice.
            MessagingCenter.Unsubscribe<Page>(this, "added_ProductStock");
            MessagingCenter.Subscribe<Page>(this, "added_ProductStock", sender =>
            {
                Navigation.PopAsync();
            });
        }
        /// <summary>
        /// ProductID 0 makes a pick simply close the page. A nonzero ProductID with WarehouseID 0
        /// moves on to stock entry. A WarehouseID above 0 is preselected once the data loads.
        /// </summary>
        public AddWareHouseToFreeStock(int ProductID, int WarehouseID)
        {
            InitializeComponent();

            this.ProductID = ProductID;
            this.WarehouseID = WarehouseID;

            lstItems.SelectionChanged += LstItems_SelectionChanged;

            MessagingCenter.Unsubscribe<Page>(this, "added_ProductStock");
            MessagingCenter.Subscribe<Page>(this, "added_ProductStock", sender =>
            {
                Navigation.PopAsync();
            });
        }

        WarehouseModelView modelView = new WarehouseModelView(false);

        int ProductID { get; set; }
        int WarehouseID { get; set; }

        SortItem sortData { get; set; }

        List<SortItem> sortList = new List<SortItem>();

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await loadData();
        }
        /// <summary>
        /// Set once the first load finishes, so returning to this page from a pushed page doesn't
        /// reload the data or reset sort and selection.
        /// </summary>
        bool IsLoaded { get; set; }
        async Task loadData()
        {
            if (!IsLoaded)
            {
                await Loader.Show(MultiLanguage.Translate("Loading"));
                await modelView.RefreshData();
                BindingContext = modelView;
                await Loader.Cancel();
                // With no warehouses, only the empty label shows and both the list and the
                // selection prompt are hidden.
                if (modelView.Items.Count > 0)
                {
                    lstItems.IsVisible = true;
                    lblEmpty.IsVisible = false;
                    lblSelectWarehouse.IsVisible = true;
                }
                else
                {
                    lstItems.IsVisible = false;
                    lblEmpty.IsVisible = true;
                    lblSelectWarehouse.IsVisible = false;
                }
                sortList = Utils.GetSortableFields(typeof(WarehouseModel));

                // A sort the user already chose takes priority. Otherwise the first field flagged
                // IsDefault is applied ascending and stored in sortData, so the sort dialog opens
                // with it. If no field is flagged, no descriptor is added.
                if (sortData != null)
                {
                    lstItems.DataSource.SortDescriptors.Clear();

                    ListSortDirection direction = ListSortDirection.Ascending;
                    if (sortData.IsDescending)
                        direction = ListSortDirection.Descending;

                    lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
                    {
                        PropertyName = sortData.FieldName,
                        Direction = direction
                    });
                }
                else
                {
                    foreach (var item in sortList)
                    {
                        if (item.IsDefault)
                        {
                            lstItems.DataSource.SortDescriptors.Clear();

                            lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
                            {
                                PropertyName = item.FieldName,
                                Direction = ListSortDirection.Ascending
                            });

                            sortData = item;
                            break;
                        }
                    }
                }
                lstItems.RefreshView();
                // Single needs exactly one warehouse with this ID in the loaded items and throws
                // otherwise.
                if (WarehouseID > 0)
                {
                    lstItems.SelectedItem = modelView.Items.Single(x => x.ID == WarehouseID);
                }
                IsLoaded = true;
            }
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // DoSort ignores its arguments, so placeholder values are enough here.
            DoSort(new object(), new EventArgs());
        }
        async void DoSort(object sender, EventArgs e)
        {
            var item = await Sort.ShowRetain(sortList, sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");
            // A null result leaves the current sort and icon untouched.
            if (item != null)
            {
                await Loader.Show("İşleniyor...");
                sortData = item;
                // The toolbar icon reflects direction only for the Name, Address and Type fields.
                // Ascending shows Azalan and descending shows Artan. Any other field shows the
                // plain Sort icon.
                if ((sortData.Text == "Name" || sortData.Text == "Address" || sortData.Text == "Type") && sortData.IsDescending == false)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Azalan;
                }
                else if ((sortData.Text == "Name" || sortData.Text == "Address" || sortData.Text == "Type") && sortData.IsDescending == true)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Artan;
                }
                else
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Sort;
                }
                // The old descriptor is cleared so only the newly chosen field orders the list.
                lstItems.DataSource.SortDescriptors.Clear();

                ListSortDirection direction = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    direction = ListSortDirection.Descending;

                lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
                {
                    PropertyName = sortData.FieldName,
                    Direction = direction
                });
                lstItems.RefreshView();
                await Loader.Cancel();
            }
        }

        Xamarin.Forms.SearchBar searchBar;
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // The sender is kept so FilterContacts can read its current text. Setting the filter
            // and calling RefreshFilter re-evaluates every item.
            searchBar = sender as SearchBar;
            if (lstItems.DataSource != null)
            {
                lstItems.DataSource.Filter = FilterContacts;
                lstItems.DataSource.RefreshFilter();
            }
        }
        private bool FilterContacts(object obj)
        {
            // Without a search bar or text, every item passes. Empty text also passes every item,
            // because Contains("") is true.
            if (searchBar == null || searchBar.Text == null)
                return true;

            WarehouseModel item = obj as WarehouseModel;

            // Matching ignores case and checks Name first, then WarehouseTypesName when it is
            // non-empty. For example, the text "main" keeps a warehouse named "Main Store"
            // whatever its type.
            if (item.Name.ToLower().Contains(searchBar.Text.ToLower()))
            {
                return true;
            }
            else if (!string.IsNullOrEmpty(item.WarehouseTypesName))
            {
                if (item.WarehouseTypesName.ToLower().Contains(searchBar.Text.ToLower()))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        private async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // The cast assumes the current selection is a WarehouseModel from the bound items.
            var selectedItem = (WarehouseModel)lstItems.SelectedItem;

            var model = new StockManagementProductFilterModel
            {
                WarehouseID = selectedItem.ID,
                Name = selectedItem.Name
            };

            // The pick is broadcast before navigating, so listeners get it whichever branch
            // follows.
            MessagingCenter.Send(App.Main, "selected_warehouse", model);

            // Without a product, the pick only returns to the caller. With a product but no preset
            // warehouse, stock entry opens for that product and warehouse. With both set, the page
            // just closes.
            if (ProductID == 0)
            {
                await Navigation.PopAsync();
            }
            else if (WarehouseID == 0)
            {
                await Navigation.PushAsync(new AddStockWithQRCode(ProductID, model));
            }
            else
            {
                await Navigation.PopAsync();
            }
            // Overwrites the selection once navigation has run, so the chosen row doesn't stay as
            // the current selection.
            lstItems.SelectedItem = -1;
        }
    }
}
