/*
 * Lists the logged-in supplier's tenders in a Syncfusion list and lets the user search, filter by
 * status and sort them. OnAppearing loads and binds the data once per page instance. On every
 * appearance it reapplies the current sort, or else the first default sortable field of
 * InvestingModel. The search box and the filter dialog both assign the data source's single Filter
 * predicate, so whichever ran last decides which items show. Selecting an item pushes a
 * TenderDetails page for it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Tenders : ContentPage
    {
        /// <summary>
        /// Captured from the text-changed sender so SearchItems can read the current query. While
        /// it is null, every item passes the search.
        /// </summary>
        private SearchBar searchBar;

        private InvestingModel ItemData { get; set; }

        /// <summary>
        /// Source bound to the list. Its SupplierID must be set before RefreshData, as OnAppearing
        /// does.
        /// </summary>
        Views.SupplierTenderListModelView tenderActiveList = new Views.SupplierTenderListModelView(false);
        List<SortItem> sortList = new List<SortItem>();
        /// <summary>
        /// Current sort choice. It stays null until OnAppearing finds a default or the sort dialog
        /// returns one, and it is passed back into the dialog as the retained selection.
        /// </summary>
        private SortItem sortData { get; set; }
        /// <summary>
        /// Last result of the filter dialog. Its ID preselects the dialog next time and its Text is
        /// matched against each tender's Status.
        /// </summary>
        private FilterItem resFilter { get; set; }

        /// <summary>
        /// Set after the first load so later appearances skip fetching and binding.
        /// </summary>
        private bool blnIsLoaded { get; set; }


        public Tenders()
        {
            InitializeComponent();

            lstActiveTenders.SelectionChanged += this.LstActiveTenders_SelectionChanged;
        }

        protected override async void OnAppearing()
        {
            // base.OnAppearing is called only inside this branch, so only on the first appearance.
            if (!this.blnIsLoaded)
            {
                base.OnAppearing();
                var loader = await Loader.Show("Loading...");

                tenderActiveList.SupplierID = App.LoggedUser.Account.SupplierID;
                await tenderActiveList.RefreshData();

                lstActiveTenders.BindingContext = tenderActiveList;

                // Runs after RefreshData so the item count reflects the loaded tenders.
                this.RefreshEmptyStates();

                await loader.Cancel();

                this.blnIsLoaded = true;
            }

            // Rebuilt on every appearance from InvestingModel's sortable fields, replacing the
            // list the sort dialog offers.
            this.sortList = Utils.GetSortableFields(typeof(InvestingModel));
            if (this.sortData != null)
            {
                // Clearing before adding keeps exactly one sort descriptor on the data source.
                this.lstActiveTenders.DataSource.SortDescriptors.Clear();
                var DRD = Syncfusion.DataSource.ListSortDirection.Ascending;
                if (this.sortData.IsDescending)
                {
                    DRD = Syncfusion.DataSource.ListSortDirection.Descending;
                }

                this.lstActiveTenders.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
                {
                    PropertyName = this.sortData.FieldName,
                    Direction = DRD
                });
            }
            else
            {
                // The first field flagged IsDefault is applied ascending and stored. If none is
                // flagged, no descriptor is added and sortData stays null, so this search repeats
                // next time.
                foreach (var itm in this.sortList)
                {
                    if (itm.IsDefault)
                    {
                        this.lstActiveTenders.DataSource.SortDescriptors.Clear();
                        this.lstActiveTenders.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
                        {
                            PropertyName = itm.FieldName,
                            Direction = Syncfusion.DataSource.ListSortDirection.Ascending
                        });
                        this.sortData = itm;

                        break;
                    }
                }
            }

            this.lstActiveTenders.RefreshView();
            NavStack.Clear(this, true);
        }

        private async void LstActiveTenders_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Only the first added item is used. It is looked up in the data source's items to get
            // the InvestingModel to open.
            var selIOs = e.AddedItems;
            var idx = this.lstActiveTenders.DataSource.Items.IndexOf(selIOs[0]);
            var selInv = (InvestingModel)this.lstActiveTenders.DataSource.Items[idx];

            await this.Navigation.PushAsync(new TenderDetails(selInv));
        }

        private void RefreshEmptyStates()
        {
            // Exactly one of the empty-state label and the list is visible at a time.
            if (this.tenderActiveList.Items.Count > 0)
            {
                this.lblNoAciveTender.IsVisible = false;
                this.lstActiveTenders.IsVisible = true;
            }
            else
            {
                this.lblNoAciveTender.IsVisible = true;
                this.lstActiveTenders.IsVisible = false;
            }

            this.lstActiveTenders.RefreshView();
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            this.searchBar = sender as SearchBar;
            if (this.lstActiveTenders.DataSource != null)
            {
                // Assigning this predicate replaces any status filter set from the filter dialog.
                // RefreshFilter re-evaluates every item against it.
                this.lstActiveTenders.DataSource.Filter = this.SearchItems;
                this.lstActiveTenders.DataSource.RefreshFilter();
            }
        }

        private bool SearchItems(object obj)
        {
            try
            {
                if (this.searchBar == null || searchBar.Text == null)
                {
                    return true;
                }
                else
                {
                    InvestingModel ryc = obj as InvestingModel;

                    // Case-insensitive substring match on code or name: a query "ab" keeps an item
                    // whose code is "XAB-12".
                    if (ryc.InvestingCode.ToLower().Contains(searchBar.Text.ToLower()) || ryc.Name.ToLower().Contains(searchBar.Text.ToLower()))
                    {
                        return true;
                    }

                    return false;
                }
            }
            catch (Exception)
            {
                // Any exception here excludes the item instead of propagating, for example an item
                // that is not an InvestingModel or has a null code or name.
                return false;
            }
        }

        private async Task btnOpenFilterClickedAsync(object sender, EventArgs e)
        {
            // Status options with IDs 1 and 2. Their Text must equal a tender's Status for
            // FilterItems to keep it.
            List<FilterItem> FilterShowData = new List<FilterItem>();
            FilterShowData.Add(new FilterItem { ID = 1, Text = "Ongoing" });
            FilterShowData.Add(new FilterItem { ID = 2, Text = "Finished" });

            if (this.resFilter != null)
            {
                this.resFilter = await Tellenex.Xam.Dialogs.Filter.Show(
                FilterShowData,
                this.resFilter.ID,
                MultiLanguage.Translate("Filter"),
                true,
                MultiLanguage.Translate("None"),
                MultiLanguage.Translate("Button.Cancel"),
                MultiLanguage.Translate("Button.Apply"));
            }
            else
            {
                // With no earlier choice, 0 is passed as the selected ID.
                this.resFilter = await Tellenex.Xam.Dialogs.Filter.Show(
                FilterShowData,
                0,
                MultiLanguage.Translate("Filter"),
                true,
                MultiLanguage.Translate("None"),
                MultiLanguage.Translate("Button.Cancel"),
                MultiLanguage.Translate("Button.Apply"));
            }

            // If the dialog returns null, resFilter is now null but the data source keeps whatever
            // filter it had.
            if (this.resFilter != null)
            {
                // A positive ID installs the status predicate. Any other returned ID removes the
                // Filter entirely, which also drops an active search predicate.
                if (this.resFilter.ID > 0)
                {
                    if (this.lstActiveTenders.DataSource != null)
                    {
                        lstActiveTenders.DataSource.Filter = this.FilterItems;
                        lstActiveTenders.DataSource.RefreshFilter();
                    }
                }
                else
                {
                    if (this.lstActiveTenders.DataSource != null)
                    {
                        lstActiveTenders.DataSource.Filter = null;
                        lstActiveTenders.DataSource.RefreshFilter();
                    }
                }
            }
        }

        private bool FilterItems(object obj)
        {
            if (this.resFilter == null)
            {
                return true;
            }
            else
            {
                var curTen = obj as InvestingModel;

                // Exact, case-sensitive comparison with the option text, so only Status "Ongoing"
                // matches the "Ongoing" option.
                if (curTen.Status.Equals(this.resFilter.Text))
                {
                    return true;
                }

                return false;
            }
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // Forwards to DoSort with placeholder sender and args, which DoSort ignores.
            this.DoSort(new object(), new EventArgs());
        }

        private async void DoSort(object sender, EventArgs e)
        {
            // Returns the chosen SortItem, or null when nothing is applied, in which case the
            // current sort is left untouched.
            var sortRes = await Tellenex.Xam.Dialogs.Sort.ShowRetain(this.sortList, this.sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");
            if (sortRes != null)
            {
                await Loader.Show("İşleniyor...");

                this.sortData = sortRes;

                // Only the Name, Status and Type labels get a directional icon. Any other field
                // shows sort_lines whatever its direction.
                if ((this.sortData.Text == "Name" || this.sortData.Text == "Status" || this.sortData.Text == "Type") && !this.sortData.IsDescending)
                {
                    this.btnSort.Icon = ToolIcon.sort_up;
                }
                else if ((this.sortData.Text == "Name" || this.sortData.Text == "Status" || this.sortData.Text == "Type") && this.sortData.IsDescending)
                {
                    this.btnSort.Icon = ToolIcon.sort_down;
                }
                else
                {
                    this.btnSort.Icon = ToolIcon.sort_lines;
                }

                // Same single-descriptor replacement as in OnAppearing, using the newly chosen
                // field and direction.
                this.lstActiveTenders.DataSource.SortDescriptors.Clear();
                var DRD = Syncfusion.DataSource.ListSortDirection.Ascending;
                if (this.sortData.IsDescending)
                {
                    DRD = Syncfusion.DataSource.ListSortDirection.Descending;
                }

                this.lstActiveTenders.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
                {
                    PropertyName = this.sortData.FieldName,
                    Direction = DRD
                });

                this.lstActiveTenders.RefreshView();

                await Loader.Cancel();
            }
        }

        private async void btnFilter_Clicked(object sender, EventArgs e)
        {
            // Event handlers must return void, so this wrapper awaits the Task-returning dialog
            // method.
            await this.btnOpenFilterClickedAsync(new object(), new EventArgs());
        }
    }
}
