/*
 * Shows currency records from a view model in a Syncfusion list and lets the user edit a tapped
 * item or add a new one through a dialog, filter by name and pick a sort field. LoadData runs each
 * time the page appears and after a saved addition. It refreshes the view model behind a loading
 * dialog, switches between the list and an empty label, and reapplies the sort. The sortData and
 * sortList fields are shared by LoadData and DoSort, so a chosen sort survives later reloads.
 * Filtering reads the search bar kept by the text-changed handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Pages.Management.ContentViews;
using LanneVan.Views;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.ExchangeRate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExchangeRatesListPage : ContentPage
    {
        AdminExchangeRatesListView modelView;
        /// <summary>
        /// Current sort choice. It is null until LoadData picks the default field, then kept, so a
        /// reload reapplies the user's order instead of resetting it.
        /// </summary>
        SortItem sortData { get; set; }
        /// <summary>
        /// Sortable fields of CurrencyModel, rebuilt on every LoadData and offered by the sort
        /// dialog.
        /// </summary>
        List<SortItem> sortList = new List<SortItem>();
        /// <summary>
        /// Last search bar that raised a text change; SearchItems reads its text on every filter
        /// pass.
        /// </summary>
        SearchBar searchBar;

        public ExchangeRatesListPage()
        {
            InitializeComponent();

            modelView = new AdminExchangeRatesListView(false);
            BindingContext = modelView;
            lstItems.SelectionChanged += LstItems_SelectionChanged;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not just the first, so returning to the page refetches the
            // data.
            await LoadData();
        }
        async Task LoadData()
        {
            LoadingDialogPage loader = await Loader.Show(MultiLanguage.Translate("Loading"));
            await modelView.RefreshData();
            await loader.Cancel();

            // An empty result hides the list and shows the empty label instead.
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

            sortList = Utils.GetSortableFields(typeof(CurrencyModel));
            if (sortData != null)
            {
                // Clearing first keeps exactly one descriptor, so repeated reloads never stack
                // sort levels.
                lstItems.DataSource.SortDescriptors.Clear();

                ListSortDirection direction = ListSortDirection.Ascending;

                if (sortData.IsDescending)
                {
                    direction = ListSortDirection.Descending;
                }

                lstItems.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = direction });
            }
            else
            {
                // Only the first field flagged as default is used and stored. If none is flagged,
                // any existing descriptors stay as they were.
                foreach (SortItem item in sortList)
                {
                    if (item.IsDefault)
                    {
                        lstItems.DataSource.SortDescriptors.Clear();
                        lstItems.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = item.FieldName, Direction = ListSortDirection.Ascending });
                        sortData = item;
                        break;
                    }
                }
            }

            lstItems.RefreshView();
        }


        async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            System.Collections.Generic.IList<object> items = e.AddedItems;
            object pp = lstItems.DataSource.Items.IndexOf(items[0]);
            DialogResult result = await ContentViewDialog.Show(new AdminView_CurrencyEdit((CurrencyModel)lstItems.SelectedItem), MultiLanguage.Translate("Edit Item"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"));

            if (result.Success)
            {
                CurrencyModel newitem = (CurrencyModel)result.ExpectedObject;
                // Single throws unless exactly one item has the saved ID. Replacing that slot
                // updates one row without a full reload.
                int index = modelView.Items.IndexOf(modelView.Items.Single(x => x.ID == newitem.ID));
                modelView.Items[index] = newitem;
            }

            lstItems.SelectedItem = -1;
        }

        public async void btnAddClicked(System.Object sender, System.EventArgs e)
        {
            // The new item reaches the list only through the full reload that follows a successful
            // save.
            DialogResult result = await ContentViewDialog.Show(new AdminView_CurrencyEdit(), MultiLanguage.Translate("New Item"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"));

            if (result.Success)
            {
                await LoadData();
            }
        }

        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (lstItems.DataSource != null)
            {
                // Reassigning the filter and calling RefreshFilter reruns SearchItems over every
                // item on each keystroke.
                lstItems.DataSource.Filter = SearchItems;
                lstItems.DataSource.RefreshFilter();
            }
        }

        private bool SearchItems(object obj)
        {
            // With no text every item passes. Otherwise both sides are lowercased, so typing "eur"
            // keeps an item named "Euro".
            if (searchBar == null || searchBar.Text == null)
                return true;

            if ((obj as CurrencyModel).Name.ToLower().Contains(searchBar.Text.ToLower()))
                return true;

            return false;
        }

        void btnSort_Clicked(System.Object sender, System.EventArgs e)
        {
            DoSort(new object(), new EventArgs());
        }

        private async void DoSort(object sender, EventArgs e)
        {
            // The current sortData is passed in so the dialog opens on the active choice. A null
            // result leaves the sort and icon unchanged.
            SortItem resultItem = await Tellenex.Xam.Dialogs.Sort.ShowRetain(sortList, sortData,
                    MultiLanguage.Translate("Dialog.Title.Sort"),
                    MultiLanguage.Translate("Button.Cancel"),
                    MultiLanguage.Translate("Button.Apply"),
                    MultiLanguage.Translate("Button.Ascending"),
                    MultiLanguage.Translate("Button.Descending")
                );

            if (resultItem != null)
            {
                await Tellenex.Xam.Dialogs.Loader.Show("İşleniyor...");

                sortData = resultItem;
                // The icon is chosen by the field's display text: alphabetical up or down for
                // Name, a generic sort icon for any other field.
                if (sortData.Text == "Name" && !sortData.IsDescending)
                {
                    btnSort.Icon = ToolIcon.SortByAlphaAsc;
                }
                else if (sortData.Text == "Name" && sortData.IsDescending)
                {
                    btnSort.Icon = ToolIcon.SortByAlphaDesc;
                }
                else
                {
                    btnSort.Icon = ToolIcon.Sort;
                }

                lstItems.DataSource.SortDescriptors.Clear();

                ListSortDirection direction = ListSortDirection.Ascending;

                if (sortData.IsDescending)
                {
                    direction = ListSortDirection.Descending;
                }

                // Built like the one in LoadData, so a later reload restores this same field and
                // direction.
                lstItems.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = direction });
                lstItems.RefreshView();

                await Tellenex.Xam.Dialogs.Loader.Cancel();
            }
        }
    }
}
