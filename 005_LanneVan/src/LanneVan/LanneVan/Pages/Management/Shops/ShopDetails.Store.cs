/*
 * Shows one store's details. On its first appearance the page fetches the store, rebinds to the
 * result and fills the labels, group chips, employee list, invitation panel and WeChat photo. A
 * tab view drives a single toolbar item whose caption and action both follow the selected tab
 * index. Tapping an employee row opens an action sheet to view, edit or delete that employee, and
 * a delete refreshes the shared employeeView. Sending an invitation, or receiving an
 * "admin_store_update" message, reloads the details. Picking or capturing a photo uploads it and
 * updates the WeChat image in place.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Internals;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Pages;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Shops
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShopDetails : ContentPage
    {
        /// <summary>
        /// Store on display; each successful loadDetails replaces it, and its ID keys the detail,
        /// invitation and photo requests.
        /// </summary>
        private StoreModel storeData;
        /// <summary>
        /// Source of the employee list, created in the constructor with false; loadDetails sets its
        /// AccountID before each refresh.
        /// </summary>
        public EmployeeModelView employeeView { get; set; }
        /// <summary>
        /// Set only after the first load completes, so coming back to the page does not fetch
        /// again; later reloads come from the message handler or the invitation flow.
        /// </summary>
        private Boolean isLoaded { get; set; }

        public ShopDetails(StoreModel StoreDetails)
        {
            // Runs first so the named XAML controls exist before the handlers below are attached
            // to them.
            InitializeComponent();

            // With no store passed, the binding context and title stay unset.
            if (StoreDetails != null)
            {
                storeData = StoreDetails;
                this.BindingContext = storeData;
                this.Title = StoreDetails.Name;
            }

            this.employeeView = new EmployeeModelView(false);
            this.tvAccountDetails.SelectionChanged += TvAccountDetails_SelectionChanged;
            this.lstEmployees.SelectionChanged += LstEmployees_SelectionChanged;
            // Clears any earlier registration for this subscriber under the same key, so one
            // message leads to one reload.
            MessagingCenter.Unsubscribe<Page>(this, "admin_store_update");
            MessagingCenter.Subscribe<Page>(this, "admin_store_update", (sender) =>
            {
                // The reload touches controls, so it is moved to the main thread whatever thread
                // sent the message.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.loadDetails();
                });
            });
        }

        /// <summary>
        /// Keeps the toolbar caption in step with the tab; an index outside 0 to 3 leaves the
        /// caption unchanged.
        /// </summary>
        private void TvAccountDetails_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        {
            switch (tvAccountDetails.SelectedIndex)
            {
                case 0:
                    btnToolbarItem.Text = "Options";
                    break;
                case 1:
                    btnToolbarItem.Text = "Add Employee";
                    break;
                case 2:
                    btnToolbarItem.Text = "Add Product";
                    break;
                case 3:
                    btnToolbarItem.Text = "Edit Image";
                    break;
            }
        }

        /// <summary>
        /// Uses the same tab index as the caption: tab 0 opens the edit options, tab 1 pushes the
        /// new-employee page, and tab 3 reveals the picker buttons, which a successful upload in
        /// SaveImageToSupplier hides again.
        /// </summary>
        public void btnToolbarMenuClicked(object sender, EventArgs e)
        {
            switch (tvAccountDetails.SelectedIndex)
            {
                case 0: 
                    this.btnEditSupplierClicked(new object(), new EventArgs());
                    break;
                case 1:
                    btnToolbarItem.Text = "Add Employee";
                    this.btnAddEmployeeClicked(new object(), new EventArgs());
                    break;
                case 2:
                    btnToolbarItem.Text = "Add Product";
                    this.btnAddProductsClicked(new object(), new EventArgs());
                    break;
                case 3:
                    btnPickImage.IsVisible = true;
                    btnCaptureImage.IsVisible = true;
                    break;
            }
        }

        /// <summary>
        /// The base call runs first. An exception from loadDetails skips the flag, so the next
        /// appearance tries the load again.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (!isLoaded)
            {
                await this.loadDetails();
                isLoaded = true;
            }
        }

        /// <summary>
        /// The loader is cancelled before the result is checked, so an error toast never shows
        /// under the spinner.
        /// </summary>
        private async Task loadDetails()
        {
            var activity = await Loader.Show("Loading...");
            RestResponseModel res = await App.RestBridge.GetStoreDetails(new AccountDetailsRequestArgs()
            {
                AccountID = storeData.ID
            });
            await activity.Cancel();
            if (res.Success)
            {
                // The payload arrives as a JToken and is converted to StoreModel; rebinding makes
                // the XAML bindings follow the fresh object instead of the constructor argument.
                StoreModel i = ((JToken)res.ExpectedObject).ToObject<StoreModel>();
                this.storeData = i;
                this.BindingContext = storeData;

                chipGroup.ItemsSource = this.storeData.AccountGroups;

                // Set before RefreshData so the refresh sees this store's ID.
                employeeView.AccountID = storeData.ID;
                await employeeView.RefreshData();
                lstEmployees.ItemsSource = employeeView.Items;
                // Exactly one of the empty label and the list is visible: with zero employees,
                // lblNoEmployees shows and the list hides.
                if (employeeView.Items.Count > 0)
                {
                    lblNoEmployees.IsVisible = false;
                    lstEmployees.IsVisible = true;
                }
                else
                {
                    lblNoEmployees.IsVisible = true;
                    lstEmployees.IsVisible = false;
                }


                lblSupplierName.Text = storeData.Name;
                lblSupplierTitle.Text = storeData.Title;
                lblSupplierAddress.Text = storeData.Address;
                lblSupplierPhone.Text = storeData.PhoneLand;
                lblSupplierWeChat.Text = storeData.WeChat;
                lblSupplierEmail.Text = storeData.Email;
                lblSupplierProvince.Text = storeData.Provience;
                lblSupplierBazaar.Text = storeData.Bazaar;
                // Debit is read through .Value and formatted by Statics.ConvertToUserCurrency.
                lblSupplierDebit.Text = Statics.ConvertToUserCurrency(storeData.Debit.Value);
                lblSupplierLevel.Text = storeData.SupplierLevel;

                // There are three invitation states. Neither invited nor joined shows the first
                // text; invited but not joined shows the second text with the code and a resend
                // caption; joined hides the panel.
                if (!this.storeData.IsMMInvited && !this.storeData.IsMMJoined)
                {
                    // Buton göster.
                    pnlInvite.IsVisible = true;
                    lblInviteText1.IsVisible = true;
                    lblInviteText2.IsVisible = false;
                }
                else if (!this.storeData.IsMMJoined)
                {
                    // Davetiye yollanmış ama katılmamış.
                    pnlInvite.IsVisible = true;
                    lblInviteText1.IsVisible = false;
                    lblInviteText2.IsVisible = true;

                    // The "%s" placeholder in the label's text is replaced by the store's
                    // invitation code.
                    lblInviteText2.Text = lblInviteText2.Text.Replace("%s", this.storeData.InvitationCode);
                    this.btnInviteToMM.DefaultState.Text = "Resend Invitation Mail";
                }
                else
                {
                    pnlInvite.IsVisible = false;
                }

                // With a null photo the WeChat image controls keep their current visibility.
                if (this.storeData.WeChatPhoto != null)
                {
                    // WeChat Image
                    this.UpdateWechatPhoto(this.storeData.WeChatPhoto);
                }

            }
            else
            {
                await Toast.Show("Internal Error #SD196");
            }
        }

        private void UpdateWechatPhoto(Byte[] ImageData)
        {
            // The factory builds a new MemoryStream over the same bytes each time it is called, so
            // the image can be read more than once.
            wechatImage.Source = ImageSource.FromStream(() => { return new System.IO.MemoryStream(ImageData); });
            lblNoWeChatPhoto.IsVisible = false;
            wechatImage.IsVisible = true;
        }

        /// <summary>
        /// Acts only on the first newly added item and looks it up again in the list's DataSource
        /// before showing the action sheet.
        /// </summary>
        private async void LstEmployees_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            IList<object> objects = e.AddedItems;
            if (objects.Count > 0)
            {
                int index = this.lstEmployees.DataSource.Items.IndexOf(objects[0]);
                // An index of -1 means the item is not in the data source; no sheet appears, but
                // the selection is still cleared below.
                if (index >= 0)
                {
                    EmployeeModel emp = (EmployeeModel)this.lstEmployees.DataSource.Items[index];
                    ActionItem action = await Tellenex.Xam.Dialogs.Action.Show(new List<ActionItem>()
                    {
                        new ActionItem()
                        {
                            ID = 1,
                            Text = "Show Details",
                        },
                        new ActionItem()
                        {
                            ID = 2,
                            Text = "Delete Employee",
                        },
                        new ActionItem()
                        {
                            ID = 3,
                            Text = "Edit Employee",
                        },

                    });

                    if (action != null)
                    {
                        // The switch matches on the caption text rather than the ID, so these
                        // strings must match the captions in the list above.
                        switch (action.Text)
                        {
                            case "Show Details":
                                await this.Navigation.PushAsync(new Employees.EmployeeDetails(emp));
                                break;
                            case "Edit Employee":
                                await this.Navigation.PushAsync(new Employees.EmployeeEdit(emp));
                                break;
                            case "Delete Employee":
                                Boolean confirmed = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", "Are you sure want delete this employee?", "Yes", "No");
                                if (confirmed)
                                {
                                    // A delete goes through the add-or-edit request with both
                                    // IsEdit and IsDelete set.
                                    AddOrEditEmployeeRequest empres = new AddOrEditEmployeeRequest();
                                    empres.EmployeeData = emp;
                                    empres.IsEdit = true;
                                    empres.IsDelete = true;

                                    var activity = await Loader.Show("Loading...");
                                    RestResponseModel res = await App.RestBridge.AddOrEditEmployee(empres);
                                    await activity.Cancel();
                                    if (res.Success)
                                    {
                                        await Toast.Show("Operation Succeed");
                                        await employeeView.RefreshData();
                                        // The list is rebound to the refreshed items after the
                                        // delete succeeds.
                                        lstEmployees.ItemsSource = employeeView.Items;
                                    }
                                    else
                                    {
                                        await Toast.Show("Internal Error #SD237");
                                    }
                                }
                                break;
                        }
                    }
                }

                // Clearing the selection means tapping the same row again raises SelectionChanged
                // again and reopens the sheet.
                lstEmployees.SelectedItems.Clear();
            }
        }

        public async void btnEditSupplierClicked(object sender, EventArgs e)
        {
            ActionItem action = await Tellenex.Xam.Dialogs.Action.Show(new List<ActionItem>()
            {
                new ActionItem()
                {
                    ID = 1,
                    Text = "Edit Details",
                },
                new ActionItem()
                {
                    ID = 2,
                    Text = "Edit Groups",
                },
                new ActionItem()
                {
                    ID = 3,
                    Text = "Add Employee",
                },
                
            });

            if (action != null)
            {
                // The switch matches on ID: 1 edits the shop, 2 sets its account groups and 3 adds
                // an employee. Each pushes a page with the current storeData.
                switch (action.ID)
                {
                    case 1:
                        {
                            await this.Navigation.PushAsync(new AddOrEditShop(this.storeData));
                            break;
                        }
                    case 2:
                        {
                            await this.Navigation.PushAsync(new AccountGroups.AccountGroupSetPage(this.storeData));
                            break;
                        }
                    case 3:
                        {
                            await this.Navigation.PushAsync(new Employees.EmployeeNew(this.storeData));
                            break;
                        }
                }
            }


        }

        /// <summary>
        /// Pushes the new-employee page for the current store; the toolbar's tab 1 action routes
        /// here.
        /// </summary>
        public async void btnAddEmployeeClicked(object sender, EventArgs e)
        {
            await this.Navigation.PushAsync(new Employees.EmployeeNew(this.storeData));
        }

        public async void btnEmployeeEditClick(object sender, EventArgs e)
        {
            // The button's CommandParameter is parsed as an int and matched against employee IDs.
            // The cast needs ItemsSource to be an IList<EmployeeModel>, and First throws when no
            // ID matches.
            Forms9Patch.Button btn = (Forms9Patch.Button)sender;
            int ii = (Int32.Parse(btn.CommandParameter.ToString()));
            EmployeeModel emp = ((IList<EmployeeModel>)lstEmployees.ItemsSource).Where(x => x.ID == ii).First<EmployeeModel>();
            await this.Navigation.PushAsync(new Employees.EmployeeEdit(emp));
        }

        public async void btnAddProductsClicked(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A failure shows a toast and returns at once. A success sets IsMMInvited locally and then
        /// reloads, which replaces storeData with the server's copy.
        /// </summary>
        public async void btnInviteToMM_Clicked(object sender, EventArgs e)
        {
            var activity = await Loader.Show("Loading...");
            SupplierIniviationRequestArgs args = new SupplierIniviationRequestArgs() { SupplierAccountID = this.storeData.ID };
            RestResponseModel res = await App.RestBridge.SendLanneVanInvitation(args);
            await activity.Cancel();

            if (!res.Success)
            {
                await Toast.Show("Internal Error #SD345");
                return;
            }

            await Toast.Show("Invitation Sent Succesfully!");
            storeData.IsMMInvited = true;
            await loadDetails();
        }

        private String NullToString(String Value)
        {
            if (String.IsNullOrEmpty(Value))
            {
                return "";
            }
            return Value;
        }

        /// <summary>
        /// A null result from the picker, such as a cancelled pick, does nothing.
        /// </summary>
        private async void btnPickFromGallery_Clicked(Object sender, EventArgs e)
        {
            Byte[] photo = await GalleryPicker.Show();
            if(photo != null)
            {
                await this.SaveImageToSupplier(photo, true);
            }
        }

        /// <summary>
        /// Same flow as the gallery handler, with the camera as the source.
        /// </summary>
        private async void btnCaptureFromCamera_Clicked(Object sender, EventArgs e)
        {
            Byte[] photo = await CameraPicker.Show();
            if (photo != null)
            {
                await this.SaveImageToSupplier(photo, true);
            }
        }

        /// <summary>
        /// On success the new image is shown straight from the uploaded bytes without fetching the
        /// store again, and the picker buttons are hidden.
        /// </summary>
        private async Task SaveImageToSupplier(Byte[] ImageData, Boolean IsWeChat)
        {
            var activity = await Loader.Show("Loading...");

            AddPhotoToAccountRequestArgs args = new AddPhotoToAccountRequestArgs()
            {
                AccountID = storeData.ID,
                ImageData = ImageData,
                IsWeChat = true
            };
            RestResponseModel res = await App.RestBridge.AddPhotoAccount(args);
            await activity.Cancel();
            if (res.Success)
            {
                await Toast.Show("Image Updated");
                this.UpdateWechatPhoto(ImageData);
                btnPickImage.IsVisible = false;
                btnCaptureImage.IsVisible = false;
            } else
            {
                await Toast.Show("Internal Error #SD430");
            }
        }
        
    }
}
