/*
 * Shows a list of reseller accounts with name filtering, sorting and per-row actions that open
 * other pages. On the first appearance it loads the view model behind a loading dialog, binds it,
 * shows either the list or the empty label, and applies a sort. The search bar is kept in a field
 * by the text handler and read later by the filter predicate. The sort dialog replaces the single
 * sort descriptor and changes the toolbar icon, and row taps or option buttons push detail, edit,
 * group or employee pages.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Pages.Management.AccountGroups;
using LanneVan.Pages.Management.Employees;
using LanneVan.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Reseller
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResellerList : ContentPage
    {
        /// <summary>
        /// Built with false in the constructor but not filled until the first OnAppearing calls
        /// RefreshData.
        /// </summary>
        private AdminResellerListView viewModel;
        /// <summary>
        /// The sort now in force. It stays null until the first load picks a default field or the
        /// user applies one, and it is passed back to the dialog as the retained choice.
        /// </summary>
        SortItem sortData { get; set; }
        /// <summary>
        /// Fields offered by the sort dialog. The list is empty until the first load fills it from
        /// AccountModel's sortable fields.
        /// </summary>
        List<SortItem> sortList = new List<SortItem>();

        public ResellerList()
        {
            InitializeComponent();
            viewModel = new AdminResellerListView(false);
            lstReseller.SelectionChanged += LstItems_SelectionChanged;
            NavStack.Clear(this, true);
        }

        private async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var vv = e.AddedItems;
            // The index lookup followed by indexing returns the same object that was added, cast
            // to AccountModel.
            var sindex = this.lstReseller.DataSource.Items.IndexOf(vv[0]);
            var MM = (AccountModel)lstReseller.DataSource.Items[sindex];
            // Clearing before the push means the row is not left selected when the user returns to
            // this page.
            lstReseller.SelectedItems.Clear();
            await Navigation.PushAsync(new ResellerDetails(MM), false);
        }

        /// <summary>
        /// Set only after loading and sorting finish. Later appearances, such as returning from a
        /// pushed page, keep the current data and sort without reloading.
        /// </summary>
        private bool isLoaded { get; set; }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!isLoaded)
            {
                LoadingDialogPage loading = await Loader.Show("Loading...");
                await viewModel.RefreshData();
                await loading.Cancel();
                lstReseller.SelectedItems.Clear();
                // The binding context is assigned only after the refresh, so the first binding
                // already sees the loaded items.
                BindingContext = viewModel;
                if (viewModel.Items.Count > 0)
                {
                    lblEmpty.IsVisible = false;
                    lstReseller.IsVisible = true;
                }
                else
                {
                    lblEmpty.IsVisible = true;
                    lstReseller.IsVisible = false;
                }

                sortList = Utils.GetSortableFields(typeof(AccountModel));
                // A sort that is already chosen is reapplied with its own direction. Otherwise the
                // default field is used.
                if (sortData != null)
                {
                    this.lstReseller.DataSource.SortDescriptors.Clear();
                    var dr = Syncfusion.DataSource.ListSortDirection.Ascending;
                    if (sortData.IsDescending)
                    {
                        dr = Syncfusion.DataSource.ListSortDirection.Descending;
                    }
                    this.lstReseller.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor()
                    {
                        PropertyName = sortData.FieldName,
                        Direction = dr
                    });
                }
                else
                {
                    // The first field marked IsDefault wins and is sorted ascending. If no field
                    // is marked, the descriptors stay as they are and sortData stays null.
                    foreach(var s in sortList)
                    {
                        if (s.IsDefault)
                        {
                            this.lstReseller.DataSource.SortDescriptors.Clear();
                            this.lstReseller.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor()
                            {
                                PropertyName = s.FieldName,
                                Direction = Syncfusion.DataSource.ListSortDirection.Ascending
                            });
                            sortData = s;
                            break;
                        }
                    }
                }
                // Refreshing the view makes the new sort descriptors take effect.
                lstReseller.RefreshView();
                isLoaded = true;
            }
        }

        private SearchBar searchBar;
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // The search bar is stored so that FilterContacts can read its text each time the
            // filter is re-evaluated.
            searchBar = sender as SearchBar;
            if (this.lstReseller.DataSource != null)
            {
                this.lstReseller.DataSource.Filter = FilterContacts;
                this.lstReseller.DataSource.RefreshFilter();
            }
        }

        private bool FilterContacts(object obj)
        {
            // With no bar or null text, every item passes. Empty text also passes every item,
            // because Contains("") is true.
            if (searchBar == null || searchBar.Text == null)
            {
                return true;
            }

            // Case-insensitive substring match on Name. For example, "ann" matches "Joanna".
            if ((obj as AccountModel).Name.ToLower().Contains(searchBar.Text.ToLower()))
            {
                return true;
            }
            return false;
        }

        async void btnAddClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ResellerEdit());
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            DoSort(new object(), new EventArgs());
        }

        async void DoSort(object sender, EventArgs e)
        {
            // A null result means the dialog was cancelled, and nothing changes.
            var r = await Sort.ShowRetain(sortList, sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");
            if (r != null)
            {
                var loading = await Loader.Show("İşleniyor...");
                this.sortData = r;

                // The icon depends on the field's display Text. Name, SurName or Job Title get one
                // icon for ascending and another for descending. Any other field gets a third icon
                // whatever its direction.
                if ((sortData.Text == "Name" || sortData.Text=="SurName" || sortData.Text == "Job Title") && !sortData.IsDescending)
                {
                    this.btnSort.Icon = ToolIcon.sort_by_alphabet;
                }
                 else if ((sortData.Text == "Name" || sortData.Text == "SurName" || sortData.Text == "Job Title") && sortData.IsDescending)
                {
                    this.btnSort.Icon = ToolIcon.sort_by_alphabet_down_2;
                }
                else
                {
                    this.btnSort.Icon = ToolIcon.sort_by_alphabet_down;
                }

                // Only one sort descriptor is kept at a time.
                this.lstReseller.DataSource.SortDescriptors.Clear();
                var dr = Syncfusion.DataSource.ListSortDirection.Ascending;
                if (this.sortData.IsDescending)
                {
                    dr = Syncfusion.DataSource.ListSortDirection.Descending;
                }
                this.lstReseller.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor()
                {
                    PropertyName = this.sortData.FieldName,
                    Direction = dr
                });
                this.lstReseller.RefreshView();
                await Loader.Cancel();
            }
        }

        private void btnListOption_Clicked(object sender, EventArgs e)
        {
            ToolButton selectedBtn = (ToolButton)sender;
            // Single throws unless exactly one item has the ID given by the button's
            // CommandParameter converted to int.
            var item = viewModel.Items.Single(x => x.ID == Convert.ToInt32(selectedBtn.CommandParameter));
            // The row is selected while the options dialog is open and is cleared again at the end
            // of OpenOptions.
            this.lstReseller.SelectedItem = item;

            OpenOptions(item);
        }

        public async void OpenOptions(AccountModel ItemData)
        {
            var r = await Tellenex.Xam.Dialogs.Action.Show(new List<ActionItem>()
            {
                new ActionItem() {ID=1, Text="Edit Details"},
                new ActionItem() {ID=2, Text="Edit Groups"},
                new ActionItem() {ID=3, Text="Add Employee"}
            });
            // A null result means the dialog was dismissed without a choice. The selection is
            // still cleared below.
            if(r != null)
            {
                switch(r.ID)
                {
                    case 1:
                        await Navigation.PushAsync(new ResellerEdit(ItemData));
                        break;

                    case 2:
                        await Navigation.PushAsync(new AccountGroupSetPage(ItemData));
                        break;

                    case 3:
                        await Navigation.PushAsync(new EmployeeNew(ItemData));
                        break;

                }
            }
            // This runs after the chosen page's push completes or after the dialog is dismissed.
            this.lstReseller.SelectedItems.Clear();
        }
        
    }
}
