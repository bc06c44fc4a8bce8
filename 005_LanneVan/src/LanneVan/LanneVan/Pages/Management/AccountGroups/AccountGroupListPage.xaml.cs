/*
 * Lists account groups in a Syncfusion list view, filters them by name as the user types, lets the
 * user choose a sort order, and opens an edit page to create or change a group. Each time the page
 * appears, LoadData reloads the view model behind a loading dialog, rebinds the page, shows either
 * the list or the empty label, and reapplies sorting. The search bar kept by OnFilterTextChanged
 * is read by the SearchItems predicate. sortData is shared by LoadData and DoSort, so an order the
 * user picked is kept after returning from the edit page.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Views;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace LanneVan.Pages.Management.AccountGroups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountGroupListPage : ContentPage
    {
        /// <summary>
        /// Created once in the constructor; RefreshData reloads its Items on every appearance.
        /// </summary>
        AdminAccountGroupListView modelView;

        SearchBar searchBar;


        #region Local attributes

        /// <summary>
        /// Stays null until LoadData finds a default field or the user applies a sort; once set,
        /// LoadData reuses it instead of the default.
        /// </summary>
        private SortItem sortData { get; set; } = null;
        List<SortItem> sortList = new List<SortItem>();

        #endregion

        #region Constructors

        public AccountGroupListPage()
        {
            InitializeComponent();

            modelView = new AdminAccountGroupListView(false);

            lstItems.SelectionChanged +=  LstItems_SelectionChanged;

        }

        #endregion

        #region Load Data

        /// <summary>
        /// Runs again after returning from the edit page, so changes made there are reloaded and
        /// shown.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();

        }

        async Task LoadData()
        {
            
            LoadingDialogPage dialog = await Loader.Show(MultiLanguage.Translate("Loading"));

            await modelView.RefreshData();

            BindingContext = modelView;

            await dialog.Cancel();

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

            // Rebuilt on every load from the sortable fields of AccountGroupModel; the sort dialog
            // in DoSort offers this list.
            sortList = Utils.GetSortableFields(typeof(AccountGroupModel));

            if( sortData != null )
            {
                lstItems.DataSource.SortDescriptors.Clear();

                ListSortDirection sortDirection = ListSortDirection.Ascending;

                if (sortData.IsDescending == true)
                {
                    sortDirection = ListSortDirection.Descending;
                }
                lstItems.DataSource.SortDescriptors.Add(new SortDescriptor()
                {
                    PropertyName = sortData.FieldName,
                    Direction = sortDirection
                });

            }
            else
            {
                // Only the first field marked default is applied. If none is marked, the existing
                // descriptors are kept and sortData stays null, so the search repeats on the next
                // load.
                foreach (SortItem item in sortList)
                {
                    if (item.IsDefault == true)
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

            lstItems.RefreshView();
        }

        #endregion



        private async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // The selected row is passed to the edit page, which receives the existing model
            // rather than a new one.
            AccountGroupModel item = (AccountGroupModel)lstItems.SelectedItem;

            await Navigation.PushAsync(new AccountGroupEditPage(item));

            lstItems.SelectedItem = -1;
        }

        public async void btnAddClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AccountGroupEditPage());
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {

            // Keeps the sender so SearchItems can read its current text when the filter is
            // re-evaluated.
            searchBar = sender as SearchBar;

            if (lstItems.DataSource != null)
            {
                lstItems.DataSource.Filter = SearchItems;

                // Re-runs SearchItems over every item, so each keystroke refilters the whole list.
                lstItems.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// A missing bar or null text passes every item. Otherwise the match is a case-insensitive
        /// substring test on Name, so "ret" matches "Retail". Empty text also passes everything.
        /// </summary>
        private bool SearchItems(object obj)
        {
            if (searchBar == null || searchBar.Text == null)
            {
                return true;
            }

            if ((obj as AccountGroupModel).Name.ToLower().Contains(searchBar.Text.ToLower()))
            {
                return true;
            }
            return false;
        }


        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // The sender and arguments are placeholders; DoSort does not read them.
            DoSort(new object(), new EventArgs());
        }

        private async void DoSort(object sender, EventArgs e)
        {
            // The current sortData is preselected in the dialog; a null result means the dialog
            // was cancelled, and nothing changes.
            SortItem sort = await Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));

            if (sort != null)
            {
                await Loader.Show("İşleniyor...");
                sortData = sort;

                // The icon is chosen by the display Text, not the FieldName: "Name" and "Parent
                // Name" get alphabetical icons, "Discount Percent" gets decimal icons, and any
                // other field gets the neutral Alpha icon.
                if ((sortData.Text == "Name" || sortData.Text == "Parent Name") && sortData.IsDescending == false)
                {
                    btnSort.Icon = ToolIcon.AlphaAsc;
                }
                else if ((sortData.Text == "Name" || sortData.Text == "Parent Name") && sortData.IsDescending == true)
                {
                    btnSort.Icon = ToolIcon.AlphaDsc;
                }
                else if (sortData.Text == "Discount Percent" && sortData.IsDescending == false)
                {
                    btnSort.Icon = ToolIcon.DecAsc;
                }
                else if (sortData.Text == "Discount Percent" && sortData.IsDescending == true)
                {
                    btnSort.Icon = ToolIcon.DecDsc;
                }
                else
                {
                    btnSort.Icon = ToolIcon.Alpha;
                }

                // A single descriptor replaces any earlier one, so only one sort order is ever
                // active.
                lstItems.DataSource.SortDescriptors.Clear();

                ListSortDirection sortDirection = ListSortDirection.Ascending;

                if (sortData.IsDescending == true)
                {
                    sortDirection = ListSortDirection.Descending;
                }

                lstItems.DataSource.SortDescriptors.Add(new SortDescriptor()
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
