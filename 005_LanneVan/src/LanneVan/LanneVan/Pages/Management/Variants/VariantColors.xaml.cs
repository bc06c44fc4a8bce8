/*
 * Loads color records through ColorModelsView into a Syncfusion list and supports editing, adding,
 * text filtering and sorting. Each time the page appears, it refreshes data behind a loading
 * dialog and shows either the list or an empty label. It then reapplies the current sort, or the
 * field marked as default if none is chosen. Selecting a row opens an edit dialog and, on save,
 * replaces the item with the same ID, while adding reloads everything. The sortData field is
 * shared by LoadData and DoSort, so a chosen sort survives reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Pages.Management.ContentViews;
using LanneVan.Views;
using Newtonsoft.Json;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Variants
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VariantColors : ContentPage
    {
        /// <summary>
        /// Built with false at construction, refreshed on every load and then set as the page's
        /// binding context.
        /// </summary>
        ColorModelsView modelView;
        /// <summary>
        /// Current sort choice; null until LoadData adopts the default field or the user applies
        /// one in DoSort.
        /// </summary>
        SortItem sortData { get; set; }
        /// <summary>
        /// Sortable fields of ColorModel, rebuilt on every load and passed to the sort dialog.
        /// </summary>
        List<SortItem> sortList = new List<SortItem>();

        public VariantColors()
        {
            InitializeComponent();
            this.modelView = new ColorModelsView(false);

            lstItems.SelectionChanged += LstItems_SelectionChanged;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including returning from another page, so data and sort
            // are refreshed each time.
            await LoadData();
        }

        async Task LoadData()
        {
            {
                var dlg = await Loader.Show(MultiLanguage.Translate("Loading"));

                await modelView.RefreshData();
                // Assigned only after the refresh finishes, so bindings see the loaded items.
                BindingContext = modelView;

                await dlg.Cancel();
            }

            // With zero items only lblEmpty is visible; otherwise only the list is.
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

            sortList = Utils.GetSortableFields(typeof(ColorModel));
            // A stored choice takes precedence over the default, so a sort picked by the user
            // persists across reloads.
            if (sortData != null)
            {
                lstItems.DataSource.SortDescriptors.Clear();

                ListSortDirection sortDir = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    sortDir = ListSortDirection.Descending;
                lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
                {
                    PropertyName = sortData.FieldName,
                    Direction = sortDir
                }
                );
            }
            else
                foreach (var item in sortList)
                {
                    // Only the first field flagged as default is applied, always ascending; if
                    // none is flagged, no descriptor is added and sortData stays null.
                    if (item.IsDefault)
                    {
                        lstItems.DataSource.SortDescriptors.Clear();
                        lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
                        {
                            PropertyName = item.FieldName,
                            Direction = ListSortDirection.Ascending
                        }
                        );
                        // Storing the default here makes later loads take the branch above instead
                        // of searching the list again.
                        sortData = item;
                        break;
                    }
                }
            lstItems.RefreshView();
        }

        async void LstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var item = await ContentViewDialog.Show(new AdminView_ColorVariantEdit((ColorModel)lstItems.SelectedItem), MultiLanguage.Translate("Edit Item"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"), "", false, false);

            if (item.Success == true)
            {
                var obj = (ColorModel)item.ExpectedObject;
                // Single throws if zero or several items share the saved ID; the found index is
                // used to swap in the edited object in place.
                var idx = modelView.Items.IndexOf(modelView.Items.Single(x => x.ID == obj.ID));
                modelView.Items[idx] = obj;
            }

            ((SfListView)sender).SelectedItem = -1;
        }

        public async void btnAddClicked(object sender, EventArgs e)
        {
            var item = await ContentViewDialog.Show(new AdminView_ColorVariantEdit(), MultiLanguage.Translate("New Item"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"), "", false, false);

            if (item.Success == true)
            {
                // The new item is not inserted locally; the whole list is reloaded, which also
                // reapplies the sort.
                await LoadData();
            }
        }

        SearchBar searchBar;

        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Kept in a field so SearchItems, which the data source calls for each item, can read
            // the current text.
            searchBar = sender as SearchBar;

            if (lstItems.DataSource != null)
            {
                lstItems.DataSource.Filter = SearchItems;
                lstItems.DataSource.RefreshFilter();
            }
        }

        bool SearchItems(object obj)
        {
            // Without a search bar yet, or with null text, every item passes the filter.
            if (searchBar == null || searchBar.Text == null)
                return true;

            var lastname = (obj as ColorModel).Name;
            // Case-insensitive substring match on Name only, e.g. the text "re" keeps both "Green"
            // and "Red".
            if (lastname.ToLower().Contains(searchBar.Text.ToLower()))
                return true;
            else
                return false;
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            DoSort(new object(), new EventArgs());
        }

        async void DoSort(object sender, EventArgs e)
        {
            // A null result means the dialog was cancelled, and the current sort is left
            // unchanged.
            var s1 = await Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));

            if (s1 != null)
            {
                await Loader.Show("İşleniyor...");

                sortData = s1;

                // Alphabetic icons are used only when the choice's Text is "Name": Name descending
                // gives SortAlphaDesc, and any other field gives SortNumeric whatever its
                // direction.
                if (sortData.Text == "Name" && !sortData.IsDescending)
                    btnSort.Icon = ToolIcon.SortAlphaAsc;
                else if (sortData.Text == "Name" && sortData.IsDescending)
                    btnSort.Icon = ToolIcon.SortAlphaDesc;
                else
                    btnSort.Icon = ToolIcon.SortNumeric;

                // Clearing first leaves one active descriptor, so the new choice replaces the
                // earlier sort instead of adding to it.
                lstItems.DataSource.SortDescriptors.Clear();

                ListSortDirection sortDir = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    sortDir = ListSortDirection.Descending;
                lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
                {
                    PropertyName = sortData.FieldName,
                    Direction = sortDir
                }
                );

                lstItems.RefreshView();

                await Loader.Cancel();
            }
        }
    }
}
