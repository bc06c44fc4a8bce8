/*
 * Shows the customer list page. The first time it appears, it loads customers through the view
 * model under a loading indicator, binds the page to the view model, shows either the list or an
 * empty label, and applies a sort order. The chosen sort is kept in sortData so the sort dialog
 * reopens with it. Search bar text drives a filter predicate that is re-run on each change.
 * Tapping a row, or picking from a row's option menu, opens that customer's details or edit page,
 * and the selection is then cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanneVan.Models;
using LanneVan.Views;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Controls.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms;

namespace LanneVan.Pages.Management.Customer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerList : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and refreshed only on the first OnAppearing;
        /// btnListOption_Clicked looks customers up in its Items.
        /// </summary>
        AdminCustomerListModelView customerViewModel;
        /// <summary>
        /// The last search bar that raised a text change, which FilterItems reads on each pass;
        /// null until the user types.
        /// </summary>
        SearchBar searchBar;

        /// <summary>
        /// Current sort choice; null until OnAppearing applies the default field or the user
        /// applies one in the sort dialog.
        /// </summary>
        private Tellenex.Xam.Dialogs.SortItem sortData { get; set; }
        /// <summary>
        /// Sortable fields of CustomerModel, filled on first appearance and offered by the sort
        /// dialog.
        /// </summary>
        List<Tellenex.Xam.Dialogs.SortItem> sortList = new List<Tellenex.Xam.Dialogs.SortItem>();
        public CustomerList()
        {
            InitializeComponent();
            customerViewModel = new AdminCustomerListModelView(false);

            lstItems.SelectionChanged += LstItems_SelectionChanged;
        }

        /// <summary>
        /// Maps the first newly selected row back to its CustomerModel and pushes the details page
        /// without animation.
        /// </summary>
        private async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var addedCust = e.AddedItems;
            int index = lstItems.DataSource.Items.IndexOf(addedCust[0]);
            CustomerModel clickedItem = (CustomerModel)lstItems.DataSource.Items[index];
            // Clearing before navigating means no row stays highlighted on return, so the same row
            // can be tapped again.
            lstItems.SelectedItems.Clear();

            await Navigation.PushAsync(new CustomerDetails(clickedItem), false);
        }


        /// <summary>
        /// Guards OnAppearing so loading, binding and sorting run once per page instance; coming
        /// back from the details or edit page does not reload data.
        /// </summary>
        private bool isLoaded { get; set; } = false;
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (isLoaded == false)
            {
                var loader = await Loader.Show(MultiLanguage.Translate("Loading"));
                await customerViewModel.RefreshData();
                await loader.Cancel();

                lstItems.SelectedItems.Clear();
                BindingContext = customerViewModel;

                // With zero customers, the empty label is shown in place of the list.
                if (customerViewModel.Items.Count > 0)
                {
                    lblEmpty.IsVisible = false;
                    lstItems.IsVisible = true;
                }
                else
                {
                    lblEmpty.IsVisible = true;
                    lstItems.IsVisible = false;
                }


                sortList = Utils.GetSortableFields(typeof(CustomerModel));

                // A sort chosen earlier is reapplied; otherwise the first field flagged IsDefault
                // is applied ascending and stored, and if no field is flagged, no sort is set.
                if (sortData != null)
                {
                    lstItems.DataSource.SortDescriptors.Clear();
                    Syncfusion.DataSource.ListSortDirection selSortTyp = Syncfusion.DataSource.ListSortDirection.Ascending;
                    if (sortData.IsDescending)
                        selSortTyp = Syncfusion.DataSource.ListSortDirection.Descending;
                    lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor() { PropertyName = sortData.FieldName, Direction = selSortTyp });
                }
                else
                {
                    foreach (var item in sortList)
                    {
                        if (item.IsDefault == true)
                        {
                            lstItems.DataSource.SortDescriptors.Clear();
                            lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor() { PropertyName = item.FieldName, Direction = Syncfusion.DataSource.ListSortDirection.Ascending });
                            sortData = item;
                            break;
                        }
                    }
                }

                lstItems.RefreshView();
                NavStack.Clear(this, true);

                isLoaded = true;
            }
        }

        /// <summary>
        /// Stores the sender for FilterItems, then sets the predicate and refreshes the filter;
        /// nothing happens before the data source exists.
        /// </summary>
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (lstItems.DataSource != null)
            {
                lstItems.DataSource.Filter = FilterItems;
                lstItems.DataSource.RefreshFilter();
            }
        }
        /// <summary>
        /// Keeps every item while there is no search text. Otherwise it keeps a customer whose
        /// Name, SurName or GoodName contains the text, lowercasing both sides, so "ann" matches a
        /// Name of "Anna".
        /// </summary>
        bool FilterItems(object obj)
        {
            if (this.searchBar == null || this.searchBar.Text == null)
                return true;

            var item = obj as CustomerModel;
            if (item.Name.ToLower().Contains(this.searchBar.Text.ToLower())
                        || item.SurName.ToLower().Contains(this.searchBar.Text.ToLower())
                        || item.GoodName.ToLower().Contains(this.searchBar.Text.ToLower())
               )
            {
                return true;
            }
            return false;
        }
        async void btnAddClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CustomerInvite(), false);
        }
        /// <summary>
        /// Forwards to DoSort with placeholder arguments that DoSort does not read.
        /// </summary>
        void btnSort_Clicked(object sender, EventArgs e)
        {
            DoSort(new object(), new EventArgs());
        }
        /// <summary>
        /// Opens the sort dialog on the current choice; a null result means the dialog was
        /// cancelled and the sort is left unchanged.
        /// </summary>
        async void DoSort(object sender, EventArgs e)
        {
            var result = await Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), "Artan", "Azalan");
            if (result != null)
            {
                var loader = await Loader.Show("İşleniyor...");
                sortData = result;

                // An alphabetic arrow icon appears only when the item's Text is one of these three
                // labels; every other field gets the generic sort icon.
                if ((sortData.Text == "Name" || sortData.Text == "SurName" || sortData.Text == "Job Title") && sortData.IsDescending == false)
                    btnSort.Icon = ToolIcon.SortByAlphaAsc;
                else if ((sortData.Text == "Name" || sortData.Text == "SurName" || sortData.Text == "Job Title") && sortData.IsDescending == true)
                    btnSort.Icon = ToolIcon.SortByAlphaDesc;
                else
                    btnSort.Icon = ToolIcon.Sort;

                // Replaces any earlier descriptor so only one field is sorted, then redraws the
                // list.
                lstItems.DataSource.SortDescriptors.Clear();
                Syncfusion.DataSource.ListSortDirection selSortTyp = Syncfusion.DataSource.ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    selSortTyp = Syncfusion.DataSource.ListSortDirection.Descending;
                lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor() { PropertyName = sortData.FieldName, Direction = selSortTyp });
                lstItems.RefreshView();
                
                await Loader.Cancel();
            }
        }

        void btnListOption_Clicked(object sender, EventArgs e)
        {
            var selectedBtn = (Tellenex.Xam.Controls.ToolButton)sender;
            // Converts the button's CommandParameter to an int and matches it against customer
            // IDs; Single throws unless exactly one customer has that ID.
            var selectedItem = customerViewModel.Items.Single(x => x.ID == Convert.ToInt32(selectedBtn.CommandParameter));
            lstItems.SelectedItem = selectedItem;
            OpenOptions(selectedItem);
        }
        /// <summary>
        /// Shows a two-entry action menu: ID 1 opens details without animation, ID 2 opens the edit
        /// page, and a cancel or any other result does nothing.
        /// </summary>
        public async void OpenOptions(CustomerModel ItemData)
        {

            var result = await Tellenex.Xam.Dialogs.Action.Show(new List<ActionItem>()
            {
                new ActionItem { ID = 1, Text = MultiLanguage.Translate("Details") },
                new ActionItem { ID = 2, Text = MultiLanguage.Translate("Edit Details") }
            }, 0, "", "Cancel", false, null);

            if (result != null)
            {
                switch (result.ID)
                {
                    case 1: await Navigation.PushAsync(new CustomerDetails(ItemData), false); break;
                    case 2: await Navigation.PushAsync(new CustomerEdit(ItemData)); break;
                }
            }

            // Clears the selection set by btnListOption_Clicked whatever was chosen, cancel
            // included.
            lstItems.SelectedItems.Clear();
        }
    }
}
