/*
 * Lists sub-model records in a Syncfusion list view, and lets the user filter them by name, sort
 * them by a chosen field, and add or edit entries through dialogs. Each time the page appears, the
 * view model's data is refreshed behind a loading dialog and the page is rebound to it. The empty
 * label is then toggled, and a sort is reapplied: the remembered choice if there is one, otherwise
 * the field marked as default. Saving an edit replaces the matching item by ID, while adding an
 * item reloads everything. The sort choice and the last search bar are kept in fields so that
 * reloads and filter callbacks reuse them.
 */
using Tellenex.Xam.Dialogs;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using LanneVan.Models;
using LanneVan.Pages.Management.ContentViews;
using LanneVan.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;

namespace LanneVan.Pages.Management.Variants
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VariantSubModels : ContentPage
    {
        /// <summary>
        /// Created once with false, then refilled by RefreshData on every load, so the binding
        /// always points at the same instance.
        /// </summary>
        Products_SubModelsView modelView;

        /// <summary>
        /// Rebuilt from SubModelModel's sortable fields on each load and offered as the choices in
        /// the sort dialog.
        /// </summary>
        List<SortItem> sortList = new List<SortItem>();
        /// <summary>
        /// Current sort. It stays null until LoadData picks a default or the user sorts, and it
        /// survives reloads.
        /// </summary>
        SortItem sortData { get; set; }

        /// <summary>
        /// Captured from the text-changed event so that SearchItems can read the current text
        /// later.
        /// </summary>
        SearchBar searchBar;

        public VariantSubModels()
        {
            InitializeComponent();
            modelView = new Products_SubModelsView(false);
            lstItems.SelectionChanged += LstItems_SelectionChanged;
        }

        protected async override void OnAppearing() 
        {
            base.OnAppearing();

            // OnAppearing fires on every return to this page, so data, visibility and sort are
            // refreshed each time.
            await LoadData();
        }

        private async Task LoadData()
        {
            var loadDialog = await Loader.Show(MultiLanguage.Translate("Loading"));

            await modelView.RefreshData();
            BindingContext = modelView;

            await loadDialog.Cancel();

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

            sortList = Utils.GetSortableFields(typeof(SubModelModel));

            // If the user chose descending on some field, a reload keeps that choice instead of
            // reverting to the default.
            if (sortData != null)
            {
                lstItems.DataSource.SortDescriptors.Clear();
                var sortDirection = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    sortDirection = ListSortDirection.Descending;
                lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
                {
                    PropertyName = sortData.FieldName,
                    Direction = sortDirection
                });

            }
            else
            {
                // Only the first IsDefault field is applied because of the break. If no field is
                // default, sortData stays null and the existing descriptors are left as they are.
                foreach (SortItem item in sortList)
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
            // Redraws the list so that the descriptor changes take effect.
            lstItems.RefreshView();
        }
           

        private async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var index = (lstItems.DataSource.Items as IList<object>).IndexOf(e.AddedItems[0]);

            var result = await Tellenex.Xam.Dialogs.ContentViewDialog.Show(new AdminView_SubModelVariantsEdit((SubModelModel)lstItems.SelectedItem, 0), MultiLanguage.Translate("Edit Item"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"), "", false, false);
            if (result.Success)
            {
                var obj = ((SubModelModel)result.ExpectedObject);
                // Single throws if no item, or more than one item, has the saved ID. The edited
                // object takes the same position in Items.
                var objIndex = modelView.Items.IndexOf(modelView.Items.Single(x => x.ID == obj.ID));
                modelView.Items[objIndex] = obj;
            }

            lstItems.SelectedItem = -1;
        }

        public async void btnAddClicked(object sender, EventArgs e)
        {

            var result = await Tellenex.Xam.Dialogs.ContentViewDialog.Show(new AdminView_SubModelVariantsEdit(0), MultiLanguage.Translate("New Item"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"), "", false, false);
            if (result.Success)
            {
                // A full reload, rather than an insert, sorts the new row and updates the
                // empty-label visibility.
                await LoadData();
            }

        }       




        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (lstItems.DataSource != null)
            {
                // Reassigned on every keystroke. RefreshFilter then re-runs SearchItems over all
                // items.
                lstItems.DataSource.Filter = SearchItems;
                lstItems.DataSource.RefreshFilter();
            }
        }

        bool SearchItems(object obj)
        {
            // With no search bar captured yet, or null text, every item passes.
            if (searchBar == null || searchBar.Text == null)
                return true;

            // The match is a case-insensitive substring: both sides are lowered, so "ab" matches
            // "Cab".
            if ((obj as SubModelModel).Name.ToLower().Contains(searchBar.Text.ToLower()))
                return true;

            return false;
        }

        void btnSort_Clicked(System.Object sender, System.EventArgs e)
        {
            DoSort(new object(), new EventArgs());
        }

        async void DoSort(object sender, EventArgs e)
        {
            // The current sortData is passed in so the dialog can show it. A null result means the
            // user cancelled, and nothing changes.
            var result = await Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));
            if (result != null)
            {
                var dialog = await Loader.Show("İşleniyor...");

                sortData = result;
                // The direction icon appears only for these three display texts. Any other field
                // shows the Normal icon whatever its direction.
                if ((sortData.Text == "Name" || sortData.Text == "Brand Name" || sortData.Text == "Model Name") && !sortData.IsDescending)
                    btnSort.Icon = ToolIcon.Down;
                else if ((sortData.Text == "Name" || sortData.Text == "Brand Name" || sortData.Text == "Model Name") && sortData.IsDescending)
                    btnSort.Icon = ToolIcon.Up;
                else
                    btnSort.Icon = ToolIcon.Normal;


                // Mirrors the sort step in LoadData. Storing the result in sortData above lets the
                // next reload reapply it.
                lstItems.DataSource.SortDescriptors.Clear();
                var sortDirection = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    sortDirection = ListSortDirection.Descending;
                lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
                {
                    PropertyName = sortData.FieldName,
                    Direction = sortDirection
                });
                lstItems.RefreshView();

                await Loader.Cancel();

            }
        }
    }
}
