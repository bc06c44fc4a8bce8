/*
 * Lists warehouses from AdminWarehouseModelView so one can be picked for a stock transport, with
 * search filtering and sorting on the Syncfusion list. OnAppearing runs loadData, which refreshes
 * the model view, binds it, shows either the list or the empty label, and applies a sort
 * descriptor. That sort comes from the retained sortData or, failing that, from the first default
 * field. Typing in the search bar stores that bar and reapplies FilterContacts, and the sort
 * button opens a dialog whose choice becomes the retained sortData. Choosing a row publishes it
 * through MessagingCenter under "selected_warehouse" and pops the page.
 */
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Views.Admin;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.Threading.Tasks;
using System.Linq;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockTransportWarehouses : ContentPage
    {
        /// <summary>
        /// Shared data source: loadData refreshes it and sets it as BindingContext, so the list
        /// binds to its Items.
        /// </summary>
        private AdminWarehouseModelView modelView = new AdminWarehouseModelView(false);
        private List<SortItem> sortList = new List<SortItem>();
        /// <summary>
        /// Current sort choice. It survives reloads, so a later loadData reapplies it instead of
        /// the default, and DoSort passes it back into the dialog as the preselected option.
        /// </summary>
        private SortItem sortData { get; set; }
        private bool IsLoaded { get; set; }

        public StockTransportWarehouses()
        {
            InitializeComponent();
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await loadData();
        }

        private async Task loadData()
        {
            // Everything below runs only while IsLoaded is false.
            if (!IsLoaded)
            {
                await Loader.Show(MultiLanguage.Translate("Loading"));

                await modelView.RefreshData();

                BindingContext = modelView;

                await Loader.Cancel();

                // With an empty Items collection the empty label shows instead of the list.
                if (modelView.Items.Count > 0)
                {
                    lstMyWHItems.IsVisible = true;
                    lblMyWHEmpty.IsVisible = false;
                }
                else
                {
                    lstMyWHItems.IsVisible = false;
                    lblMyWHEmpty.IsVisible = true;
                }

                // Sortable fields come from WarehouseModel. Without a retained sortData, only the
                // first entry marked IsDefault is applied, ascending, and stored as sortData; if
                // none is default, no descriptor is added.
                sortList = Utils.GetSortableFields(typeof(WarehouseModel));
                if (this.sortData != null)
                {
                    lstMyWHItems.DataSource.SortDescriptors.Clear();
                    ListSortDirection dir = ListSortDirection.Ascending;
                    if (this.sortData.IsDescending)
                        dir = ListSortDirection.Descending;
                    lstMyWHItems.DataSource.SortDescriptors.Add(
                        new SortDescriptor()
                        {
                            PropertyName = this.sortData.FieldName,
                            Direction = dir
                        });
                }
                else
                {
                    foreach (SortItem item in sortList)
                    {
                        if (item.IsDefault)
                        {
                            lstMyWHItems.DataSource.SortDescriptors.Clear();
                            lstMyWHItems.DataSource.SortDescriptors.Add(new SortDescriptor
                            {
                                PropertyName = item.FieldName,
                                Direction = ListSortDirection.Ascending
                            });
                            this.sortData = item;
                            break;
                        }

                    }
                }

            }


        }
        /// <summary>
        /// Last search bar that raised a text change. FilterContacts reads its Text, so until this
        /// is set every item passes the filter.
        /// </summary>
        SearchBar searchBar;

        private void MyWHOnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (this.lstMyWHItems.DataSource != null)
            {
                // The filter is assigned on each keystroke, and RefreshFilter re-evaluates every
                // item against the current text.
                this.lstMyWHItems.DataSource.Filter = FilterContacts;
                this.lstMyWHItems.DataSource.RefreshFilter();
            }
        }
        /// <summary>
        /// Keeps an item when there is no search text, or when its Name or non-empty
        /// WarehouseTypesName contains the text, ignoring case through ToLower. For example, "dep"
        /// matches Name "Main Depot" because "main depot" contains "dep".
        /// </summary>
        private bool FilterContacts(object obj)
        {
            if (searchBar == null || searchBar.Text == null)
                return true;
            
            var filterData = obj as WarehouseModel;
            if (filterData.Name.ToLower().Contains(searchBar.Text.ToLower()))
                return true;
            if (!string.IsNullOrEmpty(filterData.WarehouseTypesName))
            {
                if (filterData.WarehouseTypesName.ToLower().Contains(searchBar.Text.ToLower()))
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
        private void btnMyWHSort_Clicked(object sender, EventArgs e)
        {
            // Passes placeholder arguments, since DoSort does not use its sender or event args.
            this.DoSort(new object(), new EventArgs());
        }

        private async void DoSort(object sender, EventArgs e)
        {
            // A null result means the dialog was cancelled, which leaves the sort and icon
            // untouched.
            SortItem item = await Sort.ShowRetain(this.sortList, this.sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");
            if (item != null)
            {
                await Loader.Show("İşleniyor...");

                this.sortData = item;
                // Icon choice: Name, Address or ascending Type shows SortAZ, descending Type shows
                // SortZA, and any other field shows the plain sort icon.
                if (this.sortData.Text == "Name" || this.sortData.Text == "Address" || (this.sortData.Text == "Type" && !this.sortData.IsDescending))
                {
                    btnMyWHSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortAZ;
                }
                else if (this.sortData.Text == "Name" || this.sortData.Text == "Address" || (this.sortData.Text == "Type" && this.sortData.IsDescending))
                {
                    btnMyWHSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortZA;
                }
                else
                {
                    btnMyWHSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Sort;
                }
                // Clearing first keeps a single sort field active; RefreshView then redraws the
                // list in the new order.
                this.lstMyWHItems.DataSource.SortDescriptors.Clear();

                ListSortDirection dir = ListSortDirection.Ascending;
                if (this.sortData.IsDescending)
                    dir = ListSortDirection.Descending;
                this.lstMyWHItems.DataSource.SortDescriptors.Add(
                    new SortDescriptor()
                    {
                        PropertyName = this.sortData.FieldName,
                        Direction = dir
                    });
                this.lstMyWHItems.RefreshView();

                await Loader.Cancel();
            }
        }

        private async void lstMyWHItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            
            // The selected row is read from the list rather than from the event args, then cast to
            // WarehouseModel.
            WarehouseModel item = (WarehouseModel)this.lstMyWHItems.SelectedItem;

            // Subscribers of "selected_warehouse" on App.Main receive the warehouse before this
            // page is popped.
            MessagingCenter.Send<Page, WarehouseModel>(App.Main, "selected_warehouse", item);
            await Navigation.PopAsync();
            this.lstMyWHItems.SelectedItem = -1;
            
        }
    }
}
