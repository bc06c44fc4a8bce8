/*
 * Shows the warehouse list from a WarehouseModelView and lets the user filter it by text, pick a
 * sort field and open actions for a row. OnAppearing runs loadData, which refreshes only while
 * ItemsLoaded is false; the "update_whACC" message clears that flag so the next appearance
 * reloads. sortData keeps the chosen sort across reloads, so a refreshed list is re-sorted the
 * same way. Filtering reads the text of the last SearchBar that raised a change, and row actions
 * push the keeper-assignment or edit page.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.CustomControls;
using LanneVan.Models;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Warehouse
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WarehouseManagement : ContentPage
    {
        //FIELDS ########################################################################################

        private SearchBar searchBar;
        /// <summary>
        /// The current sort choice. It stays null until loadData finds a default field or the user
        /// applies one in DoSort, and it is kept across reloads.
        /// </summary>
        private SortItem sortData { get; set; }
        /// <summary>
        /// Gates loadData. It is true after a finished load and reset to false by the
        /// "update_whACC" message.
        /// </summary>
        private bool ItemsLoaded { get; set; }
        private List<SortItem> sortList = new List<SortItem>();
        /// <summary>
        /// One view model instance is reused, so each reload refreshes the same Items collection
        /// before it is rebound.
        /// </summary>
        private WarehouseModelView modelView = new WarehouseModelView(false);

        //CONSTRUCTOR ###################################################################################

        public WarehouseManagement()
        {
            InitializeComponent();

            lstItems.SelectionChanged += LstItems_SelectionChanged;

            // Unsubscribing first means this page holds at most one handler for the message.
            MessagingCenter.Unsubscribe<Page>(this, "update_whACC");
            MessagingCenter.Subscribe<Page>(this, "update_whACC", (sender) =>
            {
                // This only marks the data as stale; the reload happens on the next OnAppearing.
                ItemsLoaded = false;
            });
        }

        //PROTECTED METHODS ############################################################################

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Awaited so that NavStack.Clear runs only after any reload has finished.
            await loadData();

            NavStack.Clear(this, true);
        }

        private async Task loadData()
        {
            // When the flag is already true, coming back to the page keeps the current list,
            // filter and sort as they are.
            if (!ItemsLoaded)
            {
                LoadingDialogPage loading = await Loader.Show(MultiLanguage.Translate("Loading"));

                await modelView.RefreshData();
                // The context is assigned after RefreshData, so the list binds to the newly loaded
                // items.
                BindingContext = modelView;

                await Loader.Cancel();

                // Exactly one of the list and the empty label is visible; for example, 0 items
                // hides lstItems and shows lblEmpty.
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

                sortList = Utils.GetSortableFields(typeof(WarehouseModel));
                // A sort the user picked earlier is reapplied, with IsDescending mapped to a
                // Descending direction.
                if (sortData != null)
                {
                    lstItems.DataSource.SortDescriptors.Clear();
                    Syncfusion.DataSource.ListSortDirection defaultDirection = Syncfusion.DataSource.ListSortDirection.Ascending;
                    if (sortData.IsDescending)
                        defaultDirection = Syncfusion.DataSource.ListSortDirection.Descending;
                    lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = sortData.FieldName, Direction = defaultDirection });
                }
                else
                {
                    // The first field marked IsDefault is applied ascending. If no field is
                    // marked, no descriptor is added and sortData stays null, so the next load
                    // searches again.
                    foreach (SortItem item in sortList)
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
                // Set only after every step above completes, so a load that throws is retried on
                // the next appearance.
                ItemsLoaded = true;
            }
        }

        //PRIVATE METHODS ########################################################################################

        private void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            lstItems.SelectedItem = -1;
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Stores the sender so FilterContacts can read its text later; a sender that is not a
            // SearchBar leaves it null, and then every item passes the filter.
            this.searchBar = sender as SearchBar;

            // DataSource is null until the list has items bound, and in that case no filter is
            // installed.
            if (this.lstItems.DataSource != null)
            {
                this.lstItems.DataSource.Filter = FilterContacts;
                this.lstItems.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// Matches case-insensitively through ToLower, first on Name and then on WarehouseTypesName
        /// when that is non-empty. For example, text "dep" keeps "Depo A". Empty text keeps every
        /// item, because Contains("") is true.
        /// </summary>
        private bool FilterContacts(object obj)
        {
            if (this.searchBar == null || this.searchBar.Text == null)
                return true;

            var item = obj as WarehouseModel;

            if (item.Name.ToLower().Contains(this.searchBar.Text.ToLower()))
                return true;
            else if (!string.IsNullOrEmpty(item.WarehouseTypesName))
            {
                if (item.WarehouseTypesName.ToLower().Contains(this.searchBar.Text.ToLower()))
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        public async void btnAddClicked(object sender, EventArgs e)
        {
            // The list reloads afterwards only if the "update_whACC" message has reset
            // ItemsLoaded.
            await Navigation.PushAsync(new AddOrEditWarehouse());
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // Placeholder arguments; DoSort does not read its parameters.
            DoSort(new object(), new EventArgs());
        }

        private async void DoSort(object sender, EventArgs e)
        {
            // A null result means the dialog was cancelled, and then the sort and icon are left
            // unchanged.
            SortItem result = await Sort.ShowRetain(sortList, sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");

            if (result != null)
            {
                LoadingDialogPage loading = await Loader.Show("İşleniyor...");

                sortData = result;

                // The directional icon is shown only when the chosen Text is Name, Address or
                // Type; any other field shows the plain Sort icon, although its sort is still
                // applied below.
                if ((sortData.Text == "Name" || sortData.Text == "Address" || sortData.Text == "Type") && sortData.IsDescending == false)
                    btnSort.Icon = ToolIcon.SortAsc;
                else if ((sortData.Text == "Name" || sortData.Text == "Address" || sortData.Text == "Type") && sortData.IsDescending)
                    btnSort.Icon = ToolIcon.SortDesc;
                else
                    btnSort.Icon = ToolIcon.Sort;

                // Clearing first leaves a single active descriptor, so an earlier field does not
                // stay as a primary key.
                lstItems.DataSource.SortDescriptors.Clear();
                Syncfusion.DataSource.ListSortDirection defaultDirection = Syncfusion.DataSource.ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    defaultDirection = Syncfusion.DataSource.ListSortDirection.Descending;
                lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = sortData.FieldName, Direction = defaultDirection });
                lstItems.RefreshView();

                await Loader.Cancel();
            }
        }

        //When options button is clicked
        private void btnListOption_Clicked(object sender, EventArgs e)
        {
            //Get clicked button
            ToolButton selectedBtn = (ToolButton)sender;

            //Get data of this row
            WarehouseModel data = modelView.Items.Single(x => x.ID == Convert.ToInt32(selectedBtn.CommandParameter));

            //Mark as selected
            lstItems.SelectedItem = data;

            //Open options
            OpenOptions(data);
        }

        public async void OpenOptions(WarehouseModel ItemData)
        {
            //Prepare menu
            List<ActionItem> action = new List<ActionItem>();

            //Only for admins
            if (App.LoggedUser.Account.IsAdmin.Value)
                action.Add(new ActionItem
                {
                    ID = 1,
                    Text = MultiLanguage.Translate("Assign Keepers"),
                });

            // Edit is offered to every user, while ID 1 is added only for admins, so case 1 below
            // can only be reached by an admin.
            action.Add(new ActionItem
            {
                ID = 2,
                Text = MultiLanguage.Translate("Edit Details"),
            });

            //Get result
            ActionItem result = await Tellenex.Xam.Dialogs.Action.Show(action, 0, "", "Cancel", false, null);

            //If was slected
            if (result != null)
            {
                //According to selected option
                switch (result.ID)
                {
                    // Assigning keepers opens WarehousesManaging for the row that was tapped.
                    case 1:
                        await Navigation.PushAsync(new WarehousesManaging(ItemData));
                        break;

                    case 2:
                        await Navigation.PushAsync(new AddOrEditWarehouse(ItemData));
                        break;
                }
            }

            //Deselect the selected item
            lstItems.SelectedItems.Clear();
        }
    }
}
