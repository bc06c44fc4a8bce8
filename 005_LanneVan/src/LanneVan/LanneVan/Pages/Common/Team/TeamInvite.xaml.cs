/*
 * Lets the logged-in user invite someone into their company's team. On each appearance the page
 * shows a loader, fetches the company's permission pages, binds them to the list and sizes the
 * list to fit every row. Selection changes refresh a count label, and the customize checkbox swaps
 * the permissions panel for a warning label. Sending first asks the server about the email. A
 * registered employee only gets a warning. A registered non-employee needs two confirmations and
 * an unregistered address needs one. Either invite path sends the form fields and selected
 * permissions, shows the returned invitation code and opens TeamList.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Team
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamInvite : ContentPage
    {
        public TeamInvite()
        {
            InitializeComponent();
            // Subscribed once in the constructor, so the count label tracks the list for the whole
            // life of the page, not just one appearance.
            lstPermissions.SelectionChanged += LstPermissions_SelectionChanged;
        }

        private void lblSelectAll_Clicked(object sender, EventArgs e)
        {
            // Selects every item currently bound to the list, so it only has an effect after
            // OnAppearing has set ItemsSource.
            lstPermissions.SelectAll();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Set on every appearance, so the keyboard setting is reapplied whenever the page is
            // shown again.
            txtNameSurname.Keyboard = Keyboard.Create(KeyboardFlags.CapitalizeSentence);

            var loadingtask = Loader.Show(MultiLanguage.Translate("Loading"));
            // Awaiting the loader task yields a handle whose Cancel call at the end of the method
            // closes the loading indicator.
            var activity = await loadingtask;

            GetCompanyPermissionsRequestArgs request = new GetCompanyPermissionsRequestArgs() { CompanyID = App.LoggedUser.CompanyID };
            RestResponseModel res = await App.RestBridge.GetCompanyPermissions(request);
            if (res.Success)
            {
                // A null ExpectedObject casts to null. ItemsSource is then set to null and the
                // sizing step below is skipped.
                List<MobilePagesModel> perms = (List<MobilePagesModel>)res.ExpectedObject;
                lstPermissions.ItemsSource = perms;
                if (perms != null)
                {
                    var count = perms.Count();
                    // Height is count × (ItemSize + bottom spacing + top spacing). For example, 3
                    // rows with ItemSize 40 and 5 top and 5 bottom spacing give 3×40 + 3×5 + 3×5 =
                    // 150.
                    lstPermissions.HeightRequest = (double)lstPermissions.ItemSize * count + (double)lstPermissions.ItemSpacing.Bottom * count + (double)lstPermissions.ItemSpacing.Top * count;
                    lstPermissions.RefreshView();
                }
            }

            // Reached whether or not the permissions request succeeded, so a failed fetch leaves
            // an empty list but still closes the loader.
            await activity.Cancel();
        }

        private void LstPermissions_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            // Produces text such as "3 " followed by the translated "Selected" word, using the
            // live SelectedItems count.
            lblSelectedPermissionCount.Text = string.Format("{0} {1}", lstPermissions.SelectedItems.Count, MultiLanguage.Translate("Selected"));
        }

        private async void btnSendInvitation_Clicked(object s, EventArgs e)
        {
            CheckInvitationEmailRequest chkReq = new CheckInvitationEmailRequest() { Email = txtEmail.Text };
            RestResponseModel chkRes = await App.RestBridge.CheckInvitationEmailAddress(chkReq);
            // Both a successful response and a non-null payload are required; otherwise the
            // generic error toast at the bottom is shown.
            if (chkRes.Success & chkRes.ExpectedObject != null)
            {
                // The payload arrives as a JToken and is converted into the typed check result
                // here.
                CheckEmailAddressModel chkModel = ((JToken)chkRes.ExpectedObject).ToObject<CheckEmailAddressModel>();
                if (chkModel.IsRegistered)
                {
                    // Existing employees cannot be invited again, so this path only warns and
                    // sends nothing.
                    if (chkModel.IsEmployee)
                    {
                        await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                            MultiLanguage.Translate("Dialog.Title.Warning"),
                            MultiLanguage.Translate("Dialog.WarningInviteEmployee"),
                            MultiLanguage.Translate("Button.OK"));
                    }
                    else
                    {
                        // The translated message is formatted with the existing account's email,
                        // name and mobile phone as arguments 0, 1 and 2. Cancelling here stops the
                        // flow silently.
                        var t = await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Warning"),
                           string.Format(MultiLanguage.Translate("Dialog.WarningInviteAddTeam"), chkModel.Account.Email, chkModel.Account.GoodName, chkModel.Account.PhoneMobile),
                           MultiLanguage.Translate("Button.Yes"), MultiLanguage.Translate("Button.Cancel"));
                        if (t)
                        {
                            var k = false;
                            // The only difference between the two confirmations is the message
                            // text; which one appears depends on the customize checkbox.
                            if (chkCustomize.IsChecked.Value)
                                k = await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                                    MultiLanguage.Translate("Dialog.Title.Confirm"),
                                    MultiLanguage.Translate("Dialog.InviteTeamWithPermissions"),
                                    MultiLanguage.Translate("Button.Yes"),
                                    MultiLanguage.Translate("Button.Cancel"));
                            else
                                k = await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                                    MultiLanguage.Translate("Dialog.Title.Confirm"),
                                    MultiLanguage.Translate("Dialog.InviteTeam"),
                                    MultiLanguage.Translate("Button.Yes"),
                                    MultiLanguage.Translate("Button.Cancel"));

                            if (k)
                            {
                                var loadingtask = Loader.Show(MultiLanguage.Translate("Loading"));
                                var activity = await loadingtask;
                                // This request carries the existing account's ID in AccountID. The
                                // unregistered branch leaves AccountID at its default.
                                InviteSomeoneRequestArgs request = new InviteSomeoneRequestArgs()
                                {
                                    AccountID = chkModel.Account.ID,
                                    ParentID = App.LoggedUser.CompanyID,
                                    Email = txtEmail.Text,
                                    NameSurname = txtNameSurname.Text,
                                    Position = txtPosition.Text,
                                    CanReceiveNotifications = chkNotifications.IsChecked.Value,
                                    Pages = new List<MobilePagesModel>()
                                };
                                // Copies whatever is selected at send time, whatever the checkbox
                                // state. With no selection, Pages is sent as an empty list.
                                foreach (MobilePagesModel item in lstPermissions.SelectedItems)
                                {
                                    request.Pages.Add(item);
                                }

                                RestResponseModel res = await App.RestBridge.InviteSomeone(request);
                                // The loader is closed before either result is shown, so the
                                // dialog or toast is not covered by it.
                                await activity.Cancel();
                                if (res.Success)
                                {
                                    // On success the response payload is treated as the invitation
                                    // code string and shown to the user.
                                    var invitationCode = (string)res.ExpectedObject;
                                    await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), "Invitation created succesfully.\r\nInvitation code is ;\r\n\r\n" + invitationCode + "\r\n\r\n", "OK");
                                    // A new TeamList page is pushed onto the navigation stack
                                    // rather than this page being popped.
                                    await Navigation.PushAsync(new TeamList());
                                }
                                else
                                {
                                    // Each failure point has its own code: TI134 for the
                                    // registered path, TI184 for the new-address path and TI192
                                    // for the email check.
                                    await Toast.Show("Internal Error #TI134!");
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Reached when the email is not registered. Only the invite confirmation is
                    // asked here, with no account-details warning first.
                    var k = false;
                    if (chkCustomize.IsChecked.Value)
                        k = await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                            MultiLanguage.Translate("Dialog.Title.Confirm"),
                            MultiLanguage.Translate("Dialog.InviteTeamWithPermissions"),
                            MultiLanguage.Translate("Button.Yes"),
                            MultiLanguage.Translate("Button.Cancel"));
                    else
                        k = await Tellenex.Xam.Dialogs.DisplayAlert.Show(
                            MultiLanguage.Translate("Dialog.Title.Confirm"),
                            MultiLanguage.Translate("Dialog.InviteTeam"),
                            MultiLanguage.Translate("Button.Yes"),
                            MultiLanguage.Translate("Button.Cancel"));

                    if (k)
                    {
                        var loadingtask = Loader.Show(MultiLanguage.Translate("Loading"));
                        var activity = await loadingtask;
                        // AccountID is not set here because no existing account was found for this
                        // email.
                        InviteSomeoneRequestArgs request = new InviteSomeoneRequestArgs()
                        {
                            ParentID = App.LoggedUser.CompanyID,
                            Email = txtEmail.Text,
                            NameSurname = txtNameSurname.Text,
                            Position = txtPosition.Text,
                            CanReceiveNotifications = chkNotifications.IsChecked.Value,
                            Pages = new List<MobilePagesModel>()
                        };
                        foreach (MobilePagesModel item in lstPermissions.SelectedItems)
                        {
                            request.Pages.Add(item);
                        }


                        RestResponseModel res = await App.RestBridge.InviteSomeone(request);
                        await activity.Cancel();
                        if (res.Success)
                        {
                            var invitationCode = (string)res.ExpectedObject;
                            await Tellenex.Xam.Dialogs.DisplayAlert.Show(MultiLanguage.Translate("Dialog.Title.Success"), "Invitation created succesfully.\r\nInvitation code is ;\r\n\r\n" + invitationCode + "\r\n\r\n", "OK");
                            await Navigation.PushAsync(new TeamList());
                        }
                        else
                        {
                            // Invite failed for an unregistered address; the user stays on this
                            // page with the form intact.
                            await Toast.Show("Internal Error #TI184!");
                        }
                    }

                }
            }
            else
            {
                // Covers both a failed email check and a successful check that returned no
                // payload.
                await Toast.Show("Internal Error #TI192!");
            }

        }


        /// <summary>
        /// Keeps the permissions panel and the warning label mutually exclusive: a checked box
        /// hides the panel and shows the warning, and an unchecked box does the reverse.
        /// </summary>
        private void chkCustomPermissions_StateChanged(object sender, Syncfusion.XForms.Buttons.StateChangedEventArgs e)
        {
            if (chkCustomize.IsChecked.Value)
            {
                pnlPermissions.IsVisible = false;
                lblWarning.IsVisible = true;
            }
            else
            {
                pnlPermissions.IsVisible = true;
                lblWarning.IsVisible = false;
            }
        }
    }
}
