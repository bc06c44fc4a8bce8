/*
 * Shows a searchable, sortable list of categories and lets the user add or edit one through a
 * dialog. Each time the page appears, LoadData refreshes the model view behind a loading
 * indicator, binds it, switches between the list and the empty label, and reapplies a sort.
 * sortData keeps the chosen sort across reloads: the first load picks the field flagged as
 * default, and the sort dialog replaces it later. Search bar text drives a filter predicate on the
 * list's data source, and saved edits replace the matching item in place, while a new item causes
 * a full reload.
 */
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Pages.Management.ContentViews;
using LanneVan.Views;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Categories
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryListPage : ContentPage
    {
        /// <summary>
        /// Source of the bound items; built once in the constructor and refreshed on every load.
        /// </summary>
        private AdminCategoryListModelView modelView;
        /// <summary>
        /// Search bar that last raised a text change; SearchItems reads its text, and while it is
        /// null every item passes the filter.
        /// </summary>
        private SearchBar searchBar;
        /// <summary>
        /// Sortable fields of the category model, rebuilt on each load and handed to the sort
        /// dialog.
        /// </summary>
        private List<SortItem> sortList = new List<SortItem>();
        /// <summary>
        /// Current sort choice, kept between loads so a user-picked sort is reapplied instead of
        /// the default.
        /// </summary>
        private SortItem sortData { get; set; }
        public CategoryListPage()
        {
            InitializeComponent();
            modelView = new AdminCategoryListModelView(false);
            lstItems.SelectionChanged += LstItems_SelectionChanged;
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so coming back to the page refetches the data.
            await LoadData();
        }
        async Task LoadData()
        {
            var loader = await Loader.Show(MultiLanguage.Translate("Loading"));
            await modelView.RefreshData();
            // The binding context is assigned after the refresh completes, so the list binds to
            // the fetched items.
            BindingContext = modelView;
            await loader.Cancel();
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
            sortList = LanneVan.Utils.GetSortableFields(typeof(Models.CategoriesModel));
            // A sort already chosen wins. Otherwise the first field flagged as default is applied
            // ascending and stored in sortData. If no field is flagged, the existing descriptors
            // are left as they are.
            if (sortData != null)
            {
                lstItems.DataSource.SortDescriptors.Clear();
                ListSortDirection direction = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    direction = ListSortDirection.Descending;
                lstItems.DataSource.SortDescriptors.Add(new SortDescriptor()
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
                        lstItems.DataSource.SortDescriptors.Add(new SortDescriptor()
                        {
                            PropertyName = item.FieldName,
                            Direction = ListSortDirection.Ascending
                        });
                        sortData = item;
                        break;
                    }
                }
            }
            // Redraws the list so the new descriptors take effect.
            lstItems.RefreshView();
        }
        async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Opens the edit view on the selected category. On save, the returned object replaces
            // the item with the same ID at that item's index, so its position is kept. Single
            // needs exactly one match and throws otherwise.
            var result = await ContentViewDialog.Show(new AdminView_CategoryEdit((Models.CategoriesModel)lstItems.SelectedItem), MultiLanguage.Translate("Edit Item"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"));
            if (result.Success)
            {
                var edited = (Models.CategoriesModel)result.ExpectedObject;
                var index = modelView.Items.IndexOf(modelView.Items.Single(x => x.ID == edited.ID));
                modelView.Items[index] = edited;
            }
            lstItems.SelectedItem = -1;
        }
        public async void btnAddClicked(object sender, EventArgs e)
        {
            // A saved new item is not inserted locally; the full reload below fetches it and
            // reapplies the current sort.
            var result = await ContentViewDialog.Show(new AdminView_CategoryEdit(), MultiLanguage.Translate("New Item"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"));
            if (result.Success)
            {
                await LoadData();
            }

        }
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // The sender is stored so the predicate can read the latest text whenever the filter
            // is re-evaluated.
            searchBar = sender as SearchBar;
            if (lstItems.DataSource != null)
            {
                lstItems.DataSource.Filter = SearchItems;
                lstItems.DataSource.RefreshFilter();
            }
        }
        /// <summary>
        /// Matches case-insensitively on Name by substring. For example, the text "bo" keeps
        /// "Books" and drops "Tools". Empty text matches every name.
        /// </summary>
        bool SearchItems(object obj)
        {
            if (searchBar == null || searchBar.Text == null)
                return true;
            else if ((obj as Models.CategoriesModel).Name.ToLower().Contains(searchBar.Text.ToLower()))
                return true;
            else
                return false;
        }
        void btnSort_Clicked(System.Object sender, System.EventArgs e)
        {
            DoSort(new object(), new EventArgs());
        }
        async void DoSort(object sender, EventArgs e)
        {
            var result = await Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));
            if (result != null)
            {
                await Loader.Show("İşleniyor...");
                sortData = result;
                // Name and Parent Name get text-style icons for each direction. Any other field
                // shows the generic active-sort icon.
                if ((sortData.Text == "Name" || sortData.Text == "Parent Name") && !(sortData.IsDescending))
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortAsText;
                else if ((sortData.Text == "Name" || sortData.Text == "Parent Name") && (sortData.IsDescending))
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortReverseAsText;
                else
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortByFieldsActive;
                // Replaces any earlier descriptor so only one sort field applies at a time.
                lstItems.DataSource.SortDescriptors.Clear();
                ListSortDirection direction = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    direction = ListSortDirection.Descending;
                lstItems.DataSource.SortDescriptors.Add(new SortDescriptor()
                {
                    PropertyName = sortData.FieldName,
                    Direction = direction
                });
                lstItems.RefreshView();
                await Loader.Cancel();
            }
        }
    }
}
