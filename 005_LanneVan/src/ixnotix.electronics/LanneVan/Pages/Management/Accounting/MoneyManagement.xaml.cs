/*
 * Shows a list of accounts that can be sorted. LoadData refreshes the view model, then shows
 * either the list or an empty label. It then builds the sort options from AccountModel's fields
 * and applies either the kept sort or the first default field in ascending order. The sort menu
 * handler opens a dialog preset to the current choice, stores the pick in sortData and replaces
 * the list's sort descriptor. Both methods share sortList and sortData, so the sort dialog depends
 * on LoadData having filled sortList first.
 */
using Forms9Patch;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Internals;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Pages.Interviews;
using LanneVan.Utility;
using LanneVan.ViewModels.Management.Accounting;
using Newtonsoft.Json;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Accounting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoneyManagement : ContentPage
    {
        // Constructor
        public MoneyManagement()
        {
            // UI
            this.InitComponents();

            // Load
            this.LoadData();
        }

        // Load Data
        private async Task LoadData()
        {
            // Start Loading
            LoadingDialogPage loadingPage = null;
            // The blocking loader appears only while ItemsLoaded is false, which is until the
            // first load finishes; loads after that refresh without it.
            if (!this.ItemsLoaded)
                loadingPage = await Tellenex.Xam.Dialogs.Loader.Show(MultiLanguage.Translate("Loading"));

            // Load Data
            try
            {
                await this.viewModel.RefreshData();
            }
            catch (Exception ex)
            {
                // A failed refresh is only written to debug output, so the page goes on with
                // whatever Items already holds.
                System.Diagnostics.Debug.WriteLine(ex);
            }

            // Clear Selected Items
            this.lstItems.SelectedItems.Clear();

            // Set Visuals
            this.BindingContext = this.viewModel;
            // The item count alone decides which view shows, and lblEmptyFilter stays hidden in
            // both branches.
            if (this.viewModel.Items.Count > 0)
            {
                this.lstItems.IsVisible = true;
                this.lblEmpty.IsVisible = false;
                this.lblEmptyFilter.IsVisible = false;
            }
            else
            {
                this.lstItems.IsVisible = false;
                this.lblEmpty.IsVisible = true;
                this.lblEmptyFilter.IsVisible = false;
            }

            // Stop Loading
            if (loadingPage != null)
                await loadingPage.Cancel();

            // Load Sorts
            this.sortList = Utils.GetSortableFields(typeof(AccountModel));
            // Single throws if the named field is missing or appears more than once, so each of
            // these three names must occur exactly once in the sortable fields.
            this.sortList.Remove(this.sortList.Single(x => x.FieldName == "ID"));
            this.sortList.Remove(this.sortList.Single(x => x.FieldName == "SurName"));
            this.sortList.Remove(this.sortList.Single(x => x.FieldName == "JobTitle"));

            // Default Sort
            if (this.sortData != null)
            {
                // Sort
                this.lstItems.DataSource.SortDescriptors.Clear();
                // A sort kept from an earlier load is applied again with its own direction instead
                // of falling back to the default.
                ListSortDirection listSortDirection = ListSortDirection.Ascending;
                if (this.sortData.IsDescending)
                    listSortDirection = ListSortDirection.Descending;
                this.lstItems.DataSource.SortDescriptors.Add(new SortDescriptor()
                {
                    PropertyName = this.sortData.FieldName,
                    Direction = listSortDirection
                });
            }
            else
            {
                // Only the first field marked IsDefault is used, always ascending; if none is
                // marked, the list is left without a sort descriptor and sortData stays null.
                foreach (SortItem item in this.sortList)
                {
                    if (item.IsDefault)
                    {
                        // Sort
                        this.lstItems.DataSource.SortDescriptors.Clear();
                        this.lstItems.DataSource.SortDescriptors.Add(new SortDescriptor()
                        {
                            PropertyName = item.FieldName,
                            Direction = ListSortDirection.Ascending
                        });
                        // Storing the default lets the sort dialog open with it preselected.
                        this.sortData = item;
                        break;
                    }
                }
            }
            // Set last, so a load that is still running keeps the loader shown on the first pass.
            this.ItemsLoaded = true;
        }

        // Open Sort Window
        private async void lstItemsMenu_Sort_Clicked(object sender, EventArgs e)
        {
            // Show Sort Window
            SortItem item = await Tellenex.Xam.Dialogs.Sort.ShowRetain(this.sortList, this.sortData,
                MultiLanguage.Translate("Dialog.Title.Sort"),
                MultiLanguage.Translate("Button.Cancel"),
                MultiLanguage.Translate("Button.Apply"),
                MultiLanguage.Translate("Button.Ascending"),
                MultiLanguage.Translate("Button.Descending"));

            // Exit If No Selection
            if (item == null)
                return;

            // Start Loading
            LoadingDialogPage loadingPage = await Tellenex.Xam.Dialogs.Loader.Show("İşleniyor...");

            // Set Current Sort
            this.sortData = item;

            // Change Sort Button Image
            if (this.sortData.Text == "Name" && !this.sortData.IsDescending)
            {
                // The icon checks the display Text rather than FieldName: Name ascending gives
                // ArrowDown, Name descending gives ArrowUp.
                this.btnSort.Icon = ToolIcon.ArrowDown;
            }
            else if (this.sortData.Text == "Name" && this.sortData.IsDescending)
            {
                this.btnSort.Icon = ToolIcon.ArrowUp;
            }
            else
            {
                // Any field other than Name shows the generic sort icon, whatever its direction.
                this.btnSort.Icon = ToolIcon.Sort;
            }

            // Remove Sort From List
            this.lstItems.DataSource.SortDescriptors.Clear();

            // Sort
            ListSortDirection listSortDirection = ListSortDirection.Ascending;
            if (item.IsDescending)
                listSortDirection = ListSortDirection.Descending;
            // Clearing first keeps a single active descriptor, so the new field replaces the old
            // sort instead of becoming a secondary key.
            this.lstItems.DataSource.SortDescriptors.Add(new SortDescriptor()
            {
                PropertyName = item.FieldName,
                Direction = listSortDirection
            });

            // Stop Loading
            await Tellenex.Xam.Dialogs.Loader.Cancel();
        }
    }
}
