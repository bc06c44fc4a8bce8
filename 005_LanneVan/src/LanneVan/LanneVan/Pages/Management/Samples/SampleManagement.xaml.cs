/*
 * Shows the sample list from a view model as a list that can be sorted, filtered by status and
 * searched by text, and opens a sample's details when one is selected. Each time the page appears
 * it reloads the data through the view model, switches between the list and an empty label,
 * rebuilds the sortable fields and applies a sort. The status dialog and the search bar both set
 * the single Filter predicate on the list's data source, so whichever acts last replaces the
 * other. The sort chosen in the dialog is kept in sortData and applied again on later appearances.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using P42.Utils;
using Rg.Plugins.Popup.Services;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Samples
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SampleManagement : ContentPage
    {
        LanneVan.Views.AdminSamplesListModelView modelView;

        /// <summary>
        /// Null until the first appearance picks the default field, and then holds the chosen sort
        /// so OnAppearing can apply it again after navigating back.
        /// </summary>
        SortItem sortData { get; set; }

        /// <summary>
        /// Last result of the status dialog; FilterItems compares its ID with each item's
        /// SampleStatusID, and null lets every item through.
        /// </summary>
        FilterItem resFilter { get; set; }
        /// <summary>
        /// Captured from the TextChanged sender so that SearchItems can read the current text
        /// whenever the data source re-evaluates its filter.
        /// </summary>
        Xamarin.Forms.SearchBar searchBar;
        /// <summary>
        /// Stays empty until OnAppearing fills it from the model type, and DoSort passes it to the
        /// sort dialog as the list of choices.
        /// </summary>
        List<SortItem> sortList = new List<SortItem>();



        public SampleManagement()
        {

            InitializeComponent();

            modelView = new LanneVan.Views.AdminSamplesListModelView(false);
            this.BindingContext = modelView;
            lstItems.SelectionChanged += LstItems_SelectionChanged;

        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            var loadingPage = await Loader.Show(MultiLanguage.Translate("Loading"));
            // Sets the status to All before the refresh, so the reload asks for every status and
            // narrowing happens only through the list's own filter.
            modelView.SampleStatus = SampleStatus.All;
            await modelView.RefreshData();

            // The empty label is shown only when the refresh returned no items; otherwise the list
            // is shown.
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



            await loadingPage.Cancel();
            // Obtain the sort comparer collection
            sortList = Utils.GetSortableFields(typeof(InvestingSamplesModel));

            // A sort chosen earlier is applied again in its saved direction; otherwise the first
            // field marked IsDefault is applied ascending. If no field is marked IsDefault, the
            // descriptors are left as they are and sortData stays null.
            if (sortData != null)
            {

                lstItems.DataSource.SortDescriptors.Clear();
                var sortAway = Syncfusion.DataSource.ListSortDirection.Ascending;
                if (sortData.IsDescending)
                {
                    sortAway = Syncfusion.DataSource.ListSortDirection.Descending;
                }
                lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = sortData.FieldName, Direction = sortAway });

            }
            else
            {
                foreach (var item in sortList)
                {
                    if (item.IsDefault)
                    {
                        lstItems.DataSource.SortDescriptors.Clear();
                        lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = item.FieldName, Direction = Syncfusion.DataSource.ListSortDirection.Ascending });
                        sortData = item;
                        break;
                    }
                }

            }
            lstItems.RefreshView();

            NavStack.Clear(this, true);
        }


        private async void LstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            // The selected item is read before SelectedItem is overwritten, and is then passed to
            // the details page.
            var profile = (InvestingSamplesModel)lstItems.SelectedItem;
            lstItems.SelectedItem = -1;
            await Navigation.PushAsync(new SampleDetails(profile));

        }


        public async void btnAddNew(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Offers five statuses with IDs 1 to 5 and preselects the previous choice, or 0 when none
        /// was made. For example, choosing "Samples Shipped" returns ID 2, and FilterItems then
        /// keeps only items whose SampleStatusID equals 2. A result with an ID of 0 or lower clears
        /// the filter, and a null result changes nothing.
        /// </summary>
        private async Task btnOpenFilterClickedAsync(object sender, EventArgs e)
        {
            List<FilterItem> filterList = new List<FilterItem>();
            filterList.Add(new FilterItem() { ID = 1, Text = MultiLanguage.Translate("Samples Requested") });
            filterList.Add(new FilterItem() { ID = 2, Text = MultiLanguage.Translate("Samples Shipped") });
            filterList.Add(new FilterItem() { ID = 3, Text = MultiLanguage.Translate("Sample Received") });
            filterList.Add(new FilterItem() { ID = 4, Text = MultiLanguage.Translate("Entering Stock") });
            filterList.Add(new FilterItem() { ID = 5, Text = MultiLanguage.Translate("Added to Stock") });
            if (resFilter != null)
            {
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(filterList, resFilter.ID, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));
            }
            else
            {
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(filterList, 0, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));
            }

            if (resFilter != null)
            {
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
                    if(lstItems.DataSource != null)
                    {
                        lstItems.DataSource.Filter = null;
                        lstItems.DataSource.RefreshFilter();
                    }
                 
                }

            }

        }
        /// <summary>
        /// Each text change sets SearchItems as the filter, which replaces any status filter set by
        /// the dialog.
        /// </summary>
        void OnFilterTextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            
            searchBar = sender as Xamarin.Forms.SearchBar;
            if (lstItems.DataSource != null)
            {
                lstItems.DataSource.Filter = SearchItems;
                lstItems.DataSource.RefreshFilter();
            }


        }

        /// <summary>
        /// Matches the text as a case-insensitive substring of SampleCode, SupplierName or
        /// OfferCode. For example, the text "ab" matches a SampleCode of "XAB1". When there is no
        /// search bar yet or its text is null, every item passes.
        /// </summary>
        private bool SearchItems(object obj)
        {
            if (searchBar != null && searchBar.Text != null)
            {
                var item = obj as InvestingSamplesModel;
                if (item.SampleCode.ToLower().Contains(searchBar.Text.ToLower()) ||
                    item.SupplierName.ToLower().Contains(searchBar.Text.ToLower()) || 
                    item.OfferCode.ToLower().Contains(searchBar.Text.ToLower()))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Keeps an item only when its SampleStatusID equals the chosen ID; with no choice made,
        /// every item passes.
        /// </summary>
        private bool FilterItems(object obj)
        {
            if (resFilter != null)
            {
                var item = obj as InvestingSamplesModel;
                if(item.SampleStatusID.Equals(resFilter.ID))
                {
                    return true;
                }
                else

                {
                    return false;
                }
            }
            return true;
        }

        private async void btnFilter_Clicked(object sender, EventArgs e)
        {
            // The async filter method does not use the sender or args, so fresh placeholder
            // objects are passed.
            await btnOpenFilterClickedAsync(new object(), new EventArgs());
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
           
                DoSort(new object(), new EventArgs());
            
        }

        /// <summary>
        /// Shows the sort dialog with the current choice; a null result leaves the sort and icon
        /// unchanged.
        /// </summary>
        private async void DoSort(object sender, EventArgs e)
        {
            var res = await Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));

            if (res != null)
            {
                await Loader.Show("İşleniyor...");

                sortData = res;

                // The arrow icons appear only when the untranslated Text is "Status" or "Supplier
                // Name"; any other field shows the generic sort icon whatever its direction.
                if ((sortData.Text == "Status" || sortData.Text == "Supplier Name") && !sortData.IsDescending)
                {
                    btnSort.Icon = ToolIcon.ARROWUPGREEN;
                }
                else if ((sortData.Text == "Status" || sortData.Text == "Supplier Name") && sortData.IsDescending)
                {
                    btnSort.Icon = ToolIcon.ARROWDOWNGREEN;
                }
                else
                {
                    btnSort.Icon = ToolIcon.SORT;
                }
                // The old descriptor is cleared first, so only one sort field is in effect, and
                // RefreshView then reorders the visible items.
                lstItems.DataSource.SortDescriptors.Clear();

                var newSort = Syncfusion.DataSource.ListSortDirection.Ascending;

                if (sortData.IsDescending)
                {
                    newSort = Syncfusion.DataSource.ListSortDirection.Descending;
                }
                lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = sortData.FieldName, Direction = newSort });

                lstItems.RefreshView();

                await Loader.Cancel();
            }

        }
    }
}
