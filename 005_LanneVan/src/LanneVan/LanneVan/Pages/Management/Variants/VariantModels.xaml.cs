/*
 * Shows a list of model records behind a loading popup and lets the user edit, add, search and
 * sort them. LoadData refreshes the view model, binds it, switches between the list and the empty
 * label, and reapplies the current sort. It runs on every appearance and after an add. Editing
 * replaces the changed record in the view model's collection by ID instead of reloading. The sort
 * choice lives in sortData: LoadData fills it from the default field on first load, DoSort
 * overwrites it, and later reloads keep it.
 */
using LanneVan.Models;
using LanneVan.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using LanneVan.Pages.Management.ContentViews;
using Syncfusion.DataSource;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Variants
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VariantModels : ContentPage
    {
        private ModelsModelView modelView;
        /// <summary>
        /// The active sort. It stays null until the first load picks a default field, and every
        /// reload reuses it.
        /// </summary>
        SortItem sortData { get; set; }
        /// <summary>
        /// Sortable fields of ModelModel. They are rebuilt on each load and passed to the sort
        /// dialog.
        /// </summary>
        List<SortItem> sorttList = new List<SortItem>();
        public VariantModels()
        {
            InitializeComponent();
            modelView = new ModelsModelView(false);
            lstItems.SelectionChanged += LstItems_SelectionChanged;
        }

        /// <summary>
        /// Reloads on every appearance, so data changed elsewhere shows up when the user comes back
        /// to this page.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadData();
        }
        private async Task LoadData()
        {
            var popup = await Loader.Show(MultiLanguage.Translate("Loading"));
            await modelView.RefreshData();
            // The page is bound only after the refresh completes, so the list binds to filled
            // items.
            BindingContext = modelView;
            await popup.Cancel();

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


            sorttList = Utils.GetSortableFields(typeof(ModelModel));
            // A sort chosen earlier wins over the default, so reloading after an add keeps the
            // user's order.
            if (sortData != null)
            {
                lstItems.DataSource.SortDescriptors.Clear();
                ListSortDirection listSortDirection = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                {
                    listSortDirection = ListSortDirection.Descending;
                }
                lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
                {
                    PropertyName = sortData.FieldName,
                    Direction = listSortDirection
                });
            }
            else
            {
                // Only the first field marked as default is used, in ascending order. If no field
                // is marked, the existing sort descriptors stay as they were and sortData stays
                // null.
                foreach (var item in sorttList)
                {
                    if (item.IsDefault)
                    {
                        lstItems.DataSource.SortDescriptors.Clear();
                        lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
                        {
                            PropertyName = item.FieldName,
                            Direction = ListSortDirection.Ascending
                        });
                        this.sortData = item;
                        break;
                    }
                }
            }
            lstItems.RefreshView();
        }
        async void LstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var items = e.AddedItems;
            var rowIndex = ((IList<object>)lstItems.DataSource.Items).IndexOf(items[0]);

            var res = await ContentViewDialog.Show(new AdminView_ModelVariantEdit((ModelModel)lstItems.SelectedItem, 0), MultiLanguage.Translate("Edit Item"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"));
            if (res.Success)
            {
                var obj = (ModelModel)res.ExpectedObject;
                // Single throws if no item, or more than one item, has this ID. Replacing the item
                // in place avoids a full reload.
                var index = modelView.Items.IndexOf(modelView.Items.Single(x => x.ID == obj.ID));
                modelView.Items[index] = obj;
            }

            lstItems.SelectedItem = -1;
        }

        public async void btnAddClicked(object sender, EventArgs e)
        {
            var res = await ContentViewDialog.Show(new AdminView_ModelVariantEdit(0), MultiLanguage.Translate("New Item"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"));
            if (res.Success)
            {
                // A new item is not inserted directly; the reload fetches it, and it then gets the
                // current sort.
                await LoadData();
            }
        }

        SearchBar searchBar;
        void OnFilterTextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            // The filter is reassigned on each text change and then re-evaluated across all items.
            if (this.lstItems.DataSource != null)
            {
                this.lstItems.DataSource.Filter = SearchItems;
                this.lstItems.DataSource.RefreshFilter();
            }
        }

        bool SearchItems(object obj)
        {
            // With no search bar yet, or with null text, every item passes. Empty text also lets
            // every item pass, because every string contains the empty string.
            if (searchBar == null || searchBar.Text == null)
            {
                return true;
            }

            // Case-insensitive substring match on Name, so the text "ab" keeps an item named
            // "CAB".
            if ((obj as ModelModel).Name.ToLower().Contains(searchBar.Text.ToLower()))
            {
                return true;
            }

            return false;
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            DoSort(new object(), new EventArgs());
        }

        async void DoSort(object sender, EventArgs e)
        {
            var obj = await Sort.ShowRetain(sorttList, sortData,
                MultiLanguage.Translate("Dialog.Title.Sort"),
                MultiLanguage.Translate("Button.Cancel"),
                MultiLanguage.Translate("Button.Apply"),
                MultiLanguage.Translate("Button.Ascending"),
                MultiLanguage.Translate("Button.Descending"));

            // A null result from the dialog leaves both the sort and the icon unchanged.
            if (obj != null)
            {
                await Loader.Show("İşleniyor...");
                this.sortData = obj;
                if (sortData.Text == "Name" || (sortData.Text == "Brand Name" && !sortData.IsDescending))
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortAB;
                }
                else if (sortData.Text == "Name" || (sortData.Text == "Brand Name" && sortData.IsDescending))
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortZA;
                }
                else
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Sort;
                }

                // Replaces any previous sort with the single chosen field and direction.
                lstItems.DataSource.SortDescriptors.Clear();
                ListSortDirection listSortDirection = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                {
                    listSortDirection = ListSortDirection.Descending;
                }
                lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
                {
                    PropertyName = sortData.FieldName,
                    Direction = listSortDirection
                });

                lstItems.RefreshView();
                await Loader.Cancel();
            }
        }
    }
}
