/*
 * Shows a searchable, sortable list of employees and a per-row action menu for viewing, editing,
 * suspending, unsuspending or resetting the password of an account. The view model's items are
 * loaded once, on the first appearance, and bound to lstEmployees; later appearances rebind the
 * same collection. Typing in the search bar installs FilterContacts on the list's data source,
 * which reads the stored search bar. Picking a row, or a row's option button leading to
 * OpenOptions, drives navigation or REST calls, whose success then updates the displayed item in
 * place.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Employees
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmployeeListPage : ContentPage
    {
        /// <summary>
        /// Holds the items and sort list; it is built once in the constructor and reused on every
        /// appearance.
        /// </summary>
        EmployeeModelView viewModel;
        SortItem sortData { get; set; }
        List<SortItem> sortList = new List<SortItem>();
        SearchBar searchBar;
        public EmployeeListPage()
        {
            InitializeComponent();
            viewModel = new EmployeeModelView(false);
            // Subscribed once here, so tapping any row opens its details page.
            lstEmployees.SelectionChanged += LstItems_SelectionChanged;
        }

        /// <summary>
        /// Guards the load so that returning from a details or edit page reuses the loaded items
        /// instead of fetching them again.
        /// </summary>
        bool isLoaded { get; set; }
        protected override async void OnAppearing()
        {
            if (!isLoaded)
                await viewModel.LoadItemsAsync();
            isLoaded = true;

            // The load is awaited before binding, so on the first appearance the list receives the
            // filled collection.
            lstEmployees.ItemsSource = viewModel.Items;
            lstEmployees.RefreshView();

            // Exactly one of the empty label and the list is visible: with zero items only
            // lblEmpty shows, otherwise only the list.
            if (viewModel.Items.Count == 0)
                lblEmpty.IsVisible = true;
            else
                lblEmpty.IsVisible = false;
            lstEmployees.IsVisible = !lblEmpty.IsVisible;
            base.OnAppearing();
        }

        async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var itmTmp = (EmployeeModel)lstEmployees.SelectedItem;
            await this.Navigation.PushAsync(new EmployeeDetails(itmTmp));
        }

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // Kept in a field because FilterContacts has no access to the event arguments and
            // reads the current text from here.
            searchBar = sender as SearchBar;
            if (lstEmployees.DataSource != null)
            {
                // The predicate is set again on each text change, and RefreshFilter re-runs it
                // over every item; with no data source yet, typing has no effect.
                lstEmployees.DataSource.Filter = FilterContacts;
                lstEmployees.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// Matches case-insensitively by lowering both sides: search text "an" keeps an employee
        /// named "Anna" or with supplier "Lanne". With no search bar or null text, every item
        /// passes.
        /// </summary>
        private bool FilterContacts(object obj)
        {
            try
            {
                if (this.searchBar == null || this.searchBar.Text == null)
                {
                    return true;
                }

                var item = obj as EmployeeModel;
                if (item.Name.ToLower().Contains(searchBar.Text.ToLower()) ||
                    item.SurName.ToLower().Contains(searchBar.Text.ToLower()) ||
                    item.SupplierName.ToLower().Contains(searchBar.Text.ToLower()))
                {
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                // Any exception, such as a null name field or an item that is not an
                // EmployeeModel, hides that item instead of failing the filter.
                return false;
            }
        }

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // The placeholder sender and arguments are not read by DoSort.
            DoSort(new object(), new EventArgs());
        }

        private async void DoSort(object sender, System.EventArgs e)
        {
            // Sort data is fetched before SortView is built, so the view receives the current
            // SortList; the page is passed in as well.
            await viewModel.GetSortData();
            await base.Navigation.PushAsync(new SortView(viewModel.SortList, "SortListView_" + this.sortData, this));
        }

        private void btnListOption_Clicked(object sender, EventArgs e)
        {
            var selectedBtn = (ToolButton)sender;
            // CommandParameter is converted to an int and matched to an item ID; Single throws
            // unless exactly one item has that ID, for example parameter "42" with one employee of
            // ID 42.
            EmployeeModel objTemp = viewModel.Items.Single(x => x.ID == Convert.ToInt32(selectedBtn.CommandParameter));
            lstEmployees.SelectedItem = objTemp;
            this.OpenOptions(objTemp);
        }

        public async void OpenOptions(EmployeeModel ItemData)
        {
            // The index comes from the data source's displayed items, so the success handlers
            // below update the entry the user sees, not the raw view model list.
            int index = lstEmployees.DataSource.Items.IndexOf(ItemData);

            var options = new List<ActionItem>();
            options.Add(new ActionItem
            {
                ID = 1,
                Text = MultiLanguage.Translate("Details")
            });
            // Admins acting on another account get extra options. Exactly one of Suspend (2) or
            // UnSuspend (3) appears, depending on the current state. A suspended colleague thus
            // yields IDs 1, 3, 5 and 7, while for non-admins or one's own account only Details (1)
            // appears.
            if (App.LoggedUser.Account.IsAdmin.Value && ItemData.ID != App.AccountID)
            {
                if (!ItemData.IsSuspended.Value)
                {
                    options.Add(new ActionItem
                    {
                        ID = 2,
                        Text = MultiLanguage.Translate("Suspend Account")
                    });

                }
                if (ItemData.IsSuspended.Value)
                {
                    options.Add(new ActionItem
                    {
                        ID = 3,
                        Text = MultiLanguage.Translate("UnSuspend Account")
                    });
                }
                options.Add(new ActionItem
                {
                    ID = 5,
                    Text = MultiLanguage.Translate("Edit Details")
                });
                options.Add(new ActionItem
                {
                    ID = 7,
                    Text = MultiLanguage.Translate("ResetPassword")
                });
            }
            var act = await Tellenex.Xam.Dialogs.Action.Show(options, 0, "", "Cancel", false, null);
            // A null result means nothing was chosen, and every action is skipped.
            if (act != null)
            {
                switch (act.ID)
                {
                    case 1: //show item details
                        await this.Navigation.PushAsync(new EmployeeDetails(ItemData));
                        break;
                    case 2: // Suspend Account
                        if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                            MultiLanguage.Translate("Dialog.Title.Confirm"),
                            MultiLanguage.Translate("Dialog.AreYouSureSuspend"),
                            MultiLanguage.Translate("Button.Yes"),
                            MultiLanguage.Translate("Button.Cancel")))
                        {
                            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
                            // The whole employee is sent with IsEdit set, IsDelete cleared and
                            // IsSuspend set, so the request acts as a suspension of an existing
                            // record.
                            AddOrEditEmployeeRequest modified = new AddOrEditEmployeeRequest();
                            modified.EmployeeData = ItemData;
                            modified.IsEdit = true;
                            modified.IsDelete = false;
                            modified.IsSuspend = true;
                            var res = await App.RestBridge.AddOrEditEmployee(modified);
                            if (res.Success)
                            {
                                ((EmployeeModel)lstEmployees.DataSource.Items[index]).IsSuspended = true;
                                lstEmployees.RefreshView();
                                await Toast.Show(
                                    MultiLanguage.Translate("Dialog.AccountSuspended"), false);
                            }
                            // The loader closes whether or not the call succeeded, after any
                            // toast.
                            await activity.Cancel();
                        }
                        break;

                    case 3: // UnSuspend Account
                        if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                            MultiLanguage.Translate("Dialog.Title.Confirm"),
                            MultiLanguage.Translate("Dialog.AreYouSureUnSuspend"),
                            MultiLanguage.Translate("Button.Yes"),
                            MultiLanguage.Translate("Button.Cancel")))
                        {
                            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
                            AddOrEditEmployeeRequest modified = new AddOrEditEmployeeRequest();
                            modified.EmployeeData = ItemData;
                            modified.IsEdit = true;
                            modified.IsDelete = false;
                            modified.IsSuspend = false;
                            // Unlike the suspend request, IsSuspend is cleared and the separate
                            // UnSuspend flag is set.
                            modified.UnSuspend = true;
                            var res = await App.RestBridge.AddOrEditEmployee(modified);
                            if (res.Success)
                            {
                                ((EmployeeModel)lstEmployees.DataSource.Items[index]).IsSuspended = false;
                                lstEmployees.RefreshView();
                                await Toast.Show(
                                    MultiLanguage.Translate("Dialog.AccountUnsuspended"), false);
                            }
                            await activity.Cancel();
                        }
                        break;

                    case 5:
                        await this.Navigation.PushAsync(new EmployeeEdit(ItemData));
                        break;

                    case 7:
                        if (await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                               MultiLanguage.Translate("Dialog.Title.Confirm"),
                               MultiLanguage.Translate("Dialog.NewPasswordCreated"),
                               MultiLanguage.Translate("Button.Yes"),
                               MultiLanguage.Translate("Button.Cancel")))
                        {
                            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
                            // Only the selected user's ID goes into the reset request.
                            ResetPasswordRequestArgs args = new ResetPasswordRequestArgs() { UserID = ItemData.ID };

                            var res = await App.RestBridge.ResetPassword(args);
                            // Here the loader closes before the result is checked, so the success
                            // toast shows without it.
                            await activity.Cancel();
                            if (res.Success)
                            {
                                await Toast.Show(
                                    MultiLanguage.Translate("Dialog.NewPasswordSent"), false);
                            }
                        }
                        break;

                }
            }
            // Clears the selection after the menu closes, whatever was chosen or cancelled,
            // including the selection set in btnListOption_Clicked.
            lstEmployees.SelectedItems.Clear();
        }
    }
}
