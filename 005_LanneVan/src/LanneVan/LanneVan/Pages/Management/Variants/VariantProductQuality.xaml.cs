/*
 * Lists quality-type records for management, with search, sorting, adding and editing. Each time
 * the page appears, LoadData refreshes the shared view model, binds it, shows either the list or
 * the empty label, and reapplies the current sort or a default one. Selecting a row opens an edit
 * dialog and swaps the saved record into the view model by ID, while adding opens the same dialog
 * without a record and reloads on success. The fields searchBar and sortData hold search and sort
 * state between events, and the filter predicate and later reloads read them.
 */
using LanneVan.Models;
using Newtonsoft.Json;
using Plugin.Media;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Variants
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VariantProductQuality : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and reused on every load; RefreshData repopulates it
        /// rather than a new instance being built.
        /// </summary>
        LanneVan.Views.ProductQualityModelsView modelView;
        SearchBar searchBar;
        /// <summary>
        /// Stays null until LoadData picks a default field or the user applies a sort; it survives
        /// reloads, so the chosen order is kept when the page appears again.
        /// </summary>
        private Tellenex.Xam.Dialogs.SortItem sortData { get; set; }
        /// <summary>
        /// Rebuilt on every load from the sortable fields of QualityTypeModel and handed to the
        /// sort dialog.
        /// </summary>
        List<Tellenex.Xam.Dialogs.SortItem> sorttList = new List<Tellenex.Xam.Dialogs.SortItem>();

        public VariantProductQuality()
        {
            InitializeComponent();

            modelView = new LanneVan.Views.ProductQualityModelsView(false);

            this.lstItems.SelectionChanged += LstItems_SelectionChanged;
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing runs on every display of the page, so the data is refetched after
            // returning from other pages.
            await LoadData();
        }
        private async System.Threading.Tasks.Task LoadData()
        {
            var loader = await Tellenex.Xam.Dialogs.Loader.Show(MultiLanguage.Translate("Loading"));

            // The view model is refreshed before binding so the list binds to filled data, and the
            // loader closes only after both steps.
            await modelView.RefreshData();
            this.BindingContext = modelView;
            await loader.Cancel();
            // For example, zero items hides the list and shows lblEmpty instead.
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
            sorttList = Utils.GetSortableFields(typeof(QualityTypeModel));
            // An existing sort choice takes priority over the default field.
            if (sortData != null)
            {
                this.lstItems.DataSource.SortDescriptors.Clear();
                var sortDirection = Syncfusion.DataSource.ListSortDirection.Ascending;
                if (sortData.IsDescending)
                {
                    sortDirection = Syncfusion.DataSource.ListSortDirection.Descending;
                }
                this.lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = sortData.FieldName, Direction = sortDirection });
            }
            else
            {
                // Only the first field marked IsDefault is used. If none is marked, the
                // descriptors are left as they are and sortData stays null, so the next load
                // searches again.
                foreach (Tellenex.Xam.Dialogs.SortItem item in sorttList)
                {
                    if (item.IsDefault)
                    {
                        this.lstItems.DataSource.SortDescriptors.Clear();
                        this.lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = item.FieldName, Direction = Syncfusion.DataSource.ListSortDirection.Ascending });
                        sortData = item;
                        break;
                    }
                }
            }
            // Redraws the list so the new sort descriptors take effect.
            this.lstItems.RefreshView();
        }
        private async void LstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {

            var newValue = e.AddedItems;
            var index = this.lstItems.DataSource.Items.IndexOf(newValue[0]);
            // The edit view receives the currently selected record and awaits the user's Save or
            // Cancel.
            var result = await Tellenex.Xam.Dialogs.ContentViewDialog.Show(new LanneVan.Pages.Management.ContentViews.AdminView_ProductQualityVariantsEdit((LanneVan.Models.QualityTypeModel)lstItems.SelectedItem, 0), MultiLanguage.Translate("Edit Item"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"), "", false, false);

            if (result.Success)
            {
                LanneVan.Models.QualityTypeModel PTM = result.ExpectedObject as LanneVan.Models.QualityTypeModel;

                // Single requires exactly one item with the saved ID, otherwise it throws.
                var executeIndex = modelView.Items.IndexOf(modelView.Items.Single(x => x.ID == PTM.ID));
                // Replaces the item in place instead of reloading, which keeps the current sort
                // and filter.
                modelView.Items[executeIndex] = PTM;
            }
            // Clears the selection whether the dialog was saved or cancelled.
            lstItems.SelectedItem = -1;
        }
        public async void btnAddClicked(object sender, EventArgs e)
        {
            var result = await Tellenex.Xam.Dialogs.ContentViewDialog.Show(new LanneVan.Pages.Management.ContentViews.AdminView_ProductQualityVariantsEdit(0), MultiLanguage.Translate("New Item"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"), "", false, false);
            if (result.Success)
            {
                // A full reload brings in the new record and reapplies sorting.
                await this.LoadData();
            }
        }
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Kept in a field so that SearchItems can read the current text each time the filter
            // runs.
            searchBar = sender as SearchBar;
            if (this.lstItems.DataSource != null)
            {
                // The filter predicate is reassigned on each change and RefreshFilter re-evaluates
                // every item.
                this.lstItems.DataSource.Filter = this.SearchItems;
                this.lstItems.DataSource.RefreshFilter();
            }

        }
        //Filter items based on searchbar text
        private bool SearchItems(object obj)
        {
            // With no search bar or null text, every item passes; empty text also passes below,
            // because Contains("") is true.
            if (searchBar == null || searchBar.Text == null)
            {
                return true;
            }
            // Matching is a case-insensitive substring test; for example, text "ext" matches the
            // name "Extra".
            if ((obj as QualityTypeModel).Name.ToLower().Contains(searchBar.Text.ToLower()))
            {
                return true;
            }
            return false;
        }
        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // Reuses DoSort with placeholder arguments.
            DoSort(new object(), new EventArgs());
        }

        async void DoSort(object sender, EventArgs e)
        {
            var result = await Tellenex.Xam.Dialogs.Sort.ShowRetain(sorttList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));

            // A null result means the dialog was cancelled, so sorting and the icon stay
            // unchanged.
            if (result != null)
            {
                await Tellenex.Xam.Dialogs.Loader.Show("İşleniyor...");
                sortData = result;
                // The direction icon is shown only when sorting by the "Name" text; any other
                // field gets the plain sort icon.
                if (sortData.Text == "Name" && sortData.IsDescending == false)
                {
                    this.btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.BarSortDownT;
                }
                else if (sortData.Text == "Name" && sortData.IsDescending == true)
                {
                    this.btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.BarSortUp;
                }
                else
                {
                    this.btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.BarSort;
                }

                // Clearing first keeps exactly one sort descriptor active.
                this.lstItems.DataSource.SortDescriptors.Clear();

                var sortDirection = Syncfusion.DataSource.ListSortDirection.Ascending;
                if (sortData.IsDescending)
                {
                    sortDirection = Syncfusion.DataSource.ListSortDirection.Descending;
                }
                this.lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = sortData.FieldName, Direction = sortDirection });

                this.lstItems.RefreshView();
                await Tellenex.Xam.Dialogs.Loader.Cancel();
            }
        }
    }
}
