/*
 * Edits one employee's app permissions. When the page appears it loads the company's available
 * pages into a multi-select list, sizes the list to fit them, and preselects the pages the
 * employee already has. A "use default" checkbox hides the list and clears its selection, and a
 * count label follows the selection. Saving sends the selected pages and both checkbox states to
 * the server, then closes the page on success.
 */
using System;
using System.Collections.Generic;
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Team
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamEditPermissions : ContentPage
    {
        /// <summary>
        /// The employee being edited; its ID is used both to load the current permissions and to
        /// save the new ones.
        /// </summary>
        EmployeeModel Employee { get; set; }

        // Constructor
        public TeamEditPermissions(EmployeeModel ItemData)
        {
            InitializeComponent();

            this.Employee = ItemData;

            this.lstPermissions.SelectionChanged += LstPermissions_SelectionChanged;

            var lblSelectAll_Tap = new TapGestureRecognizer();
            lblSelectAll_Tap.Tapped += (s,e) =>
            {
                onLblSelectAllClicked();
            };
            this.lblSelectAll.GestureRecognizers.Add(lblSelectAll_Tap);

            this.chkUseDefault.StateChanged += ChkUseDefault_StateChanged;
        }

        private void ChkUseDefault_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            // IsChecked is a nullable bool. Clearing the selection when defaults are chosen means
            // a save sends an empty Pages list together with SetDefaultPermissions true.
            if(this.chkUseDefault.IsChecked.Value == true)
            {
                this.lstPermissions.SelectedItems.Clear();
                this.pnlPermissions.IsVisible = false;
            }
            else
            {
                this.pnlPermissions.IsVisible = true;
            }
        }

        private void onLblSelectAllClicked()
        {
            this.lstPermissions.SelectAll();
        }

        private void LstPermissions_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Rebuilds the label from the live selection count, e.g. three selected items give "3
            // " followed by the translated word.
            this.lblSelectedPermissionCount.Text = $"{this.lstPermissions.SelectedItems.Count} {MultiLanguage.Translate("Selected")}";
        }

        // Loader
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Open Loader
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            // Get possible permissions of the company
            var companyPermissionsArgs = new GetCompanyPermissionsRequestArgs
            {
                CompanyID = App.LoggedUser.CompanyID
            };

            var companyPermissionsResult = await App.RestBridge.GetCompanyPermissions(companyPermissionsArgs);
            if(companyPermissionsResult.Success)
            {
                // ExpectedObject is untyped, so it is cast to the list type the list view binds
                // to.
                var availablePermissions = (List<MobilePagesModel>)companyPermissionsResult.ExpectedObject;

                // Set Items Source
                this.lstPermissions.ItemsSource = availablePermissions;

                if (availablePermissions != null)
                {
                    var availablePermissionsCount = availablePermissions.Count;
                    // The height is sized so every row shows without inner scrolling: count times
                    // (ItemSize + bottom spacing + top spacing). For example, 4 items of size 50
                    // with top 2 and bottom 3 give 200 + 12 + 8 = 220.
                    this.lstPermissions.HeightRequest = this.lstPermissions.ItemSize * availablePermissionsCount + 
                                                        this.lstPermissions.ItemSpacing.Bottom * availablePermissionsCount + 
                                                        this.lstPermissions.ItemSpacing.Top * availablePermissionsCount;

                    this.lstPermissions.RefreshView();
                }

                // Get current selected permissions of Employee
                var employeePermissionsArgs = new GetEmployeePermissionsRequestArgs
                {
                    EmployeeAccountID = this.Employee.ID
                };
                var employeePermissionsResult = await App.RestBridge.GetEmployeePermissions(employeePermissionsArgs);
                // The employee's permissions are requested only after the company list is bound,
                // because the selection below must use items from that list.
                var employeePermissions = (EmployeePermissionModel)employeePermissionsResult.ExpectedObject;

                if (employeePermissions != null)
                {
                    // Set Chk Notifications
                    this.chkNotifications.IsChecked = employeePermissions.CanReceiveNotifications;
                    // Set Pages
                    if(employeePermissions.EmployeePages.Count > 0)
                    {
                        // Each stored page is matched by ID against the loaded list, so the
                        // selected objects are the same instances the list view displays.
                        foreach (var employeePage in employeePermissions.EmployeePages)
                        {
                            this.lstPermissions.SelectedItems.Add(availablePermissions.Find(x => x.ID == employeePage.ID));
                        }

                        this.lstPermissions.RefreshView();
                        // Called directly so the count label matches the selection added in code.
                        this.LstPermissions_SelectionChanged(new Object(), new ItemSelectionChangedEventArgs());

                        // The panel is shown explicitly here instead of relying on the checkbox's
                        // StateChanged handler.
                        this.pnlPermissions.IsVisible = true;

                        this.chkUseDefault.IsChecked = false;
                    }
                }
            }

            // The loader is closed on every path that completes, including when the company
            // permissions request fails.
            await activity.Cancel();
        }

        #region Events

        private async void btnSavePermission_Clicked(object s, EventArgs e)
        {
            // Loader
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            // Prepare List of Pages to save
            List<MobilePagesModel> pagesToSave = new List<MobilePagesModel>();
            // SelectedItems is copied into a typed list for the request; the cast assumes every
            // selected item is a MobilePagesModel.
            foreach (MobilePagesModel page in this.lstPermissions.SelectedItems)
            {
                pagesToSave.Add(page);
            }

            var editPermissionsArgs = new EditPermissionsRequestArgs
            {
                EmployeeID = this.Employee.ID,
                SetDefaultPermissions = this.chkUseDefault.IsChecked.Value,
                CanReceiveNotifications = this.chkNotifications.IsChecked.Value,
                Pages = pagesToSave
            };

            // If saving the permissions succeeded
            var editEmployeePermissionsResult = await App.RestBridge.EditEmployeePermissions(editPermissionsArgs);
            // If saving fails, no message is shown and the page stays open, so the user can try
            // again.
            if (editEmployeePermissionsResult.Success)
            {
                await Toast.Show(MultiLanguage.Translate("Dialog.PermissionsUpdated"), false);
                await this.Navigation.PopAsync();
            }

            await activity.Cancel();
        }

        #endregion
    }
}
