/*
 * Drives a page for inviting a new team member or editing an existing one, chosen by whether the
 * assigned Model carries a non-empty Id. Setting Model copies its values into the form, and the
 * checkbox handlers write changes back to Model. Saving runs validation, snapshots the controls
 * into a TeamMemberDbo, and passes it to TeamViewModel to invite or update. A success dialog then
 * closes the modal page, while a returned error is shown as a notification.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.Adapters;
using LanneVan.Dialogs;
using Newtonsoft.Json;
using P42.Utils;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Team
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamInvite : ContentPage
    {
        #region PROPERTIES
        private TeamInviteModel _model;
        /// <summary>
        /// Assigning Model refreshes the form at once, so callers can set it after construction and
        /// still see its values.
        /// </summary>
        public TeamInviteModel Model
        {
            get => _model;
            set
            {
                _model = value;
                FillEditFields();
            }
        }
        /// <summary>
        /// A null Model, a null Id or Guid.Empty all count as a new invite, which picks
        /// InviteMember rather than UpdateMember when saving.
        /// </summary>
        private bool _isEdit => this.Model?.Id is not null && this.Model.Id != Guid.Empty;
        #endregion

        #region INITIALIZATION
        public TeamInvite()
        {
            InitializeComponent();

            InitializePageItems();
            InitializePageEvents();

            BindingContext = this;

            FillEditFields();
        }

        private void FillEditFields()
        {
            // The check on txtNameSurname skips filling while the XAML controls do not exist yet.
            if (this._isEdit && this.txtNameSurname is not null)
            {
                this.txtNameSurname.Text = this.Model.Name;
                this.txtEmail.Text = this.Model.Email;
                this.txtPosition.Text = this.Model.Position;
                this.chkNotifications.IsChecked = this.Model.Notifications;
                this.chkCustomize.IsChecked = this.Model.CustomizePermissions;

                // The panel is only ever shown here, never hidden, so a new invite keeps whatever
                // visibility the XAML sets.
                if (this.Model.CustomizePermissions)
                    this.pnlPermissions.IsVisible = true;
            }
        }

        private void InitializePageItems()
        {
            this.Title = LanguageAdapter.Get("TeamInvite");

            // Anyone whose last connected administrator status is not ACTIVE can view permissions
            // but cannot change them.
            bool isReadOnly = this.SettingsViewModel.MyLastConnectedUserAdministratorStatus != Models.StatusEnum.ACTIVE;

            if (isReadOnly)
            {
                this.lstPermissions.IsEnabled = false;
                this.lblSelectAll.IsEnabled = false;
            }
        }

        private void InitializePageEvents()
        {
            this.lstPermissions.SelectionChanged += (s, e) =>
            {
                var permissionCount = this.lstPermissions.SelectedItems.Count();
                // Shows a count followed by the localized word, for example "3 Selected" after
                // three rows are picked.
                this.lblSelectedPermissionCount.Text = $"{permissionCount} {LanguageAdapter.Get("Selected")}";
            };
        }
        #endregion

        #region EVENT METHODS
        private async void OnSaveClicked(object sender, EventArgs e)
        {
            // Validation shows its own dialog, so a failed check just stops here.
            if (!DataValidation())
                return;

            var popup = new WaitingPopup();
            var task = Save();

            try
            {
                // ShowWhile is awaited before task.Result is read, so Result returns the finished
                // value without blocking.
                await popup.ShowWhile(task);
                var result = task.Result;
                if (result.IsNull(out var e2))
                {
                    // If the view-model call returns false, no message is shown and the page stays
                    // open.
                    bool isOperationSuccessful = this._isEdit ? await this.TeamViewModel.UpdateMember(result.Data) : await this.TeamViewModel.InviteMember(result.Data);

                    if (isOperationSuccessful)
                    {
                        string message = this._isEdit ? LanguageAdapter.Get("MemberHasBeenUpdated") : LanguageAdapter.Get("MemberHasBeenInvited");

                        OnMessageDialog(
                            message,
                            DialogButton.OK,
                            MessageDialogType.INFO,
                        () =>
                        {
                            // The modal page is only popped after the user closes the success
                            // dialog.
                            Navigation.PopModalAsync(true);
                        });
                    }
                }
                else
                {
                    // The out value from IsNull is treated as JSON text for a Notification.
                    var notification = JsonConvert.DeserializeObject<Model.Notification>(e2);
                    ShowDialogErrorMessage(notification);
                }
            }
            catch (Exception exp)
            {
                // Exceptions from saving or the view model are written to the console and not
                // shown to the user.
                Console.WriteLine(exp.Message);
            }
        }

        private void NotificationsCheckedStateChangedm(object sender, Syncfusion.XForms.Buttons.CheckedStateChangedEventArgs e)
        {
            if (!(sender is Syncfusion.XForms.Buttons.SfCheckBox senderObj))
                return;

            // Comparing with true turns an indeterminate (null) state into false.
            this.Model.Notifications = senderObj.IsChecked == true;
        }

        private void PermissionsCheckedStateChanged(object sender, Syncfusion.XForms.Buttons.CheckedStateChangedEventArgs e)
        {
            if (!(sender is Syncfusion.XForms.Buttons.SfCheckBox senderObj))
                return;

            this.Model.CustomizePermissions = senderObj.IsChecked == true;
            this.pnlPermissions.IsVisible = this.Model.CustomizePermissions;

            if (this.Model.CustomizePermissions)
                return;

            // Clearing the checkbox drops every selected permission, so a later save sends an
            // empty PermissionIds list.
            this.lstPermissions.SelectedItems.Clear();
            this.lblSelectedPermissionCount.Text = $"{0} {LanguageAdapter.Get("Selected")}";
        }

        private void SelectAllClicked(object sender, EventArgs e)
        {
            // Each entry in DisplayItems is added to SelectedItems.
            for (int i = 0; i < this.lstPermissions.DataSource.DisplayItems.Count; i++)
            {
                this.lstPermissions.SelectedItems.Add(this.lstPermissions.DataSource.DisplayItems[i]);
            }
        }
        #endregion

        #region METHODS
        private async System.Threading.Tasks.Task<Model.Response<TeamMemberDbo>> Save()
        {
            // The checkboxes must be checked or unchecked, not indeterminate, because .Value on a
            // null IsChecked throws. Model must also be set, since its Id is read.
            var dbo = new TeamMemberDbo
            {
                Id = this.Model.Id,
                Name = this.txtNameSurname.Text,
                Email = this.txtEmail.Text,
                Position = this.txtPosition.Text,
                Notifications = this.chkNotifications.IsChecked!.Value,
                CustomizePermissions = this.chkCustomize.IsChecked!.Value,
                PermissionIds = this.lstPermissions.SelectedItems.Where(x => x is not null).Select(x => (int)x).ToList()
            };

            // Task.Run only wraps the snapshot in a Response, so the popup's wait covers just this
            // step.
            return await System.Threading.Tasks.Task.Run(() =>
            {
                return new Model.Response<TeamMemberDbo>(dbo);
            });
        }

        private bool DataValidation()
        {
            void ErrorMessage(string messageKey, Ioc.NotificationLevel level)
            {
                var notification = new Model.Notification(messageKey, level);
                ShowDialogErrorMessage(notification);
            }

            // Checks run in order and stop at the first failure, so the user sees one message at a
            // time.
            if (string.IsNullOrEmpty(this.txtNameSurname.Text))
            {
                ErrorMessage("NameAndSurnameMustBeEntered", Ioc.NotificationLevel.INFO);

                return false;
            }

            if (string.IsNullOrEmpty(this.txtEmail.Text))
            {
                ErrorMessage("EmailMustBeEntered", Ioc.NotificationLevel.INFO);

                return false;
            }

            // The emptiness check above means IsValidEmail is never called on null or empty text.
            if (!this.txtEmail.Text.IsValidEmail())
            {
                ErrorMessage("EmailMustBeInCorrectFormat", Ioc.NotificationLevel.INFO);

                return false;
            }

            if (string.IsNullOrEmpty(this.txtPosition.Text))
            {
                ErrorMessage("PositionMustBeEntered", Ioc.NotificationLevel.INFO);

                return false;
            }

            // At least one permission is required only when custom permissions are turned on.
            if (this.chkCustomize.IsChecked!.Value)
            {
                bool isAnyPermissionSelected = this.lstPermissions.SelectedItems.Any();

                if (!isAnyPermissionSelected)
                {
                    ErrorMessage("MemberPermissionMustBeSelected", Ioc.NotificationLevel.INFO);

                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
