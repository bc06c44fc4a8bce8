/*
 * Shows the tender list for management and lets the user open, add, search, filter and sort
 * tenders. Each time the page appears it reloads all tenders through the bound model view and
 * shows either the list or the empty label. It then applies the sort the user kept, or else the
 * first default sortable field. The search bar and the status filter dialog each install their own
 * predicate as the data source's single Filter, so whichever ran last replaces the other. The
 * fields searchBar, resFilter and sortData keep that state between events and appearances.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Views;
using System;
using System.Collections.Generic;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Forms9Patch;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TenderManagement : ContentPage
    {
        /// <summary>
        /// Created once in the constructor and used as the BindingContext; its Items decide whether
        /// the list or the empty label is shown.
        /// </summary>
        private AdminTenderListModelView modelView;
        /// <summary>
        /// Holds the sender of the last text change so SearchItems can read its current text
        /// whenever the filter is re-run.
        /// </summary>
        private SearchBar searchBar;

        /// <summary>
        /// Null until an appearance finds a default field or the user picks one; once set, later
        /// appearances reapply this sort instead of the default.
        /// </summary>
        SortItem sortData { get; set; }
        /// <summary>
        /// Last result of the filter dialog; its ID is used by FilterItems and preselects the
        /// dialog the next time it opens.
        /// </summary>
        FilterItem resFilter { get; set; }
        List<SortItem> sortList = new List<SortItem>();


        public TenderManagement()
        {
            InitializeComponent();

            modelView = new AdminTenderListModelView(false);
            BindingContext = modelView;

            // Hooked up in the constructor, so the handler is attached once per page instance, not
            // on every appearance.
            lstItems.SelectionChanged += LstItems_SelectionChanged;            
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            var loader = await Loader.Show("Loading...");

            // Set before RefreshData so the reload runs with the status set to All.
            modelView.TenderStatus = TenderStatus.All;
            await modelView.RefreshData();

            // Checked after the refresh finishes; zero items hides the list and shows lblEmpty.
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

            await loader.Cancel();

            // Sortable fields come from InvestingModel, the same type that list items are cast to
            // elsewhere.
            sortList = Utils.GetSortableFields(typeof(InvestingModel));
            if (sortData != null)
            {
                lstItems.DataSource.SortDescriptors.Clear();

                Syncfusion.DataSource.ListSortDirection dir = Syncfusion.DataSource.ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    dir = Syncfusion.DataSource.ListSortDirection.Descending;
                lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor() { PropertyName = sortData.FieldName, Direction = dir });
            }
            else
            {
                // Uses the first field marked IsDefault. If none is marked, existing descriptors
                // stay in place and sortData stays null, so the next appearance searches again.
                foreach (SortItem item in sortList)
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
        }

        private async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            InvestingModel item = (InvestingModel)lstItems.SelectedItem;
            // The item is read before the reset, so clearing the selection does not lose the
            // tender that is about to be opened.
            lstItems.SelectedItem = -1;
            await Navigation.PushAsync(new TenderDetails(item.ID));
        }

        public async void btnAddNew(object sender, EventArgs e)
        {
            await Navigation.PushAsync( new AddTenderStep1(), true);
        }

        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (lstItems.DataSource != null)
            {
                lstItems.DataSource.Filter = SearchItems;
                lstItems.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// Accepts every item while there is no search text. Otherwise it does a case-insensitive
        /// substring match on Name or InvestingCode, so "ab" matches a Name of "Cabin".
        /// </summary>
        private bool SearchItems(object obj)
        {
            if (searchBar == null || searchBar.Text == null)
            {
                return true;
            }

            InvestingModel item = obj as InvestingModel;

            if (item.Name.ToLower().Contains(searchBar.Text.ToLower()) || item.InvestingCode.ToLower().Contains(searchBar.Text.ToLower()))
            {
                return true;
            }

            return false;
        }



        /// <summary>
        /// Offers the status IDs 1 to 11. The dialog is passed the previous ID to preselect it, or
        /// 0 when nothing has been chosen yet.
        /// </summary>
        private async System.Threading.Tasks.Task btnOpenFilterClickedAsync(object sender , EventArgs e)
        {
            List<FilterItem> Filters = new List<FilterItem>();
            Filters.Add(new FilterItem() { ID = 1, Text = "Ongoing" });
            Filters.Add(new FilterItem() { ID = 2, Text = "Cancelled" });
            Filters.Add(new FilterItem() { ID = 3, Text = "Finished" });
            Filters.Add(new FilterItem() { ID = 4, Text = "Samples Requested" });
            Filters.Add(new FilterItem() { ID = 5, Text = "Samples Received" });
            Filters.Add(new FilterItem() { ID = 6, Text = "Samples Testing" });
            Filters.Add(new FilterItem() { ID = 7, Text = "Items Ordered" });
            Filters.Add(new FilterItem() { ID = 8, Text = "Order Shipped" });
            Filters.Add(new FilterItem() { ID = 9, Text = "Orders Received" });
            Filters.Add(new FilterItem() { ID = 10, Text = "Processing Ordered Items" });
            Filters.Add(new FilterItem() { ID = 11, Text = "Completed" });

            if (resFilter != null)
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(Filters, resFilter.ID, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));
            else
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(Filters, 0, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));

            // A null result leaves the installed predicate untouched. Because resFilter is now
            // null, FilterItems lets every item through the next time the filter is refreshed.
            if (resFilter != null)
            {
                // An ID of 0 clears Filter completely, which also drops any search predicate.
                if (resFilter.ID > 0)
                {
                    if (lstItems.DataSource != null)
                    {
                        lstItems.DataSource.Filter = FilterItems;
                        lstItems.DataSource.RefreshFilter();
                    }
                }
                else
                {
                    if (lstItems.DataSource != null)
                    {
                        lstItems.DataSource.Filter = null;
                        lstItems.DataSource.RefreshFilter();
                    }
                }
            }
        }

        private bool FilterItems(object obj)
        {
            if (resFilter == null)
                return true;

            InvestingModel item = obj as InvestingModel;
            // Keeps only items whose StatusID equals the chosen ID; choosing ID 3 keeps items with
            // StatusID 3.
            if (item.StatusID.Equals(resFilter.ID))
            {
                return true;
            }
            return false;
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // Both arguments are placeholders and DoSort does not read them.
            DoSort(new object(), new EventArgs());
        }

        async void DoSort(object sender, EventArgs e)
        {
            // A null result leaves the sort, the icon and sortData unchanged.
            SortItem result = await Sort.ShowRetain( sortList, sortData);
            if (result != null)
            {
                await Loader.Show("İşleniyor...");

                sortData = result;

                // The icon depends on the chosen field's Text: Name, Status or Type get an A–Z or
                // Z–A icon depending on the direction, and any other field gets an asterisk.
                if ((sortData.Text == "Name" || sortData.Text == "Status" || sortData.Text == "Type") && !sortData.IsDescending)
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Alpha_a_z;
                else if ((sortData.Text == "Name" || sortData.Text == "Status" || sortData.Text == "Type") && sortData.IsDescending)
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Alpha_z_a;
                else
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Asterisk;

                // Clearing first means only one sort descriptor is ever active.
                lstItems.DataSource.SortDescriptors.Clear();
                Syncfusion.DataSource.ListSortDirection dir = Syncfusion.DataSource.ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    dir = Syncfusion.DataSource.ListSortDirection.Descending;
                lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor() { PropertyName = sortData.FieldName, Direction = dir });
                lstItems.RefreshView();

                await Loader.Cancel();

            }
        }

        /// <summary>
        /// Awaits the filter flow so the dialog and the filter update run in order inside this
        /// event handler.
        /// </summary>
        private async void btnFilter_Clicked(object sender, EventArgs e)
        {
            await btnOpenFilterClickedAsync(new object(), new EventArgs());
        }
    }
}
