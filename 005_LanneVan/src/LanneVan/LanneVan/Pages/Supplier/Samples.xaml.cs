/*
 * Shows the logged-in supplier's sample requests in a Syncfusion list and lets the user search,
 * filter by status and sort them. Each time the page appears it reloads the view model behind a
 * loader, binds its items, then applies a sort: the user's last choice if one exists, or else the
 * first field marked as default. Search and the status filter both work by assigning a predicate
 * to the list's DataSource.Filter, so whichever ran last is the one in force. Selecting a row
 * pushes a details page for that item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Views;
using Syncfusion.DataSource;
using P42.Utils;
using static LanneVan.Models.InvestingSamplesModel;

namespace LanneVan.Pages.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Samples : ContentPage
    {
        /// <summary>
        /// Shared view model that is reloaded on every appearance; its Items collection is bound
        /// directly as the list's source.
        /// </summary>
        private SupplierSamplesListModelView viewSampleRequest = new SupplierSamplesListModelView(ignoreItemTypes:false);

        InvestingSamplesModel ItemData { get; set; }
        /// <summary>
        /// The active sort choice, which survives across appearances so a returning user keeps
        /// their order; it also preselects the sort dialog.
        /// </summary>
        Tellenex.Xam.Dialogs.SortItem sortData { get; set; }
        private List<SortItem> sortList = new List<SortItem>();
        /// <summary>
        /// Last choice from the status filter dialog, read by FilterItems; null means no choice has
        /// been stored.
        /// </summary>
        Tellenex.Xam.Dialogs.FilterItem resFilter { get; set; }

        public Samples()
        {
            InitializeComponent();

            lstSampleRequests.SelectionChanged += LstItems_SelectionChanged;
        }

        protected override async void OnAppearing()
		{
            base.OnAppearing();

			var loader = await Loader.Show(MultiLanguage.Translate("Loading"));

            // Loads every status for this supplier; narrowing by status is left to the client-side
            // filter.
            viewSampleRequest.SampleStatus = SampleStatus.All;
            viewSampleRequest.SupplierID = App.LoggedUser.Account.SupplierID;

            await viewSampleRequest.RefreshData();

            // Binding happens before the sort block so that the DataSource it configures belongs
            // to the fresh items.
            lstSampleRequests.ItemsSource = viewSampleRequest.Items;
            RefreshEmptyStates();

            await loader.Cancel();

            //SORT
            sortList = Utils.GetSortableFields(typeof(InvestingSamplesModel));
            // A stored choice is reapplied here; on the first appearance the default field is
            // chosen instead and saved into sortData, so the sort dialog opens on it.
            if (sortData != null)
            {
                lstSampleRequests.DataSource.SortDescriptors.Clear();

                ListSortDirection direction = ListSortDirection.Ascending;
                if (sortData.IsDescending) direction = ListSortDirection.Descending;
                lstSampleRequests.DataSource.SortDescriptors.Add(new SortDescriptor() { PropertyName = sortData.FieldName, Direction = direction });
            }
            else
            {
                // Only the first field with IsDefault is used, always ascending; if none is
                // marked, the list keeps its source order.
                foreach (var item in sortList)
                {
                    if (item.IsDefault)
                    {
                        lstSampleRequests.DataSource.SortDescriptors.Clear();
                        lstSampleRequests.DataSource.SortDescriptors.Add(new SortDescriptor() { PropertyName = item.FieldName, Direction = ListSortDirection.Ascending });
                        sortData = item;
                        break;
                    }
                }
            }
            lstSampleRequests.RefreshView();
            NavStack.Clear(this, true);


		}


        async void LstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            IList<object> addedItems = e.AddedItems;
            // Looks up the first newly selected item in DataSource.Items, which reflects the
            // current sort and filter, and casts it to the model for the details page.
            int cIndex = lstSampleRequests.DataSource.Items.IndexOf(addedItems[0]);
            InvestingSamplesModel SelectedItem = (InvestingSamplesModel)lstSampleRequests.DataSource.Items[cIndex];

            await Navigation.PushAsync(new SampleRequestDetails(SelectedItem));
        }

        /// <summary>
        /// Hides the list and shows the empty label when the view model has no items; the check
        /// uses the unfiltered count, so a search with no hits still shows an empty list rather
        /// than the label.
        /// </summary>
        void RefreshEmptyStates()
        {
            if (viewSampleRequest.Items.Count > 0)
            {
                lstSampleRequests.IsVisible = true;
                lblEmpty.IsVisible = false;
            }
            else
            {
                lstSampleRequests.IsVisible = false;
                lblEmpty.IsVisible = true;
            }
            lstSampleRequests.RefreshView();
        }

        /**********************************
        * Simple Search
        **********************************/
        SearchBar searchBar;
        /// <summary>
        /// Keeps the sender so SearchItems can read its current text, then re-runs the filter; this
        /// replaces any status filter set by the dialog.
        /// </summary>
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;

            if (lstSampleRequests.DataSource != null)
            {
                lstSampleRequests.DataSource.Filter = new Predicate<object>(SearchItems);
                lstSampleRequests.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// Case-insensitive substring match on SampleCode or StatusOther; for example, text "shp"
        /// keeps an item whose StatusOther is "Shipped" but not "Delivered".
        /// </summary>
        private bool SearchItems(object obj)
        {
            try
            {
                // With no search bar yet or null text, every item passes.
                if (searchBar == null || searchBar.Text == null)
                {
                    return true;
                }

                InvestingSamplesModel samples = obj as InvestingSamplesModel;

                if (samples.SampleCode.ToLower().Contains(searchBar.Text.ToLower()) ||
                    samples.StatusOther.ToLower().Contains(searchBar.Text.ToLower()))
                {
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }


        private async Task btnOpenFilterClickedAsync(object sender, EventArgs e)
        {
            List<FilterItem> FilterList = new List<FilterItem>();
            FilterList.Add(new FilterItem()
            {
                ID = 1,
                Text = MultiLanguage.Translate("Samples Requested")
            });
            FilterList.Add(new FilterItem()
            {
                ID = 2,
                Text = MultiLanguage.Translate("Samples Shipped")
            });
            FilterList.Add(new FilterItem()
            {
                ID = 3,
                Text = MultiLanguage.Translate("Samples Delivered")
            });

            // The previous choice's ID preselects the dialog; 0 is passed when nothing is stored.
            if (resFilter != null)
            {
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(FilterList, resFilter.ID, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));
            }
            else
            {
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(FilterList, 0, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));
            }

            // A null result leaves the current filter untouched but clears the stored choice, so
            // the next dialog opens on 0.
            if (resFilter != null)
            {
                // A positive ID filters by that option's label; any other ID removes the filter,
                // which also discards a search predicate.
                if (resFilter.ID > 0)
                {
                    if (lstSampleRequests.DataSource != null)
                    {
                        lstSampleRequests.DataSource.Filter = new Predicate<object>(FilterItems);
                        lstSampleRequests.DataSource.RefreshFilter();

                    }
                }
                else
                {
                    if (lstSampleRequests.DataSource != null)
                    {
                        lstSampleRequests.DataSource.Filter = null;
                        lstSampleRequests.DataSource.RefreshFilter();
                    }
                }
            }
        }
        private bool FilterItems(object obj)
        {
            if (resFilter == null) return true;

            InvestingSamplesModel c = obj as InvestingSamplesModel;
            // Exact, case-sensitive match against the translated label; choosing ID 2 keeps only
            // items whose StatusOther equals the translated "Samples Shipped".
            if (c.StatusOther.Equals(resFilter.Text))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        async void btnFilter_Clicked(object sender, EventArgs e)
        {
            object stuff = new object();
            EventArgs args = new EventArgs();

            await btnOpenFilterClickedAsync(stuff, args);
        }

        /// <summary>
        /// Runs DoSort without awaiting it, so the click handler returns at once.
        /// </summary>
        void btnSort_Clicked(object sender, EventArgs e)
        {
            DoSort(new object(), new EventArgs());
        }

        async void DoSort(object sender, EventArgs e)
        {
            // The current sortData is passed so the dialog retains the active field and direction;
            // a null result means nothing changes.
            var result = await Tellenex.Xam.Dialogs.Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));
            if (result != null)
            {
                await Loader.Show("İşleniyor...");

                sortData = result;


                // The icon is chosen by the display Text, not FieldName: only "Status" and
                // "Supplier Name" get a directional arrow (down for ascending, up for descending),
                // and every other field shows the neutral icon.
                if ((sortData.Text == "Status" || sortData.Text == "Supplier Name") && sortData.IsDescending == false)
                {
                    btnSort.Icon = ToolIcon.ArrowDown;
                }
                else if ((sortData.Text == "Status" || sortData.Text == "Supplier Name") && sortData.IsDescending == true)
                {
                    btnSort.Icon = ToolIcon.ArrowUp;
                }
                else
                {
                    btnSort.Icon = ToolIcon.ArrowDownUp;
                }

                // Clearing first keeps exactly one sort descriptor, matching the one built in
                // OnAppearing.
                lstSampleRequests.DataSource.SortDescriptors.Clear();
                ListSortDirection direction = ListSortDirection.Ascending;
                if (sortData.IsDescending) direction = ListSortDirection.Descending;
                lstSampleRequests.DataSource.SortDescriptors.Add(new SortDescriptor() { PropertyName = sortData.FieldName, Direction = direction });
                lstSampleRequests.RefreshView();

                await Loader.Cancel();
            }
        }
    }
}
