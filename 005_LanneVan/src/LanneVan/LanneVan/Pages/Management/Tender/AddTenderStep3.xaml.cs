/*
 * Third step of a tender wizard. It loads suppliers into a searchable, sortable list view, lets
 * the user copy selected suppliers into a separate tender supplier list, and passes the tender
 * with that list to the next step. Suppliers are loaded on every appearance, but the list view's
 * source, sort comparer and analytics event are set only while ItemsSource is still null. The
 * picked suppliers live in a static view model that each constructor replaces and that serves as
 * the binding context. RefreshEmptyStates keeps the empty label, tender list and continue button
 * in step with that model's count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using LanneVan.Helpers;
using LanneVan.Models;
using LanneVan.Views;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTenderStep3 : ContentPage
    {
        /// <summary>
        /// Tender being built across the wizard; btnCreateNowClicked fills its Suppliers before
        /// passing it to step 4.
        /// </summary>
        private InvestingModel tenderData { get; set; }
        /// <summary>
        /// Sort currently applied to the supplier list, or null for natural order. It decides the
        /// dialog message, which selector items are offered, which sort buttons are disabled and
        /// whether the last button reads Cancel or Clear.
        /// </summary>
        private SortItem sortData { get; set; }

        /// <summary>
        /// Static, so every instance of this page shares one selected list, and constructing a new
        /// page resets it for all of them.
        /// </summary>
        private static AdminSupplierListModelView selectedSupplierList;

        /// <summary>
        /// Suppliers shown in lstSuppliers and filled by LoadData in OnAppearing.
        /// </summary>
        AdminSupplierListModelView supplierList = new AdminSupplierListModelView(false);
        List<SortItem> sortList = new List<SortItem>();
        /// <summary>
        /// Last search bar that raised a text change; FilterContacts reads its Text.
        /// </summary>
        SearchBar searchBar;

        public AddTenderStep3()
        {
            // The parameterless constructor builds its own tender model with only Name set.
            tenderData = new InvestingModel { Name = "Not 1" };
            InitializeComponent();
            // Items starts as an empty, non-null collection so RefreshEmptyStates and the
            // duplicate check can read it before anything is added.
            selectedSupplierList = new AdminSupplierListModelView(false);
            selectedSupplierList.Items = new System.Collections.ObjectModel.ObservableCollection<AccountModel>();
            // Subscribed after InitializeComponent because lstSuppliers exists only once the XAML
            // is loaded.
            lstSuppliers.SelectionChanged += LstSuppliers_SelectionChanged;
        }

        public AddTenderStep3(InvestingModel TenderData)
        {
            // The passed tender is kept as given and later has its Suppliers overwritten.
            tenderData = TenderData;
            InitializeComponent();
            supplierList = new AdminSupplierListModelView(false);
            selectedSupplierList = new AdminSupplierListModelView(false);
            selectedSupplierList.Items = new System.Collections.ObjectModel.ObservableCollection<AccountModel>();
            lstSuppliers.SelectionChanged += LstSuppliers_SelectionChanged;
        }

        protected async override void OnAppearing()
        {
            // Runs on every appearance, but the checks below wire the list only once.
            await supplierList.LoadData();
            if (lstSuppliers.ItemsSource == null)
            {
                // ListView
                lstSuppliers.ItemsSource = supplierList.Items;
                // SortHelper is the comparer used when sort descriptors are applied to this list.
                lstSuppliers.SortComparer = new SortHelper();
                // Logs the supplier count and current network access together with the user's
                // details.
                Analytics.TrackEvent("[" + this.GetType().Name + " - OnAppearing] -> Suppliers count: " + supplierList.Items.Count + " <" + Connectivity.NetworkAccess + ">", DataHelpers.GetUserDetails(App.UserDetails as AccountModel));
            }

            // Rebinding here makes the tender supplier list show the shared selected list.
            BindingContext = selectedSupplierList;
            RefreshEmptyStates();
        }

        private void LstSuppliers_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Enabled only when something is selected; with 3 selected the text becomes "Add 3
            // supplier(s) to Tender".
            btnAddSupplierToList.IsEnabled = lstSuppliers.SelectedItems.Count > 0 ? true : false;
            btnAddSupplierToList.Text = lstSuppliers.SelectedItems.Count > 0 ? "Add " + lstSuppliers.SelectedItems.Count.ToString() + " supplier(s) to Tender" : "Add selected to Tender";
        }

        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Stores the sender so the filter predicate can read the current text later.
            searchBar = sender as SearchBar;
            if (lstSuppliers.DataSource != null)
            {
                // The predicate is reassigned on each change, and RefreshFilter reruns it over
                // every item.
                lstSuppliers.DataSource.Filter = FilterContacts;
                lstSuppliers.DataSource.RefreshFilter();
            }
        }

        bool FilterContacts(object obj)
        {
            // A missing bar or null text shows every supplier. Otherwise the match is a
            // case-insensitive substring on Name, so "ri" matches "Bridge Co".
            if (searchBar == null || searchBar.Text == null)
                return true;
            else if ((obj as AccountModel).Name.ToLower().Contains(searchBar.Text.ToLower()))
                return true;
            return false;
        }

        async void btnAddSupplierToListClicked(object sender, System.EventArgs e)
        {
            var selectedSuppliers = lstSuppliers.SelectedItems;
            if (selectedSupplierList.Items == null)
                selectedSupplierList.Items = new System.Collections.ObjectModel.ObservableCollection<AccountModel>();
            foreach (var selectedSupplier in selectedSuppliers)
            {
                // Each selected item is looked up in the data source and taken from there as an
                // AccountModel.
                var rowIndex = lstSuppliers.DataSource.Items.IndexOf(selectedSupplier);
                AccountModel _account = (AccountModel)lstSuppliers.DataSource.Items[rowIndex];

                // Skips accounts already in the tender list, so adding the same supplier twice
                // keeps one entry.
                if (selectedSupplierList.Items.IndexOf(_account) < 0)
                    selectedSupplierList.Items.Add(_account);
            }
            RefreshEmptyStates();
            // Switches the tab view to its first tab so the updated tender list is shown.
            tvTenderSuppliers.SelectedIndex = 0;
        }

        private void RefreshEmptyStates()
        {
            // Redraws the tender list after its collection changes. A nonzero count shows the list
            // and enables Continue; zero shows the empty label instead.
            lstTenderSuppliers.RefreshView();
            if (selectedSupplierList.Items.Count > 0)
            {
                lblNoTenderSuppliers.IsVisible = false;
                lstTenderSuppliers.IsVisible = true;
                btnContinue.IsEnabled = true;
            }
            else
            {
                lblNoTenderSuppliers.IsVisible = true;
                lstTenderSuppliers.IsVisible = false;
                btnContinue.IsEnabled = false;
            }
        }

        async void btnDeleteItemFromList(object sender, System.EventArgs e)
        {
            // The delete button's binding context is the row's account, which is removed from the
            // shared list by its index.
            var d = (sender as Forms9Patch.Button).BindingContext as AccountModel;
            var itemIndex = selectedSupplierList.Items.IndexOf(d);
            selectedSupplierList.Items.RemoveAt(itemIndex);
            await Toast.Show($"{d.Name} removed from list! ", false);
            RefreshEmptyStates();
        }

        async void btnCreateNowClicked(object sender, System.EventArgs e)
        {
            // ToList copies the items, so later edits to the shared list do not change the
            // tender's suppliers. Step 4 is then pushed without animation.
            tenderData.Suppliers = selectedSupplierList.Items.ToList();
            await Navigation.PushAsync(new AddTenderStep4(tenderData), false);
        }

        void btnSort_Clicked(object sender, System.EventArgs e)
        {
            // Forwards to DoSort with a new sender and empty event args.
            DoSort(new object(), new EventArgs());
        }

        async void DoSort(object sender, EventArgs e)
        {
            try
            {
                // No dialog appears unless sortList has items; the first item's IsContext sets the
                // button layout.
                if (sortList.Count > 0)
                {
                    MessageDialog messageDialog = new MessageDialog()
                    {
                        MasterTitle = "Sort Selections",
                        DialogButtonPosition = DialogButtonPosition.Bottom,
                        VerticalButtonLayout = (bool)sortList[0].IsContext,
                    };
                    {
                        messageDialog.RequestedHeight = 350;
                        messageDialog.RequestedWidth = 280;
                        // The selector offers every sort except the one already applied.
                        messageDialog.SelectorItems = sortData != null
                            ? sortList.Where(x => x != sortData).ToList()
                            : sortList;
                        messageDialog.Message =
                            sortData != null
                                ? ($"Your list is currently sorted in {(sortData.IsDescending ? "descending" : "ascending")} order by {sortData.Name}")
                                : "Your main list is in it's natural sort order. Choose one of the following to change the sort.";
                        // Adds one button per sort item, labelled with its name plus Up or Down
                        // and colored by direction; the active sort's button is disabled. Pressing
                        // a button clears IsDescending on the other items, toggles it on this one
                        // and recolors the pressed button, which arrives as the command parameter.
                        foreach (var button in sortList.Select(x => new DialogButton
                        {
                            BackgroundColor = (Color)(x.IsDescending ? (Color)App.Current.Resources["DangerLightColor"] : (Color)App.Current.Resources["SecondaryLightColor"]),
                            Text = $"{x.Name} {(x.IsDescending ? "Down" : "Up")}",
                            Color = x.IsDescending ? (Color)App.Current.Resources["DangerDarkColor"] : (Color)App.Current.Resources["SecondaryDarkColor"],
                            IsEnabled = x != sortData,
                            IsDefault = x.IsDescending ? true : false,
                            Command = new RelayCommand((obj) =>
                            {
                                sortList.Where(item => item != x).ToList().ForEach(item => item.IsDescending = false);
                                x.IsDescending = !x.IsDescending;
                                var dialogButton = (DialogButton)obj;
                                dialogButton.BackgroundColor = (Color)(x.IsDescending ? App.Current.Resources["DangerLightColor"] : App.Current.Resources["PrimaryColor"]);
                                dialogButton.Color = x.IsDescending ? (Color)App.Current.Resources["DangerDarkColor"] : (Color)App.Current.Resources["SecondaryDarkColor"];
                                dialogButton.IsDefault = x.IsDescending ? true : false;
                                dialogButton.IsEnabled = sortData != x;
                            })
                        }))
                            messageDialog.Buttons.Add(button);
                        // Disabled button that only labels the group.
                        messageDialog.Buttons.Add(new DialogButton
                        {
                            Text = "Sort by...",
                            Color = (Color)App.Current.Resources["SecondaryDarkColor"],
                            IsDefault = true,
                            IsEnabled = false,
                        });
                        // Apply resets the comparer and the sort descriptors. A new descriptor is
                        // added only when a selector item was chosen; it uses that item's Property
                        // and its IsDescending direction, and sortData is set to that item.
                        messageDialog.Buttons.Add(new DialogButton
                        {
                            Text = "Apply",
                            Color = (Color)App.Current.Resources["SecondaryDarkColor"],
                            Command = new RelayCommand((a) =>
                            {
                                DialogButton item = (DialogButton)a;
                                lstSuppliers.SortComparer = new SortHelper();
                                lstSuppliers.SortDescriptors.Clear();
                                if (item.SelectorItemSelected != null)
                                {
                                    lstSuppliers.IsBusy = true;
                                    sortData = item.SelectorItemSelected as SortItem;
                                    lstSuppliers.DataSource.SortDescriptors.Clear();
                                    lstSuppliers.Refresh();
                                    lstSuppliers.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.Property, Direction = sortData.IsDescending ? ListSortDirection.Descending : ListSortDirection.Ascending });
                                    lstSuppliers.IsBusy = false;
                                }
                            })
                        });
                        // The label is fixed when the dialog is built: Cancel with no active sort
                        // and Clear otherwise.
                        messageDialog.Buttons.Add(new DialogButton
                        {
                            Text = (sortData is null) ? "Cancel" : "Clear",
                            Color = (Color)App.Current.Resources["SecondaryDarkColor"],
                            Command = new RelayCommand((a) =>
                            {
                                // With no sort applied the dialog just closes.
                                if (sortData is null)
                                    messageDialog.Close();
                                else
                                {
                                    // Resetting sortData makes the next dialog show the
                                    // natural-order message and offer every sort again.
                                    sortData = null;
                                    if (lstSuppliers.DataSource != null)
                                    {
                                        lstSuppliers.IsBusy = true;
                                        lstSuppliers.SortDescriptors.Clear();
                                        // Both the list's and the data source's descriptors are
                                        // cleared before the refresh, returning the list to its
                                        // natural order.
                                        lstSuppliers.DataSource.SortDescriptors.Clear();
                                        lstSuppliers.Refresh();
                                        lstSuppliers.IsBusy = false;
                                    }
                                    messageDialog.Close();
                                }
                            })
                        });
                        await messageDialog.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error while building or showing the dialog is reported to crash tracking and
                // not rethrown.
                Crashes.TrackError(ex, DataHelpers.GetCrashDetails());
            }
        }
    }
}
