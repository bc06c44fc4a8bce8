/*
 * Shows supplier accounts from AdminSupplierListModelView in a Syncfusion list, with name search,
 * a sort dialog and a per-row options menu. LoadData fetches items only while isLoaded is false;
 * an "admin_supplier_update" message clears that flag, so the next OnAppearing reloads. The chosen
 * sort is kept in sortData and reapplied after every appearance, so it survives reloads. Tapping a
 * row opens SupplierDetails, and the options button opens edit, group or new-employee pages for
 * that row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Enums = Tellenex.Xam.Controls.Enums;
using Syncfusion.DataSource;
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using Xamarin.Essentials;
using Color = Xamarin.Forms.Color;
using Device = Xamarin.Forms.Device;

namespace LanneVan.Pages.Management.Supplier
{

    public partial class SupplierList : ContentPage
    {

        #region Sorting
        /// <summary>
        /// Current sort choice: null until LoadData picks the default field or the user applies one
        /// in DoSort.
        /// </summary>
        private SortItem sortData { get; set; }
        /// <summary>
        /// Rebuilt from AccountModel's sortable fields on each LoadData and handed to the sort
        /// dialog.
        /// </summary>
        List<SortItem> sortList = new List<SortItem>();
        #endregion



        private AdminSupplierListModelView viewModel;
        private SearchBar searchBar;

        public SupplierList()
        {
            InitializeComponent();

            viewModel = new AdminSupplierListModelView(false);

            lstSuppliers.SelectionChanged += LstItems_SelectionChanged;

            // Unsubscribing before subscribing keeps a single handler for this page instance.
            MessagingCenter.Unsubscribe<Page>(this, "admin_supplier_update");
            MessagingCenter.Subscribe<Page>(this, "admin_supplier_update", sender =>
            {
                // Only marks the data stale; the reload happens in LoadData on the next
                // OnAppearing.
                isLoaded = false;
            });

            NavStack.Clear(this, true);
        }

        private async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {

            var item = e.AddedItems[0];
            // The looked-up entry is the added item itself, cast to AccountModel, or null if it is
            // not one.
            int index = lstSuppliers.DataSource.Items.IndexOf(item);
            var data = lstSuppliers.DataSource.Items[index] as AccountModel;

            // Clearing the selection leaves the row unselected, so tapping the same supplier again
            // counts as a new selection.
            lstSuppliers.SelectedItems.Clear();

            await Navigation.PushAsync(new SupplierDetails(data), false);

        }


        /// <summary>
        /// Gate for LoadData: while true, appearing again skips the fetch and only reapplies
        /// sorting.
        /// </summary>
        private bool isLoaded { get; set; } = false;

        private async Task LoadData()
        {

            if (!isLoaded)
            {
                LoadingDialogPage loadingPage = await Loader.Show("Loading...");
                await viewModel.RefreshData();

                lstSuppliers.SelectedItems.Clear();

                // BindingContext is set after RefreshData, so bindings read the freshly loaded
                // items.
                BindingContext = viewModel;

                // An empty result hides the list and shows lblEmpty instead, and the reverse for
                // one or more items.
                if (viewModel.Items.Count > 0)
                {
                    lblEmpty.IsVisible = false;
                    lstSuppliers.IsVisible = true;
                }
                else
                {
                    lblEmpty.IsVisible = true;
                    lstSuppliers.IsVisible = false;
                }

                await loadingPage.Cancel();

                isLoaded = true;

                loadingPage = null;
            }


            #region Default sorting
            // This block runs on every appearance, even when the fetch was skipped.
            sortList = Utils.GetSortableFields(typeof(AccountModel));
            // A retained choice wins; otherwise the first field marked IsDefault in sortList order
            // is applied ascending and stored in sortData. If none is marked, no descriptor is
            // changed.
            if (sortData != null)
            {
                lstSuppliers.DataSource.SortDescriptors.Clear();
                ListSortDirection direction = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    direction = ListSortDirection.Descending;
                lstSuppliers.DataSource.SortDescriptors.Add(new SortDescriptor
                {
                    PropertyName = sortData.FieldName,
                    Direction = direction
                });
            }
            else
            {
                foreach (SortItem item in sortList)
                {
                    if (item.IsDefault)
                    {
                        lstSuppliers.DataSource.SortDescriptors.Clear();
                        lstSuppliers.DataSource.SortDescriptors.Add(new SortDescriptor
                        {
                            PropertyName = item.FieldName,
                            Direction = ListSortDirection.Ascending
                        });
                        sortData = item;
                        break;
                    }
                }
            }
            #endregion

            // Redraws the list so the new sort descriptors take effect.
            lstSuppliers.RefreshView();

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();

        }

        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // The sender is stored so FilterContacts can read its current text.
            searchBar = sender as SearchBar;
            // If the list has no data source yet, typing does nothing.
            if (lstSuppliers.DataSource != null)
            {
                lstSuppliers.DataSource.Filter = FilterContacts;
                lstSuppliers.DataSource.RefreshFilter();
            }
        }
        /// <summary>
        /// Case-insensitive substring match on Name: "ac" keeps "ACME". Null text keeps every row,
        /// and empty text does too, since Contains("") is true.
        /// </summary>
        bool FilterContacts(object obj)
        {
            if (searchBar == null || searchBar.Text == null)
                return true;
            if ((obj as AccountModel).Name.ToLower().Contains(searchBar.Text.ToLower()))
                return true;
            else
                return false;
        }

        private async void btnAddClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SupplierNew(false), false);
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {

            // DoSort ignores its arguments, so placeholder ones are passed.
            DoSort(new object(), new EventArgs());
        }

        private async void DoSort(object sender, EventArgs e)
        {
            // Returns the chosen SortItem, or null when the dialog is cancelled, in which case
            // nothing changes.
            var item = await Sort.ShowRetain(sortList, sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");
            if (item != null)
            {
                LoadingDialogPage loadingPage = await Loader.Show("İşleniyor...");

                sortData = item;

                //Change sort icon 
                if ((sortData.Text == "Name" || sortData.Text == "SurName" || sortData.Text == "Job Title") && sortData.IsDescending == false)
                {
                    // The icon is chosen by the item's Text, not FieldName. For "Name", "SurName"
                    // or "Job Title", ascending gets DescendingSort and descending gets
                    // AscendingSort. Any other field gets the plain Sort icon.
                    btnSort.Icon = Enums.ToolIcon.DescendingSort;
                }
                else if ((sortData.Text == "Name" || sortData.Text == "SurName" || sortData.Text == "Job Title") && sortData.IsDescending == true)
                {
                    btnSort.Icon = Enums.ToolIcon.AscendingSort;
                }
                else
                {
                    btnSort.Icon = Enums.ToolIcon.Sort;
                }

                // Clearing first means only one sort key is active at a time.
                lstSuppliers.DataSource.SortDescriptors.Clear();

                ListSortDirection direction = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    direction = ListSortDirection.Descending;
                lstSuppliers.DataSource.SortDescriptors.Add(new SortDescriptor
                {
                    PropertyName = sortData.FieldName,
                    Direction = direction
                });

                lstSuppliers.RefreshView();

                await Loader.Cancel();
                loadingPage = null;

            }
        }


        private void btnListOption_Clicked(object sender, EventArgs e)
        {
            ToolButton selectedBtn = (ToolButton)sender;
            // CommandParameter is converted to int and matched against ID. Single throws unless
            // exactly one item has that ID.
            AccountModel ItemData = viewModel.Items.Single(x => x.ID == System.Convert.ToInt32(selectedBtn.CommandParameter));
            // The row stays highlighted while the menu is open and is cleared after it closes.
            lstSuppliers.SelectedItem = ItemData;
            OpenOptions(ItemData);
        }

        public async void OpenOptions(AccountModel ItemData)
        {

            List<ActionItem> itemsList = new List<ActionItem>();
            itemsList.Add(new ActionItem { ID = 1, Text = "Edit Details" });
            itemsList.Add(new ActionItem { ID = 2, Text = "Edit Groups" });
            itemsList.Add(new ActionItem { ID = 3, Text = "Add Employee" });

            // Returns null when the menu is cancelled.
            ActionItem item = await Tellenex.Xam.Dialogs.Action.Show(itemsList, 0, "", "Cancel", false, null);
            if (item != null)
            {
                // The menu IDs 1, 2 and 3 map to the edit, groups and new-employee pages for the
                // same account.
                switch (item.ID)
                {
                    case 1:
                        await Navigation.PushAsync(new SupplierEdit(ItemData));
                        break;
                    case 2:
                        await Navigation.PushAsync(new Management.AccountGroups.AccountGroupSetPage(ItemData));
                        break;
                    case 3:
                        await Navigation.PushAsync(new Management.Employees.EmployeeNew(ItemData));
                        break;
                    default:
                        break;
                }
            }

            // Runs after a cancel as well, so the highlight set in btnListOption_Clicked is always
            // removed.
            lstSuppliers.SelectedItems.Clear();
            return;

        }

    }

}
