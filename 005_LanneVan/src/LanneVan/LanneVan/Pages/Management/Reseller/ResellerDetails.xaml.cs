/*
 * Shows one reseller account's details on a tabbed page, along with its employees, its invitation
 * status and a WeChat photo, and lets the user act on them. The constructor takes the account
 * passed in. It then listens for an "admin_reseller_update" message. Every full refresh goes
 * through loadDetails, which fetches the account again from App.RestBridge, reloads employeeView
 * and rewrites the labels and invite panel. The toolbar button's text and action both follow the
 * selected tab index, so the two switch statements must keep the same index-to-action mapping.
 * After an invitation is sent, the page reloads. After a photo is saved, only the photo area is
 * updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.CustomCells;
using Syncfusion.SfImageEditor.XForms;
using LanneVan.Views;

namespace LanneVan.Pages.Management.Reseller
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResellerDetails : ContentPage
    {
        /// <summary>
        /// Current account shown by the page. It is replaced by the server copy on each successful
        /// loadDetails, and its ID is used for every request.
        /// </summary>
        AccountModel ResellerData;
        public EmployeeModelView employeeView { get; set; }
        /// <summary>
        /// Set after the first successful-or-not load in OnAppearing, so returning to this page
        /// from a pushed page does not refetch on its own.
        /// </summary>
        bool isLoaded { get; set; }
        public ResellerDetails(AccountModel resellerDetails)
        {
            InitializeComponent();
            // With a null argument nothing is bound and ResellerData stays null, while loadDetails
            // still reads ResellerData.ID.
            if (resellerDetails != null)
            {
                ResellerData = resellerDetails;
                BindingContext = ResellerData;
                Title = resellerDetails.Name;
            }

            employeeView = new EmployeeModelView(false);
            tvAccountDetails.SelectionChanged += tvAccountDetails_SelectionChanged;
            lstEmployees.SelectionChanged += lstEmployees_SelectionChanged;

            // Unsubscribing first means a subscriber never gets a second handler for the same
            // message, so one message causes one reload.
            MessagingCenter.Unsubscribe<Page>(this, "admin_reseller_update");
            MessagingCenter.Subscribe<Page>(this, "admin_reseller_update",
                new Action<Page>((sender) =>
                {
                    // Any Page can send the message, possibly off the UI thread. The reload
                    // touches controls, so it is marshalled to the main thread.
                    Device.BeginInvokeOnMainThread(async () =>
                   {
                        await loadDetails();
                   });
                })
            );
        }
        /// <summary>
        /// Keeps the toolbar caption in step with the tab: 0 Options, 1 Add Employee, 2 Add
        /// Product, 3 Edit Image. Any other index leaves the caption unchanged.
        /// </summary>
        void tvAccountDetails_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            switch(tvAccountDetails.SelectedIndex)
            {
                case 0:
                    {
                        btnToolbarItem.Text = "Options";
                        break;
                    }
                case 1:
                    {
                        btnToolbarItem.Text = "Add Employee";
                        break;
                    }
                case 2:
                    {
                        btnToolbarItem.Text = "Add Product";
                        break;
                    }
                case 3:
                    {
                        btnToolbarItem.Text = "Edit Image";
                        break;
                    }
            }
        }
        /// <summary>
        /// Dispatches on the same tab index as the caption switch. For tab 3 it only reveals the
        /// pick and capture buttons. SaveImageToSupplier hides them again once an image is saved.
        /// </summary>
        public void btnToolbarMenuClicked(Object sender, EventArgs e)
        {
            switch (tvAccountDetails.SelectedIndex)
            {       
                case 0:
                    {
                        btnEditSupplierClicked(new object(), new EventArgs());
                        break;
                    }
                case 1:
                    {
                        btnToolbarItem.Text = "Add Employee";
                        btnAddEmployeeClicked(new object(), new EventArgs());
                        break;
                    }
                case 2:
                    {
                        btnToolbarItem.Text = "Add Product";
                        btnAddProductsClicked(new object(), new EventArgs());
                        break;
                    }
                case 3:
                    {
                        btnPickImage.IsVisible = true;
                        btnCaptureImage.IsVisible = true;
                        break;
                    }
            }
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Loads once per page instance. Later refreshes come from the update message or from a
            // sent invitation.
            if (!isLoaded)
            {
                await loadDetails();
                isLoaded = true;
            }
        }
        async Task loadDetails()
        {

            var activity = await Loader.Show("Loading...");
            // Needs ResellerData to be set, because the request is keyed only by its ID.
            AccountDetailsRequestArgs param = new AccountDetailsRequestArgs { AccountID = ResellerData.ID };

            var res = await App.RestBridge.GetResellerDetails(param);
            await activity.Cancel();
            // If the request fails, the previous ResellerData and employee list remain, and the
            // labels below are refilled from that older data.
            if (res.Success)
            {
                var newResellerData = (AccountModel)res.ExpectedObject;
                ResellerData = newResellerData;
                BindingContext = ResellerData;
                chipGroup.ItemsSource = ResellerData.AccountGroups;
                // The employee view must get the account ID before RefreshData so that it loads
                // this reseller's employees.
                employeeView.AccountID = ResellerData.ID;
                await employeeView.RefreshData();                
            }

            // Shows the list when there is at least one employee and otherwise shows the
            // empty-state label instead. For example, Count 0 shows lblNoEmployees and hides
            // lstEmployees.
            lstEmployees.ItemsSource = employeeView.Items;
            if (employeeView.Items.Count >0)
            {
                lblNoEmployees.IsVisible = false;
                lstEmployees.IsVisible = true;
            }
            else
            {
                lblNoEmployees.IsVisible = true;
                lstEmployees.IsVisible = false;
            }

            this.lblSupplierName.Text = ResellerData.Name;
            this.lblSupplierTitle.Text = ResellerData.Title;
            this.lblSupplierAddress.Text = ResellerData.Address;
            this.lblSupplierPhone.Text = ResellerData.PhoneLand;
            this.lblSupplierWeChat.Text = ResellerData.WeChat;
            this.lblSupplierEmail.Text = ResellerData.Email;
            this.lblSupplierProvince.Text = ResellerData.Provience;
            this.lblSupplierBazaar.Text = ResellerData.Bazaar;
            // Debit is read through .Value, so it must be set on the account for this line to run.
            this.lblSupplierDebit.Text = Statics.ConvertToUserCurrency(ResellerData.Debit.Value);
            this.lblSupplierLevel.Text = ResellerData.SupplierLevel;

            // Three cases: neither invited nor joined shows the first invite text; invited but not
            // joined shows the second text with the invitation code put in place of "%s" and a
            // resend caption; joined hides the panel.
            if (!ResellerData.IsMMInvited && !ResellerData.IsMMJoined)
            {
                pnlInvite.IsVisible = true;
                lblInviteText1.IsVisible = true;
                lblInviteText2.IsVisible = false;
            }
            else if (!ResellerData.IsMMJoined)
            {
                pnlInvite.IsVisible = true;
                lblInviteText1.IsVisible = false;
                lblInviteText2.IsVisible = true;
                // The replacement works on the label's current text, so it only changes the text
                // while the "%s" placeholder is still in it.
                lblInviteText2.Text = lblInviteText2.Text.Replace("%s", ResellerData.InvitationCode);
                btnInviteToMM.DefaultState.Text = "Resend Invitation Mail";
            }
            else
            {
                pnlInvite.IsVisible = false;
            }

            // Without a stored photo, the photo control and the empty-state label keep whatever
            // visibility they already have.
            if(ResellerData.WeChatPhoto != null)
            {
                UpdateWechatPhoto(ResellerData.WeChatPhoto);
            }
        }
        void UpdateWechatPhoto(byte[] ImageData)
        {
            // The factory lambda makes a new MemoryStream over the same bytes every time the image
            // source is read.
            wechatImage.Source = ImageSource.FromStream(() => new System.IO.MemoryStream(ImageData));
            wechatImage.IsVisible = true;
            lblNoWeChatPhoto.IsVisible = false;
        }
        /// <summary>
        /// Each tap opens an action sheet for the tapped employee and then clears the selection.
        /// The Count check means a call that adds no items does nothing.
        /// </summary>
        async void lstEmployees_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var ddd = e.AddedItems;
            if (ddd.Count > 0)
            {
                // The employee is looked up through the list's DataSource. An item not found there
                // (index -1) skips the action sheet but still clears the selection.
                var index = lstEmployees.DataSource.Items.IndexOf(ddd[0]);
                if (index >= 0)
                {
                    var emp = (EmployeeModel)lstEmployees.DataSource.Items[index];
                    var act = await Tellenex.Xam.Dialogs.Action.Show(new List<ActionItem>
                    {
                        new ActionItem{ ID = 1, Text = "Show Details"},
                        new ActionItem{ ID = 2, Text = "Delete Employee"},
                        new ActionItem{ ID = 3, Text = "Edit Employee"},
                    }, 0, "", "Cancel");
                    if (act != null)
                    {
                        // Matches on the action text rather than the ID, so the case labels must
                        // equal the ActionItem texts exactly.
                        switch (act.Text)
                        {
                            case "Show Details":
                                {
                                    await Navigation.PushAsync(new Management.Employees.EmployeeDetails(emp));
                                    break;
                                }
                            case "Delete Employee":
                                {
                                    var delete = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", "Are you sure want delete this employee?", "Yes", "No");
                                    if (delete == true)
                                    {
                                        // A delete is sent through the add-or-edit request with
                                        // both IsEdit and IsDelete set, carrying the whole
                                        // employee model.
                                        var empres = new AddOrEditEmployeeRequest();
                                        empres.EmployeeData = emp;
                                        empres.IsEdit = true;
                                        empres.IsDelete = true;
                                        var activity = await Loader.Show("Loading...");
                                        var res = await App.RestBridge.AddOrEditEmployee(empres);
                                        await activity.Cancel();
                                        if (res.Success)
                                        {
                                            await Toast.Show("Operation Succeed");
                                            await employeeView.RefreshData();
                                            // Reassigns ItemsSource after the refresh. This keeps
                                            // the list pointing at the view's current items.
                                            lstEmployees.ItemsSource = employeeView.Items;
                                        }
                                        else
                                        {
                                            await Toast.Show("Internal Error #SD237");
                                        }
                                    }
                                    break;
                                }
                            case "Edit Employee":
                                {
                                    await Navigation.PushAsync(new Management.Employees.EmployeeEdit(emp));
                                    break;
                                }
                        }
                    }
                }
                
                // Clearing the selection lets the same employee be tapped again to reopen the
                // menu.
                lstEmployees.SelectedItems.Clear();
            }
        }
        /// <summary>
        /// Options menu for tab 0. A cancelled sheet (null result) does nothing. Otherwise the
        /// selected ID picks the edit, group or new-employee page, each given the current
        /// ResellerData.
        /// </summary>
        public async void btnEditSupplierClicked(object sender, EventArgs e)
        {
            var ddd = await Tellenex.Xam.Dialogs.Action.Show(new List<ActionItem>
            {
                new ActionItem{ ID = 1, Text = "Edit Details"},
                new ActionItem{ ID = 2, Text = "Edit Groups"},
                new ActionItem{ ID = 3, Text = "Add Employee"},
            }, 0, "", "Cancel");
            if(ddd != null)
            {
                switch(ddd.ID)
                {
                    case 1:
                        {
                            await Navigation.PushAsync(new ResellerEdit(ResellerData));
                            break;
                        }
                    case 2:
                        {
                            await Navigation.PushAsync(new Management.AccountGroups.AccountGroupSetPage(ResellerData));
                            break;
                        }
                    case 3:
                        {
                            await Navigation.PushAsync(new Management.Employees.EmployeeNew(ResellerData));
                            break;
                        }
                }
            }           
        }
        public async void btnAddEmployeeClicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Management.Employees.EmployeeNew(ResellerData));
        }
        /// <summary>
        /// Used by a per-row button whose CommandParameter holds the employee ID as text. The ID
        /// must parse as an int and match an item in the current ItemsSource, or Parse or First
        /// throws.
        /// </summary>
        public async void btnEmployeeEditClick(object sender, EventArgs e)
        {
            var btn = (Forms9Patch.Button)sender;
            var cParam = int.Parse(btn.CommandParameter.ToString());

            var employeeModel = (from x in ((IList<EmployeeModel>)lstEmployees.ItemsSource)
                                where x.ID == cParam
                                select x).First() as EmployeeModel;
            await Navigation.PushAsync(new Management.Employees.EmployeeEdit(employeeModel));
        }
        public async void btnAddProductsClicked(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Sends the invitation for this account. On success it marks the local copy as invited and
        /// then reloads, so the panel switches to the resend state with the invitation code.
        /// </summary>
        public async void btnInviteToMM_Clicked(object sender, EventArgs e)
        {
            var activity = await Loader.Show("Loading...");
            SupplierIniviationRequestArgs param = new SupplierIniviationRequestArgs() { SupplierAccountID = ResellerData.ID };
            var res = await App.RestBridge.SendLanneVanInvitation(param);
            await activity.Cancel();
            if (res.Success)
            {
                await Toast.Show("Invitation Sent Succesfully!");
                ResellerData.IsMMInvited = true;
                // The reload replaces ResellerData with the server copy whenever that fetch
                // succeeds.
                await loadDetails();
            }
            else
            {
                await Toast.Show("Internal Error #SD345");
            }
        }

        string NullToString(string Value)
        {
            if (String.IsNullOrEmpty(Value))
                return "";
            return Value;
        }
        /// <summary>
        /// The gallery and camera handlers share one path. A null result from the picker means no
        /// image was picked, and nothing is sent.
        /// </summary>
        async void btnPickFromGallery_Clicked(object sender, EventArgs e)
        {
            var imageData = await GalleryPicker.Show();
            if (imageData != null)
            {
                await SaveImageToSupplier(imageData, true);
            }
        }
        async void btnCaptureFromCamera_Clicked(object sender, EventArgs e)
        {
            var imageData = await CameraPicker.Show();
            if (imageData != null)
            {
                await SaveImageToSupplier(imageData, true);
            }
        }
        /// <summary>
        /// Uploads the image bytes for ResellerData. On success it shows the same bytes at once
        /// without refetching the account, and hides the picker buttons again.
        /// </summary>
        async Task SaveImageToSupplier(byte[] ImageData, bool IsWeChat)
        {
            var activity = await Loader.Show("Loading...");
            AddPhotoToAccountRequestArgs param = new AddPhotoToAccountRequestArgs
            { AccountID = ResellerData.ID, ImageData = ImageData, IsWeChat = true };

            var res = await App.RestBridge.AddPhotoAccount(param);
            await activity.Cancel();
            if (res.Success)
            {
                await Toast.Show("Image Updated");
                UpdateWechatPhoto(ImageData);
                btnPickImage.IsVisible = false;
                btnCaptureImage.IsVisible = false;
            }
            else
            {
                await Toast.Show("Internal Error #SD430");
            }
        }
    }
}
