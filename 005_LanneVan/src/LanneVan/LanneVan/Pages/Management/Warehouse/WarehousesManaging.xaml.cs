/*
 * Edits the link between one warehouse and the accounts assigned to it, or between one employee
 * account and its warehouses, depending on which constructor built the page. The isWH flag set at
 * construction decides three things: which view model is loaded on first appearance, which one
 * becomes the BindingContext, and which list's selection is sent on save. Search bars filter the
 * employee and warehouse lists through predicates that read the search bar that last raised a text
 * change. The account sort dialog rebuilds the employee list's data source with the chosen sort
 * and the same filter. Saving collects the selected IDs and sends an edit request; on success it
 * posts a MessagingCenter message and pops the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Extended;

namespace LanneVan.Pages.Management.Warehouse
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WarehousesManaging : ContentPage
    {
        /// <summary>
        /// Set only by the warehouse constructor, and read in LoadData and btnSave_Clicked only
        /// when isWH is true.
        /// </summary>
        private WarehouseModel WarehouseData { get; set; }
        /// <summary>
        /// Set only by the account constructor, and read only when isWH is false.
        /// </summary>
        private EmployeeModel AccountData { get; set; }
        /// <summary>
        /// Kept from the sender of the last text change, so FilterAccContacts can still read its
        /// Text whenever the data source re-evaluates the filter.
        /// </summary>
        private SearchBar searchAccBar;
        private SearchBar searchWHBar;

        /// <summary>
        /// Last choice returned by the sort dialog. It is passed back to Toast.GetSort on the next
        /// click and matched by ID against sortAccList.
        /// </summary>
        private SortItem sortAccData { get; set; }
        private SortItem sortWHData { get; set; }
        /// <summary>
        /// Both view models are created up front, but only the one matching isWH gets its ID set
        /// and its data loaded.
        /// </summary>
        private EmployeeModelView accModel = new EmployeeModelView(false);
        private WarehouseModelView whModel = new WarehouseModelView(false);
        /// <summary>
        /// Filled on the first sort click. The order of its entries fixes the index-to-sort mapping
        /// used by the switch in btnAccSort_Clicked.
        /// </summary>
        private List<SortItem> sortAccList = new List<SortItem>();
        private List<SortItem> sortWHList = new List<SortItem>();
        /// <summary>
        /// Guards LoadData, because OnAppearing runs again each time the page returns to view;
        /// without it the page would reload and rebind.
        /// </summary>
        private bool ItemsLoaded { get; set; }
        private bool isWH { get; set; }
        /// <summary>
        /// Reused across saves and cleared at the start of each one.
        /// </summary>
        private List<int> WarehouseIDs = new List<int>();
        private List<int> AccountIDs = new List<int>();

        public WarehousesManaging(WarehouseModel WarehouseData)
        {
            InitializeComponent();
            this.WarehouseData = WarehouseData;
            this.isWH = true;
            
        }

        public WarehousesManaging(EmployeeModel AccountData)
        {
            InitializeComponent();
            this.AccountData = AccountData;
            this.isWH = false;
          
        }

        /// <summary>
        /// Xamarin.Forms does not wait on this async void override, so the page can show before
        /// LoadData has loaded and bound the view model.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();
        }

        private async Task LoadData()
        {
            // The flag is set only after the load and binding finish, so a load that throws leaves
            // it false and the next appearance tries again.
            if (!ItemsLoaded)
            {
                if (isWH)
                {
                    whModel.ID = WarehouseData.ID;
                    await whModel.LoadAccounts();
                }
                else
                {
                    accModel.ID = AccountData.ID;
                    await accModel.LoadWarehouses();
                }
                // The cast to object gives both branches of the conditional a common type, since
                // the two view models are unrelated types.
                BindingContext = isWH ? (object)whModel : accModel;

                ItemsLoaded = true;
            }
        }

        //Accounts

        private void filterAccText_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.searchAccBar = sender as SearchBar;
            // Before the list has a data source, only the search bar is stored. A later sort click
            // attaches the same predicate, so the stored text then applies.
            if (this.lstEmployees.DataSource != null)
            {
                // The predicate is re-attached on every keystroke, and RefreshFilter re-runs it
                // over all items.
                this.lstEmployees.DataSource.Filter = new Predicate<object>(FilterAccContacts);
                this.lstEmployees.DataSource.RefreshFilter();
            }
        }

        private bool FilterAccContacts(object obj)
        {
            // Null text keeps every item. Empty text also keeps every item, because Contains with
            // an empty string is always true.
            if (this.searchAccBar == null || this.searchAccBar.Text == null)
            {
                return true;
            }

            var Acount = obj as EmployeeModel;
            // Case-insensitive match on GoodName first, then on JobTitle. For example, "man" keeps
            // an account titled "Manager" even if its name lacks "man". An empty JobTitle rejects
            // the item once the name has failed to match.
            if (Acount.GoodName.ToLower().Contains(searchAccBar.Text.ToLower()))
            {
                return true;
            }
            else
            {
                if (!string.IsNullOrEmpty(Acount.JobTitle))
                {
                    if ((Acount.JobTitle.ToLower().Contains(searchAccBar.Text.ToLower())))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }          
        }

        private async void btnAccSort_Clicked(object sender, EventArgs e)
        {
            if (sortAccList.Count == 0)
            {
                // Translated labels are built once, on the first click, in the order the switch
                // below expects.
                this.sortAccList = SortItem.List(new List<string>
                {
                    MultiLanguage.Translate("Accounting.AccountsManaging.SortByLastName"),
                    MultiLanguage.Translate("Accounting.AccountsManaging.SortByLastNameDesc"),
                    MultiLanguage.Translate("Accounting.AccountsManaging.SortByFirstName"),
                    MultiLanguage.Translate("Accounting.AccountsManaging.SortByFirstNameDesc"),
                    MultiLanguage.Translate("Accounting.AccountsManaging.SortByJobTitle"),
                    MultiLanguage.Translate("Accounting.AccountsManaging.SortByJobTitleDesc")
                });
            }

            var config = new SortConfig(MultiLanguage.Translate("Accounting.AccountsManaging.SortByTitle"), sortAccList);
            var data = await Toast.GetSort(config, sortAccData);

            // A null result means the dialog was dismissed, so the previous sort choice and the
            // current list stay unchanged.
            if (data == null)
            {
                return;
            }
            else
            {
                sortAccData = data;
            }

            // The chosen item's position selects the case below: 0 and 1 sort by LastName, 2 and 3
            // by FirstName, 4 and 5 by JobTitle, with even indexes ascending. For example, picking
            // the FirstName descending label gives index 3.
            int selectedIndex = sortAccList.FindIndex(0, item => item.ID == sortAccData.ID);

            if (selectedIndex != -1)
            {
                if (lstEmployees != null)
                {
                    // A fresh DataSource replaces the list's current one, so the source and filter
                    // must be set again below; otherwise the search text would stop applying.
                    DataSource bindData = new DataSource();
                    bindData.SortDescriptors.Clear();

                    switch (selectedIndex)
                    {
                        case 0:
                            bindData.SortDescriptors.Add(new SortDescriptor()
                            {
                                PropertyName = "LastName",
                                Direction = ListSortDirection.Ascending
                            });
                            break;

                        case 1:
                            bindData.SortDescriptors.Add(new SortDescriptor()
                            {
                                PropertyName = "LastName",
                                Direction = ListSortDirection.Descending
                            });
                            break;

                        case 2:
                            bindData.SortDescriptors.Add(new SortDescriptor()
                            {
                                PropertyName = "FirstName",
                                Direction = ListSortDirection.Ascending
                            });
                            break;

                        case 3:
                            bindData.SortDescriptors.Add(new SortDescriptor()
                            {
                                PropertyName = "FirstName",
                                Direction = ListSortDirection.Descending
                            });
                            break;

                        case 4:
                            bindData.SortDescriptors.Add(new SortDescriptor()
                            {
                                PropertyName = "JobTitle",
                                Direction = ListSortDirection.Ascending
                            });
                            break;

                        case 5:
                            bindData.SortDescriptors.Add(new SortDescriptor()
                            {
                                PropertyName = "JobTitle",
                                Direction = ListSortDirection.Descending
                            });
                            break;
                    }

                    // The sorted source is whModel.Accounts, the collection loaded by LoadAccounts
                    // in the warehouse branch of LoadData.
                    bindData.Source = whModel.Accounts;
                    bindData.Filter = new Predicate<object>(FilterAccContacts);

                    this.lstEmployees.DataSource = bindData;
                }
            }
        }
        //WareHouses

        private void btnWHSort_Clicked(object sender, EventArgs e)
        {
            if (sortWHList.Count == 0)
            {
                // Builds the warehouse sort labels once, on the first click, in the same way as
                // the account sort list.
                this.sortWHList = SortItem.List(new List<string>
                {
                    MultiLanguage.Translate("Accounting.WarehouseManaging.SortByName"),
                    MultiLanguage.Translate("Accounting.WarehouseManaging.SortByNameDesc"),
                    MultiLanguage.Translate("Accounting.WarehouseManaging.SortByType"),
                    MultiLanguage.Translate("Accounting.WarehouseManaging.SortByTypeDesc")
                });
            }

            WarehouseModel wh = new WarehouseModel();
        }

        private void filterWHText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Same pattern as the account search: store the sender, then re-filter only if the
            // warehouse list already has a data source.
            this.searchWHBar = sender as SearchBar;

            if (this.lstWarehouses.DataSource != null)
            {
                this.lstWarehouses.DataSource.Filter = new Predicate<object>(FilterWHContacts);
                this.lstWarehouses.DataSource.RefreshFilter();
            }
        }

        private bool FilterWHContacts(object obj)
        {
            if (this.searchWHBar == null || this.searchWHBar.Text == null)
            {
                return true;
            }

            var Warehouse = obj as WarehouseModel;

            // Case-insensitive match on Name first, then on WarehouseTypesName. An item whose type
            // name is null or empty is kept only when its name matches.
            if (Warehouse.Name.ToLower().Contains(searchWHBar.Text.ToLower()))
            {
                return true;
            }
            else
            {
                if (!string.IsNullOrEmpty(Warehouse.WarehouseTypesName))
                {
                    if ((Warehouse.WarehouseTypesName.ToLower().Contains(searchWHBar.Text.ToLower())))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

        }

        private async void btnSave_Clicked(object sender, EventArgs e)
        {


            // The direction of the edit follows the constructor used: a warehouse page sends its
            // selected accounts, and an account page sends its selected warehouses.
            if (isWH)
            {
                // Cleared first so a retry after a failed save does not resend IDs from the
                // earlier attempt.
                AccountIDs.Clear();

                foreach (EmployeeModel selected in this.lstEmployees.SelectedItems)
                {

                    AccountIDs.Add(selected.ID);

                }

                // The request carries the whole current selection for the warehouse, with the
                // logged-in user's account as creator.
                var request = new EditWarehouseAccountsRequestArgs
                {
                    CreatorID = App.LoggedUser.AccountID,
                    AccountIDs = AccountIDs,
                    WarehouseID = WarehouseData.ID
                };

                var response = await App.RestBridge.EditWarehouseAccounts(request);

                if (response.Success)
                {
                    await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"), false);
                    // Sent before popping, so subscribers to "update_whACC" can refresh the
                    // previous page with the new assignment.
                    MessagingCenter.Send<Page>(this, "update_whACC");
                    await this.Navigation.PopAsync();
                }
                else
                {
                    // On failure the page stays open with its selection intact, so the user can
                    // save again.
                    await Toast.Show("Internal Error #WM375", false);
                }
            }
            else
            {
                // Cleared for the same reason as AccountIDs: a retry must not resend earlier IDs.
                WarehouseIDs.Clear();

                foreach (WarehouseModel selected in this.lstWarehouses.SelectedItems)
                {

                    WarehouseIDs.Add(selected.ID);

                }

                // Carries every warehouse currently selected for this account, with the logged-in
                // user as creator.
                var request = new EditEmployeeWarehousesRequestArgs
                {
                    CreatorID = App.LoggedUser.AccountID,
                    AccountID = AccountData.ID,
                    WarehouseIDs = WarehouseIDs
                };

                var response = await App.RestBridge.EditEmployeeWarehouses(request);

                if (response.Success)
                {
                    await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"), false);
                    // Subscribers listening for "update_accWH" are notified before the page is
                    // popped.
                    MessagingCenter.Send<Page>(this, "update_accWH");
                    await this.Navigation.PopAsync();
                }
                else
                {
                    // The page stays open on failure, so the user can try to save again.
                    await Toast.Show("Internal Error #WM402", false);
                }

            }



        }
    }
}
