/*
 * Code-behind for a team list page that shows employees in a Syncfusion list and lets the user
 * filter, open and manage them. The constructor binds an EmployeeModelView, hooks row selection
 * and subscribes to two MessagingCenter messages that patch the list or clear isLoaded.
 * OnAppearing awaits loadData on every appearance, so the list is fetched again whenever the page
 * comes back into view. Row taps open details, while the per-row option button opens an action
 * sheet. Suspend, unsuspend, delete and password reset actions call App.RestBridge behind a
 * confirmation dialog and a loader, and the other actions push other pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Views;
using LanneVan.Models;
using Tellenex.Xam.Controls;
using Syncfusion.ListView.XForms;
using LanneVan.Models.Request;
using LanneVan.Pages.Management.Warehouse;
using Tellenex.Xam.Dialogs;

namespace LanneVan.Pages.Common.Team
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamList : ContentPage
    {
        private EmployeeModelView viewModel;
        List<SortItem> sortList = new List<SortItem>();
        private SortItem sortData { get; set; }
        private SearchBar searchBar;
        bool isLoaded { get; set; }

        public TeamList()
        {
            InitializeComponent();
            // The view model is also the binding context, so list bindings in the XAML read from
            // the same Items collection that the message handlers and option actions change.
            viewModel = new EmployeeModelView(false);
            this.BindingContext = viewModel;
            lstEmployees.SelectionChanged += LstItems_SelectionChanged;
            #region Messaging Center Handlings

            // Removing this page's subscription before subscribing again keeps this instance at
            // most one handler for each message.
            MessagingCenter.Unsubscribe<Page, EmployeeModel>(this, "team_update");
            MessagingCenter.Subscribe<Page, EmployeeModel>(this, "team_update", (sender, args) =>
            {
                isLoaded = false;
                // The edited employee is matched by ID, not by reference, because the message
                // carries a separate EmployeeModel; if no row has that ID, FirstOrDefault yields
                // null and the index check below skips the replacement.
                var oldItem = viewModel.Items.IndexOf(viewModel.Items.Where(x => x.ID == args.ID).FirstOrDefault());
                // Replacing the element by index swaps in the sender's object as a whole, so every
                // field it carries shows up in the row.
                if (oldItem >= 0)
                    viewModel.Items[oldItem] = args;
            });
            MessagingCenter.Unsubscribe<Page>(this, "update_accWH");
            MessagingCenter.Subscribe<Page>(this, "update_accWH", (sender) =>
            {
                isLoaded = false;
            });
            #endregion
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The list is reloaded before the navigation stack call, so that call runs only once
            // loadData has finished.
            await loadData();
            NavStack.Clear(this, true);
        }
        private async void btnInvite_Clicked(object sender, EventArgs e)
        {
            // IsAdmin is nullable; reading Value throws when it holds no value, and non-admins get
            // no response from the button.
            if (App.LoggedUser.Account.IsAdmin.Value == true)
                await Navigation.PushAsync(new TeamInvite());
        }
        private async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // SelectedItem is read directly and cast, so the page opened is for whichever row the
            // list reports as selected at this moment.
            var item = (EmployeeModel)lstEmployees.SelectedItem;
            await Navigation.PushAsync(new TeamDetails(item));
            // Clearing the selection after the push means that returning from details leaves no
            // row highlighted, so the same row can be tapped again.
            lstEmployees.SelectedItems.Clear();
        }

        #region Filter

        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            // The search bar is kept in a field because FilterContacts has only the item parameter
            // and reads the current text through it.
            searchBar = sender as SearchBar;
            if (lstEmployees.DataSource != null)
            {
                // Setting the predicate on every keystroke and calling RefreshFilter makes the
                // list run FilterContacts again against all items; if DataSource is still null,
                // the text change is ignored.
                lstEmployees.DataSource.Filter = new Predicate<object>(FilterContacts);
                lstEmployees.DataSource.RefreshFilter();
            }
        }

        private bool FilterContacts(object obj)
        {
            try
            {
                // Missing or null text shows every employee.
                if (searchBar == null || searchBar.Text == null)
                    return true;

                var employee = obj as EmployeeModel;
                // Matching is case-insensitive and looks for a substring in any of three fields;
                // for example the text "an" matches a Name of "Anna", because both sides are
                // lowered to "an" and "anna".
                if (employee.Name.ToLower().Contains(searchBar.Text.ToLower()) ||
                    employee.SurName.ToLower().Contains(searchBar.Text.ToLower()) ||
                    employee.SupplierName.ToLower().Contains(searchBar.Text.ToLower()))
                    return true;
                return false;
            }
            catch (Exception)
            {
                // A null field, or an item that is not an EmployeeModel, throws inside the checks
                // and lands here, so that row is hidden rather than breaking the filter.
                return false;
            }
        }
        #endregion

        #region Options

        private void btnListOption_Clicked(object sender, EventArgs e)
        {
            var selectedBtn = (ToolButton)sender;
            // The button's CommandParameter holds the employee ID; Single throws if no item, or
            // more than one item, has that ID.
            var selectedItem = viewModel.Items.Single(x => x.ID == Convert.ToInt32(selectedBtn.CommandParameter));
            // Selecting the row first highlights the employee whose options are being shown;
            // OpenOptions clears it again at the end.
            lstEmployees.SelectedItem = selectedItem;
            OpenOptions(selectedItem);
        }

        public async void OpenOptions(EmployeeModel ItemData)
        {
            // The index is looked up in the list's DataSource, not in viewModel.Items, and later
            // updates write back through that same index k.
            var k = lstEmployees.DataSource.Items.IndexOf(ItemData);
            if (k >= 0)
            {
                EmployeeModel emp = (EmployeeModel)lstEmployees.DataSource.Items[k];

                var opts = new List<ActionItem>();
                opts.Add(new ActionItem() { ID = 1, Text = MultiLanguage.Translate("Details") });
                // Admin-only actions are hidden when the row is the logged-in account itself, so
                // an admin cannot suspend, delete or reset their own account from here.
                if (App.LoggedUser.Account.IsAdmin.Value == true && emp.ID != App.LoggedUser.AccountID)
                {
                    // Exactly one of suspend or unsuspend is offered, depending on the current
                    // IsSuspended value.
                    if (emp.IsSuspended.Value == false)
                        opts.Add(new ActionItem() { ID = 2, Text = MultiLanguage.Translate("Suspend Account") });
                    if (emp.IsSuspended.Value == true)
                        opts.Add(new ActionItem() { ID = 3, Text = MultiLanguage.Translate("UnSuspend Account") });
                    opts.Add(new ActionItem() { ID = 4, Text = MultiLanguage.Translate("Delete Account") });
                    opts.Add(new ActionItem() { ID = 6, Text = MultiLanguage.Translate("Permissions") });
                    opts.Add(new ActionItem() { ID = 7, Text = MultiLanguage.Translate("ResetPassword") });
                }
                // Edit and Assign Warehouse are added for every user, so a non-admin sees Details,
                // Edit and Assign Warehouse; the IDs do not follow menu order.
                opts.Add(new ActionItem() { ID = 5, Text = MultiLanguage.Translate("Button.Edit") });
                opts.Add(new ActionItem() { ID = 8, Text = MultiLanguage.Translate("Assign Warehouse") });
                var action = await Tellenex.Xam.Dialogs.Action.Show(opts);

                // A null result means the action sheet was dismissed without a choice.
                if (action != null)
                {
                    switch (action.ID)
                    {
                        case 1: // Details - View
                            await Navigation.PushAsync(new TeamDetails(emp));
                            break;
                        case 2: // Suspend employee
                            var confirm = await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                                                    MultiLanguage.Translate("Dialog.Title.Confirm"),
                                                    MultiLanguage.Translate("Dialog.AreYouSureSuspend"),
                                                    MultiLanguage.Translate("Button.Yes"),
                                                    MultiLanguage.Translate("Button.Cancel"));
                            if (!confirm)
                                break;
                            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
                            var request2 = new AddOrEditEmployeeRequest();
                            request2.EmployeeData = emp;
                            // The same AddOrEditEmployee call handles suspend, unsuspend and
                            // delete; only the flags on the request tell them apart.
                            request2.IsEdit = true;
                            request2.IsDelete = false;
                            request2.IsSuspend = true;
                            var res2 = await App.RestBridge.AddOrEditEmployee(request2);
                            if (res2.Success)
                            {
                                ((EmployeeModel)lstEmployees.DataSource.Items[k]).IsSuspended = true;
                                lstEmployees.RefreshView();
                                await Tellenex.Xam.Dialogs.Toast.Show(
                                MultiLanguage.Translate("Dialog.AccountSuspended"), false);
                            }
                            // The loader is closed whether or not the request succeeded; a failure
                            // closes it without a message.
                            await activity.Cancel();
                            break;
                        case 3: // Activate employee
                            var confirm2 = await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                                        MultiLanguage.Translate("Dialog.Title.Confirm"),
                                        MultiLanguage.Translate("Dialog.AreYouSureUnSuspend"),
                                        MultiLanguage.Translate("Button.Yes"),
                                        MultiLanguage.Translate("Button.Cancel"));
                            if (confirm2 == false)
                                break;
                            var activity2 = await Loader.Show(MultiLanguage.Translate("Loading"));
                            var request3 = new AddOrEditEmployeeRequest();
                            request3.EmployeeData = emp;
                            request3.IsEdit = true;
                            request3.IsDelete = false;
                            request3.IsSuspend = false;
                            // Unsuspending sets UnSuspend as well as clearing IsSuspend.
                            request3.UnSuspend = true;
                            var res3 = await App.RestBridge.AddOrEditEmployee(request3);
                            if (res3.Success)
                            {
                                ((EmployeeModel)lstEmployees.DataSource.Items[k]).IsSuspended = false;
                                lstEmployees.RefreshView();
                                await Tellenex.Xam.Dialogs.Toast.Show(MultiLanguage.Translate("Dialog.AccountUnsuspended"), false);
                            }
                            await activity2.Cancel();
                            break;
                        case 4: // Delete employee
                            var confirm3 = await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                                        MultiLanguage.Translate("Dialog.Title.Confirm"),
                                        MultiLanguage.Translate("Dialog.EmployeeWillBeDeleted"),
                                        MultiLanguage.Translate("Button.Yes"),
                                        MultiLanguage.Translate("Button.Cancel"));
                            if (confirm3 == false)
                                break;
                            var activity3 = await Loader.Show(MultiLanguage.Translate("Loading"));
                            var request4 = new AddOrEditEmployeeRequest();
                            request4.EmployeeData = emp;
                            request4.IsEdit = true;
                            request4.IsDelete = true;
                            request4.IsSuspend = false;
                            var res4 = await App.RestBridge.AddOrEditEmployee(request4);
                            if (res4.Success)
                            {
                                await Tellenex.Xam.Dialogs.Toast.Show(
                                    MultiLanguage.Translate("Dialog.Succeeded"), false);
                                // After a delete the whole list is reloaded through loadData,
                                // rather than removing the row locally, so the row index k is not
                                // used again.
                                await loadData();
                            }
                            await activity3.Cancel();
                            break;
                        case 5:// Edit - View
                            await Navigation.PushAsync(new TeamEdit(emp));
                            break;
                        case 6:// Permission - View
                            await Navigation.PushAsync(new TeamEditPermissions(emp));
                            break;
                        case 7: // Reset password
                            var confirm4 = await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                                            MultiLanguage.Translate("Dialog.Title.Confirm"),
                                            MultiLanguage.Translate("Dialog.NewPasswordCreated"),
                                            MultiLanguage.Translate("Button.Yes"),
                                            MultiLanguage.Translate("Button.Cancel"));
                            if (confirm4 == false)
                                break;
                            var activity4 = await Loader.Show(MultiLanguage.Translate("Loading"));
                            // Create Request
                            var resetData = new ResetPasswordRequestArgs();
                            resetData.UserID = emp.ID;

                            // Execute request
                            var res = await App.RestBridge.ResetPassword(resetData);
                            // Here the loader is closed before the result is checked, so it also
                            // disappears when the reset fails, and that failure shows no message.
                            await activity4.Cancel();

                            // Handle response
                            if (res.Success == false)
                                break;

                            await Tellenex.Xam.Dialogs.Toast.Show(MultiLanguage.Translate("Dialog.NewPasswordSent"), false);
                            break;
                        case 8: // Assign Warehouses
                            await Navigation.PushAsync(new WarehousesManaging(emp));
                            break;
                    }

                }
            }
            lstEmployees.SelectedItems.Clear(); // RESET THE SELECTED ROW
        }
        private void btnSort_Clicked(object sender, EventArgs e)
        {
            // The sort button passes a placeholder sender and empty event args through to DoSort.
            DoSort(new object(), new EventArgs());

        }
        #endregion

    }
}
