/*
 * Shows product tests fetched from the REST bridge in a Syncfusion list view, and lets the user
 * search, sort and open them. Each time the page appears, LoadData fetches the tests, swaps in the
 * new list, toggles the empty label and then reapplies a sort. The sort is the kept sortData if
 * one is set, otherwise the first field marked default. Typing in the search bar installs
 * FilterItems as the list's filter, and the sort button replaces sortData through a dialog and
 * re-sorts. Selecting a row opens its detail page.
 */
#pragma warning disable CS0108 // Parametre şu anki üyeyi gizliyor; yeni anahtar sözcüğü gerekli mi?

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using Syncfusion.DataSource;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestManagement
    {
        /// <summary>
        /// The current sort choice, kept on the page instance so LoadData can reapply it when the
        /// page appears again. For example, after the user picks descending by supplier, opens a
        /// test and comes back, the list is still sorted that way.
        /// </summary>
        SortItem sortData { get; set; }

        /// <summary>
        /// Holds the last successful fetch; RefreshViews reads its count to choose between the list
        /// and the empty label.
        /// </summary>
        List<InvestingSampleProductTestModel> items = new List<InvestingSampleProductTestModel>();

        /// <summary>
        /// Rebuilt from the model type on each load and handed to the sort dialog as its choices.
        /// </summary>
        List<SortItem> sortList = new List<SortItem>();

        public TestManagement()
        {
            InitializeComponent();
            // Subscribed once in the constructor, so repeated OnAppearing calls add no extra
            // handlers.
            lstItems.SelectionChanged += LstItems_SelectionChanged;
        }

        public async void btnNew_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new NewTestStep1(), true);
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // Awaited so that NavStack.Clear runs only after the data has loaded.
            await LoadData();

            NavStack.Clear(this, true);
        }

        async Task LoadData()
        {
            LoadingDialogPage loader = await Loader.Show("Loading...");

            var restResponse = await App.RestBridge.GetTests(new GetTestRequestArgs { StatusID = 0 });

            await loader.Cancel();

            // On failure or a null object, the previous items and ItemsSource stay in place, and
            // RefreshViews below judges emptiness from that old list.
            if (restResponse.Success && restResponse.ExpectedObject != null)
            {
                this.items = (List<InvestingSampleProductTestModel>)restResponse.ExpectedObject;
                this.lstItems.ItemsSource = items;
                this.lstItems.RefreshView();

            }

            RefreshViews();

            sortList = Utils.GetSortableFields(typeof(InvestingSampleProductTestModel));

            if (sortData != null)
            {
                this.lstItems.DataSource.SortDescriptors.Clear();

                Syncfusion.DataSource.ListSortDirection direction = Syncfusion.DataSource.ListSortDirection.Ascending;

                if (sortData.IsDescending)
                    direction = Syncfusion.DataSource.ListSortDirection.Descending;

                this.lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = sortData.FieldName, Direction = direction });

            }
            else
            {
                // Only the first field flagged IsDefault is applied. If none is flagged, no
                // descriptor is set and sortData stays null, so the next load searches again.
                foreach (var item in sortList)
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

            this.lstItems.RefreshView();
        }

        void RefreshViews()
        {
            if (items.Count > 0)
            {
                lstItems.IsVisible = true;
                lblEmpty.IsVisible = false;
            }
            else
            {
                lstItems.IsVisible = false;
                lblEmpty.IsVisible = true;
            }
        }

        async void LstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            IList<object> addedItems = e.AddedItems;

            // The index is taken from DataSource.Items, the sorted and filtered view, so the model
            // read back is the row the user actually tapped.
            int index = lstItems.DataSource.Items.IndexOf(addedItems[0]);

            InvestingSampleProductTestModel model = (InvestingSampleProductTestModel)lstItems.DataSource.Items[index];

            await Navigation.PushAsync(new TestDetails(model), true);
        }

        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Stored in a field because the FilterItems delegate has no access to the event
            // arguments and reads the text from here.
            searchBar = sender as SearchBar;

            if (this.lstItems.DataSource != null)
            {
                // Reassigned and refreshed on every keystroke, so the filter always runs against
                // the current text.
                this.lstItems.DataSource.Filter = FilterItems;
                this.lstItems.DataSource.RefreshFilter();
            }
        }

        bool FilterItems(object obj)
        {
            // Null text lets every item through, so the whole list shows before anything is typed.
            if (searchBar == null || searchBar.Text == null)
                return true;

            InvestingSampleProductTestModel item = obj as InvestingSampleProductTestModel;

            // The match is case-insensitive because both sides are lowercased. For example, text
            // "ab" matches a SampleCode of "XAB1".
            if (item.SampleCode.ToLower().Contains(searchBar.Text.ToLower()) ||
                item.SupplierName.ToLower().Contains(searchBar.Text.ToLower()) ||
                item.QRCode.ToLower().Contains(searchBar.Text.ToLower()))
                return true;

            return false;
        }

        SearchBar searchBar;

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // Reuses the sort routine with placeholder arguments, since DoSort ignores sender and
            // e.
            DoSort(new object(), new EventArgs());
        }

        async void DoSort(object sender, EventArgs e)
        {
            SortItem ret = await Tellenex.Xam.Dialogs.Sort.ShowRetain(sortList, sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");

            // A null result skips everything below, leaving the sort, the icon and the list
            // unchanged.
            if (ret != null)
            {
                await Loader.Show("İşleniyor...");

                sortData = ret;

                // The icon choice matches the display Text, not FieldName. The six listed texts
                // get alphabetical ascending or descending icons, and any other field gets the
                // generic sort icon.
                if ((sortData.Text == "Parameters" ||
                    sortData.Text == "Status" ||
                    sortData.Text == "Tester Name" ||
                    sortData.Text == "Product Name" ||
                    sortData.Text == "Order Name" ||
                    sortData.Text == "Supplier Name")
                    && sortData.IsDescending == false)
                {
                    btnSort.Icon = ToolIcon.AscendingAlpha;
                }
                else if ((sortData.Text == "Parameters" ||
                    sortData.Text == "Status" ||
                    sortData.Text == "Tester Name" ||
                    sortData.Text == "Product Name" ||
                    sortData.Text == "Order Name" ||
                    sortData.Text == "Supplier Name")
                    && sortData.IsDescending)
                {
                    btnSort.Icon = ToolIcon.DescendingAlpha;
                }
                else
                {
                    btnSort.Icon = ToolIcon.Sort;
                }


                // Cleared first so that only the newly chosen descriptor is in effect.
                this.lstItems.DataSource.SortDescriptors.Clear();

                Syncfusion.DataSource.ListSortDirection direction = Syncfusion.DataSource.ListSortDirection.Ascending;

                if (sortData.IsDescending)
                    direction = Syncfusion.DataSource.ListSortDirection.Descending;

                this.lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = sortData.FieldName, Direction = direction });

                this.lstItems.RefreshView();

                await Loader.Cancel();
            }
        }
    }
}
