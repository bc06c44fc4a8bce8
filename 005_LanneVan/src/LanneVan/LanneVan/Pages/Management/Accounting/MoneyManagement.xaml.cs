/*
 * Shows accounts from the view model and lets the user search them by name, filter them by type
 * (reseller, supplier or shop), open an account's balance details, or start adding a balance from
 * a per-row option menu. Data reloads each time the page appears and whenever an
 * "added_NewBalance" message arrives. The search box and the type filter share the list's single
 * DataSource.Filter slot, so applying one replaces the other.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Views.Admin;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Accounting
{
    public partial class MoneyManagement : ContentPage
    {
        AdminSupplierAndResellerListModelView viewModel;
        SearchBar searchBar;

        public MoneyManagement()
        {
            InitializeComponent();
            viewModel = new AdminSupplierAndResellerListModelView(false);
            lstItems.SelectionChanged += LstItems_SelectionChanged;
            // Clears any earlier registration of this page for the message before subscribing, so
            // one message triggers at most one reload for this page.
            MessagingCenter.Unsubscribe<Page>(this, "added_NewBalance");
            MessagingCenter.Subscribe<Page>(this, "added_NewBalance", (sender) =>
            {
                ItemsLoaded = false;
                // LoadData sets ItemsSource, a UI property, so the reload runs on the main thread
                // whatever thread sent the message.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await LoadData();
                });
            });
        }
        private async void LstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            // Only the first newly selected item is used; its index in the data source is found
            // and used to fetch the same entry as an AccountModel.
            var items = e.AddedItems;
            var ItemIndex = lstItems.DataSource.Items.IndexOf(items[0]);
            AccountModel ItemData = (AccountModel)lstItems.DataSource.Items[ItemIndex];
            await Navigation.PushAsync(new BalanceDetails(ItemData), false);
            // Clears the selection after navigating, so the same row can be tapped again.
            lstItems.SelectedItem = -1;

        }
        FilterItem resFilter { get; set; }
        SortItem sortData { get; set; }
        bool ItemsLoaded { get; set; }
        List<SortItem> sortList = new List<SortItem>();
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadData();
        }
        async Task LoadData()
        {
            // The refresh result is not used; the list is rebound to viewModel.Items after every
            // refresh.
            var response = await viewModel.RefreshDataAsync();
            lstItems.ItemsSource = viewModel.Items;
        }
        // OnFilterTextChanged Event is Invoked when the Text is changed
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps the sender so FilterContacts can read the current text each time the filter is
            // re-run.
            searchBar = sender as SearchBar;
            if (lstItems.DataSource != null)
            {
                // Installs the name filter, replacing any type filter set through
                // btnFilter_Clicked.
                lstItems.DataSource.Filter = FilterContacts;
                lstItems.DataSource.RefreshFilter();
            }
        }
        /// <summary>
        /// Matches without regard to case by lowercasing both sides; for example, the text "ann"
        /// keeps an account named "Joanna". Null text keeps every item, and empty text also keeps
        /// every item because Contains("") is true.
        /// </summary>
        bool FilterContacts(object obj)
        {
            if (searchBar == null || searchBar.Text == null)
                return true;
            else
            {
                if ((obj as AccountModel).Name.ToLower().Contains(searchBar.Text.ToLower()))
                    return true;
                else
                    return false;
            }

        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            DoSort(new object(), new EventArgs());
        }

        private async void btnFilter_Clicked(object sender, EventArgs e)
        {
            // trigger action sheet:

            List<FilterItem> list = new List<FilterItem>();
            list.Add(new FilterItem() { ID = 1, Text = MultiLanguage.Translate("Reseller") });
            list.Add(new FilterItem() { ID = 2, Text = MultiLanguage.Translate("Supplier") });
            list.Add(new FilterItem() { ID = 3, Text = MultiLanguage.Translate("Shop") });

            // Preselects the previously chosen filter ID, or 0 when no filter has been chosen yet.
            if (resFilter != null)
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(list, resFilter.ID, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));
            else
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(list, 0, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));
            
            // A null result leaves the list's current filter in place, but resFilter is now null,
            // so the next dialog opens with nothing preselected.
            if (resFilter != null)
            {
                // An ID above 0 applies the type filter; any other returned ID removes the filter
                // and shows all items again.
                if (resFilter.ID > 0)
                {
                    if (lstItems.DataSource != null)
                    {
                        lstItems.DataSource.Filter = FilterItems;
                        lstItems.DataSource.RefreshFilter();
                        if (lstItems.DataSource != null)
                        {
                            lblEmptyFilter.IsVisible = false;
                            lblEmpty.IsVisible = false;
                            lstItems.IsVisible = true;
                        }
                        else
                        {
                            lblEmptyFilter.IsVisible = true;
                            lblEmpty.IsVisible = false;
                            lstItems.IsVisible = false;
                        }
                    }
                }
                else
                {
                    if (lstItems.DataSource != null)
                    {
                        lstItems.DataSource.Filter = null;
                        lstItems.DataSource.RefreshFilter();
                        if (lstItems.DataSource != null)
                        {
                            lblEmptyFilter.IsVisible = false;
                            lblEmpty.IsVisible = false;
                            lstItems.IsVisible = true;
                        }
                        else
                        {
                            lblEmptyFilter.IsVisible = false;
                            lblEmpty.IsVisible = true;
                            lstItems.IsVisible = false;
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Keeps only items whose flag matches the chosen ID: 1 checks IsReseller, 2 checks
        /// IsSupplier and 3 checks IsShop. For example, ID 2 keeps an account with IsSupplier true
        /// and hides one that is only a reseller. Any other ID hides every item.
        /// </summary>
        bool FilterItems(object obj)
        {
            if (resFilter == null)
                return true;
            else
            {
                AccountModel item = obj as AccountModel;
                if (resFilter.ID == 1)//Reseller
                {
                    if (item.IsReseller)
                        return true;
                    else
                        return false;
                }
                else if (resFilter.ID == 2)//Supplier
                {
                    if (item.IsSupplier)
                        return true;
                    else
                        return false;
                }
                else if (resFilter.ID == 3)//Shop
                {
                    if (item.IsShop)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }

        }

        void btnListOption_Clicked(object sender, EventArgs e)
        {
            ToolButton selectedBtn = (ToolButton)sender;
            // CommandParameter carries the account ID, which is converted to int; Single throws
            // unless exactly one item has that ID.
            var val = viewModel.Items.Single(x => x.ID == Convert.ToInt32(selectedBtn.CommandParameter));
            lstItems.SelectedItem = val;
            OpenOptions(val);
        }
        /// <summary>
        /// Shows an action sheet with a single "Add Balance" option; only that choice (ID 1) opens
        /// NewBalance for the account.
        /// </summary>
        public async void OpenOptions(AccountModel ItemData)
        {
            var results = await Tellenex.Xam.Dialogs.Action.Show(new List<ActionItem>(){
                 new ActionItem() { ID = 1, Text = MultiLanguage.Translate("Add Balance") }},0,"", "Cancel", false);
            if (results != null && results.ID == 1)
            {
                await Navigation.PushAsync(new NewBalance(ItemData));
            }
            // Runs whether or not an option was chosen, so the row selected in
            // btnListOption_Clicked is also cleared on cancel.
            lstItems.SelectedItems.Clear();
        }
    }
}
