/*
 * Shows one supplier account in a tab view: its photo, invite state, debit balance, employees and
 * products, with toolbar and list taps leading to edit, delete and navigation actions. The
 * constructor wires the event handlers and subscribes to the "admin_supplier_update" message,
 * which reruns loadDetails. OnAppearing runs loadDetails once, guarded by isLoaded. loadDetails
 * fetches the photo from App.RestBridge, sets panel visibility, formats the debit and refreshes
 * both model views before rebinding the lists. Server changes (deleting an employee or product,
 * inviting, uploading a photo) all show a Loader, call RestBridge, cancel the loader and then show
 * a toast. The product list can also be filtered by search text and sorted through a bottom sheet.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Management.AccountGroups;
using LanneVan.Pages.Management.Employees;
using LanneVan.SharedLogic.Models;
using LanneVan.Views;
using Syncfusion.DataSource;
using Syncfusion.XForms.TabView;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Action = Tellenex.Xam.Dialogs.Action;

namespace LanneVan.Pages.Management.Supplier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplierDetails : ContentPage
    {
        /// <summary>
        /// The account this page shows, set in the constructor and read by most handlers for its
        /// ID, SupplierID, Currency, Debit and IsMMInvited values.
        /// </summary>
        private AccountModel SupplierData;
        /// <summary>
        /// The SearchBar that last raised OnFilterTextChanged; filterInName reads its Text, and a
        /// null bar or null text lets every product through.
        /// </summary>
        private SearchBar searchBar = null;
        public SupplierProductsModelView supplierProductsView { get; set; }
        public EmployeeModelView supplierEmployeesView { get; set; }
        /// <summary>
        /// Sort options for the bottom sheet, filled on the first DoSort call and then kept, so the
        /// chosen option and its direction last across openings.
        /// </summary>
        private List<SortItem> sortList = new List<SortItem>();

        /// <summary>
        /// The option applied to the product list once the sort sheet closes. It is taken from the
        /// entry marked IsSelected and replaced by the sheet's callback.
        /// </summary>
        private SortItem sortData { get; set; }


        /// <summary>
        /// Stops OnAppearing from reloading each time the page reappears after a pushed page is
        /// popped; later reloads come through the update message.
        /// </summary>
        private bool isLoaded { get; set; }

        public SupplierDetails(AccountModel supplierData)
        {
            InitializeComponent();

            // Only a non-null account is stored, bound and used for the title.
            if (supplierData != null)
            {
                SupplierData = supplierData;
                BindingContext = SupplierData;
                Title = supplierData.Name;
            }

            // Both views start empty here; loadDetails fills them with RefreshData.
            supplierEmployeesView = new EmployeeModelView(false);
            supplierProductsView = new SupplierProductsModelView(SupplierData.ID, false);

            tvSupplierDetails.SelectionChanged += TvSupplierDetails_SelectionChanged;
            lstEmployees.SelectionChanged += lstEmployees_SelectionChanged;
            lstProducts.SelectionChanged += LstProducts_SelectionChanged;

            // Removes any subscription this instance already holds before adding one, so the
            // reload callback is registered at most once per page.
            MessagingCenter.Unsubscribe<Page>(this, "admin_supplier_update");
            MessagingCenter.Subscribe<Page>(this, "admin_supplier_update", (sender) =>
            {
                // The reload runs on the UI thread because loadDetails sets control properties and
                // the message may come from another thread.
                MainThread.BeginInvokeOnMainThread(async () =>
                  {
                      await loadDetails();
                  });

            });


        }

        /// <summary>
        /// Keeps the toolbar label in step with the selected tab. Indices outside 0–3 leave the
        /// text unchanged.
        /// </summary>
        private void TvSupplierDetails_SelectionChanged(object sender, Syncfusion.XForms.TabView.SelectionChangedEventArgs e)
        { 
            switch (tvSupplierDetails.SelectedIndex)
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
        /// One toolbar button whose action depends on the selected tab, using the same index
        /// mapping as the label. Index 3 only reveals the two picker buttons instead of opening a
        /// picker.
        /// </summary>
        public void btnToolbarMenuClicked(object sender, EventArgs e)
        {
            switch (tvSupplierDetails.SelectedIndex)
            {
                case 0:
                    // The handlers are called directly with placeholder sender and args, which
                    // none of them read.
                    btnEditSupplierClicked(new object(), new EventArgs());
                    break;
                case 1:
                    btnToolbarItem.Text = "Add Employee";
                    btnAddEmployeeClicked(new object(), new EventArgs());
                    break;
                case 2:
                    btnToolbarItem.Text = "Add Product";
                    btnAddProductsClicked(new object(), new EventArgs());
                    break;
                case 3:
                    btnPickImage.IsVisible = true;
                    btnCaptureImage.IsVisible = true;
                    break;
            }

        }

        /// <summary>
        /// isLoaded is set only after loadDetails finishes, so if the load throws, the next
        /// appearance tries again.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!isLoaded)
            {
                await loadDetails();
                isLoaded = true;
            }

        }

        private async Task loadDetails()
        {
            // The photo is requested by SupplierData.SupplierID.
            var supplier_photo = await App.RestBridge.GetAccountPhoto(new LanneVan.Models.Request.GetImageRequestArgs()
            {
                AccountID = SupplierData.SupplierID
            });
            // Null or zero-length image data counts as no photo: both picker buttons and the
            // placeholder label are shown in place of the image.
            if (supplier_photo.ImageData != null && supplier_photo.ImageData.Length > 0)
            {
                UpdateWechatPhoto(supplier_photo.ImageData);
            }
            else
            {
                btnPickImage.IsVisible = true;
                btnCaptureImage.IsVisible = true;
                wechatImage.IsVisible = false;
                lblNoWeChatPhoto.IsVisible = true;
            }

            // An invited supplier hides the invite panel and shows pnlCanAdd. Otherwise only the
            // invite panel is shown. pnlGroups is hidden in both branches.
            if (SupplierData.IsMMInvited)
            {
                pnlInvite.IsVisible = false;
                pnlGroups.IsVisible = false;
                pnlCanAdd.IsVisible = true;
            }
            else
            {
                pnlInvite.IsVisible = true;
                pnlGroups.IsVisible = false;
                pnlCanAdd.IsVisible = false;
            }

            // For example, a symbol of "$" with a Debit of 1234.5 gives "$1,234.50", since N2
            // forces two decimals and adds group separators for the current culture.
            var currency_symbol = App.CurrencyRepo.GetCurrency(SupplierData.Currency).CurrencySymbol;
            lblSupplierDebit.Text = string.Format("{0}{1:N2}", currency_symbol, SupplierData.Debit);

            // Each list is rebound after its refresh so it shows the view's current Items
            // collection.
            await supplierEmployeesView.RefreshData();
            lstEmployees.ItemsSource = supplierEmployeesView.Items;

            await supplierProductsView.RefreshData();
            lstProducts.ItemsSource = supplierProductsView.Items;

        }

        /// <summary>
        /// FromStream takes a factory, so a new MemoryStream over the same byte array is made each
        /// time the image reads its source.
        /// </summary>
        private void UpdateWechatPhoto(byte[] ImageData)
        {

            wechatImage.Source = ImageSource.FromStream(
          () => new MemoryStream(ImageData)
          );
            wechatImage.IsVisible = true;
            lblNoWeChatPhoto.IsVisible = false;
        }


        /// <summary>
        /// Selection acts as a tap. The first added item is looked up, an action sheet is shown,
        /// and the selection is cleared afterwards so the same row can be tapped again.
        /// </summary>
        private async void lstEmployees_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var addedItems = e.AddedItems;
            if (addedItems.Count > 0)
            {
                // The item is looked up through DataSource.Items. A negative index skips the menu,
                // but the selection is still cleared.
                int index = lstEmployees.DataSource.Items.IndexOf(addedItems[0]);
                if (index >= 0)
                {
                    EmployeeModel item = (EmployeeModel)lstEmployees.DataSource.Items[index];

                    var action = await Action.Show(
                            new List<ActionItem>()
                            {
                                new ActionItem(){ID=1,Text="Show Details"},
                                new ActionItem(){ID=2,Text="Delete Employee"},
                                new ActionItem(){ID=3,Text="Edit Employee"}
                            });

                    // Matches on the option text, not the ID. The null-conditional covers a
                    // dismissed sheet, which matches no case and does nothing.
                    switch (action?.Text)
                    {
                        case "Show Details":
                            await Navigation.PushAsync(new EmployeeDetails(item));
                            break;
                        case "Delete Employee":
                            {
                                if (await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", "Are you sure want delete this employee?", "Yes", "No"))
                                {
                                    // A delete is sent as an employee edit request with both
                                    // IsEdit and IsDelete set.
                                    AddOrEditEmployeeRequest req = new AddOrEditEmployeeRequest();
                                    req.EmployeeData = item;
                                    req.IsEdit = true;
                                    req.IsDelete = true;
                                    // The loader is cancelled before the result is checked, so it
                                    // closes on both success and failure.
                                    var activity = await Loader.Show("Loading...");
                                    var res = await App.RestBridge.AddOrEditEmployee(req);
                                    await activity.Cancel();
                                    if (res.Success)
                                    {
                                        await Toast.Show("Operation Succeed");
                                        await supplierEmployeesView.RefreshData();
                                        lstEmployees.ItemsSource = supplierEmployeesView.Items;
                                    }
                                    else
                                    {
                                        await Toast.Show("Internal Error #SD237");
                                    }
                                }

                            }
                            break;
                        case "Edit Employee":
                            await Navigation.PushAsync(new EmployeeEdit(item));
                            break;
                    }

                }

                // If clearing the selection raises SelectionChanged again, AddedItems is empty and
                // the Count check skips everything.
                lstEmployees.SelectedItems.Clear();
            }


        }

        /// <summary>
        /// Uses the same tap-then-clear pattern as the employee list, with one menu option. A
        /// dismissed sheet returns null and is skipped.
        /// </summary>
        private async void LstProducts_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var addedItems = e.AddedItems;
            if (addedItems.Count > 0)
            {
                int index = lstProducts.DataSource.Items.IndexOf(addedItems[0]);
                if (index >= 0)
                {
                    ProductModel prod = (ProductModel)lstProducts.DataSource.Items[index];

                    var action = await Action.Show(
                                new List<ActionItem>()
                                {
                                    new ActionItem(){ID=1,Text="Delete Product"}
                                });

                    if (action != null)
                    {

                        switch (action.Text)
                        {

                            case "Delete Product":
                                {
                                    if (await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", "Are you sure want delete this item?", "Yes", "No"))
                                    {
                                        // The product to delete is identified by the supplier's
                                        // SupplierID and the product's own ID.
                                        SupplierProductDeleteRequest supDet = new SupplierProductDeleteRequest();
                                        supDet.SupplierID = SupplierData.SupplierID;
                                        supDet.SupplierProductID = prod.ID;

                                        var activity = await Loader.Show("Loading...");
                                        var res = await App.RestBridge.DeleteProductOfSupplier(supDet);
                                        await activity.Cancel();
                                        if (res.Success)
                                        {
                                            await Toast.Show("Operation Succeed");
                                            await supplierProductsView.RefreshData();
                                            lstProducts.ItemsSource = supplierProductsView.Items;
                                            // After rebinding, RefreshView redraws the list with
                                            // the data source's current filter and sort
                                            // descriptors.
                                            lstProducts.RefreshView();
                                        }
                                        else
                                        {
                                            await Toast.Show("Internal Error #SD287");
                                        }

                                    }
                                }
                                break;
                        }
                    }
                }

                lstProducts.SelectedItems.Clear();
            }
        }



        /// <summary>
        /// Options menu dispatched by the chosen ID. Dismissing it gives null and does nothing.
        /// Option 3 leads to the same page as btnAddEmployeeClicked.
        /// </summary>
        public async void btnEditSupplierClicked(object sender, System.EventArgs e)
        {
            var result = await Action.Show(
                            new List<ActionItem>() {
                                new ActionItem(){ID=1,Text="Edit Details"},
                                new ActionItem(){ID=2,Text="Edit Groups"},
                                new ActionItem(){ID=3,Text="Add Employee"}
                }
                            );

            if (result != null)
            {
                switch (result.ID)
                {
                    case 1:
                        await Navigation.PushAsync(new SupplierEdit(SupplierData));
                        break;
                    case 2:
                        await Navigation.PushAsync(new AccountGroupSetPage(SupplierData));
                        break;
                    case 3:
                        await Navigation.PushAsync(new EmployeeNew(SupplierData));
                        break;
                }
            }


        }
        public async void btnAddEmployeeClicked(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new EmployeeNew(SupplierData));
        }
        /// <summary>
        /// Finds the employee whose ID equals the button's CommandParameter. int.Parse throws on a
        /// non-numeric parameter, First throws if no employee matches, and the cast requires
        /// ItemsSource to be an IList&lt;EmployeeModel&gt;.
        /// </summary>
        public async void btnEmployeeEditClick(object sender, System.EventArgs e)
        {
            var button = (Forms9Patch.Button)sender;
            var ii = int.Parse(button.CommandParameter.ToString());
            var item = ((IList<EmployeeModel>)lstEmployees.ItemsSource).Where(x => x.ID == ii).First();
            await Navigation.PushAsync(new EmployeeEdit(item));
        }

        public async void btnAddProductsClicked(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new SupplierProductAdd(SupplierData));
        }

        /// <summary>
        /// On success the invite flag is set locally and loadDetails runs again, so the panels
        /// switch to the invited layout without fetching the supplier again.
        /// </summary>
        public async void btnInviteToMM_Clicked(object sender, System.EventArgs e)
        {
            var activity = await Loader.Show("Loading...");
            var args = new SupplierIniviationRequestArgs()
            {
                SupplierAccountID = SupplierData.ID
            };
            var res = await App.RestBridge.SendLanneVanInvitation(args);
            await activity.Cancel();

            if (res.Success)
            {
                await Toast.Show("Invitation Sent Succesfully!");
                SupplierData.IsMMInvited = true;
                await loadDetails();
            }
            else
            {
                await Toast.Show("Internal Error #SD345");
            }
        }

        /// <summary>
        /// Sets the filter delegate on each text change and RefreshFilter applies it again. Nothing
        /// happens before the list has a DataSource.
        /// </summary>
        void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (lstProducts.DataSource != null)
            {
                lstProducts.DataSource.Filter = filterInName;
                lstProducts.DataSource.RefreshFilter();
            }

        }

        /// <summary>
        /// Case-insensitive substring match on Name or OrderName; for example, the search "tea"
        /// matches Name "Green Tea". Empty search text matches every item, because Contains("") is
        /// true. Any exception, such as a non-ProductModel item cast to null, returns false and
        /// hides that item.
        /// </summary>
        bool filterInName(object obj)
        {
            try
            {
                if (searchBar == null || searchBar.Text == null)
                {
                    return true;
                }

                var Product = obj as ProductModel;

                if (NullToString(Product.Name).ToLower().Contains(searchBar.Text.ToLower()) ||
                    NullToString(Product.OrderName).ToLower().Contains(searchBar.Text.ToLower()))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }



        /// <summary>
        /// Turns null or empty into "" so ToLower and Contains can be called on product fields that
        /// may be missing.
        /// </summary>
        private string NullToString(string Value)
        {
            if (string.IsNullOrEmpty(Value))
            {
                return "";
            }
            return Value;
        }

        /// <summary>
        /// A null result from the picker skips the upload.
        /// </summary>
        private async void btnPickFromGallery_Clicked(object sender, EventArgs e)
        {
            byte[] PhotoData = await GalleryPicker.Show();
            if (PhotoData != null)
            {
                await SaveImageToSupplier(PhotoData, true);
            }
        }

        /// <summary>
        /// Same flow as the gallery button, with the camera as the source.
        /// </summary>
        private async void btnCaptureFromCamera_Clicked(object sender, EventArgs e)
        {
            byte[] PhotoData = await CameraPicker.Show();
            if (PhotoData != null)
            {
                await SaveImageToSupplier(PhotoData, true);
            }
        }

        /// <summary>
        /// Uploads the bytes under SupplierData.ID. On success, the same bytes are shown at once
        /// without fetching them again, and the picker buttons are hidden.
        /// </summary>
        private async Task SaveImageToSupplier(byte[] ImageData, bool IsWeChat)
        {
            var activity = await Loader.Show("Loading...");
            AddPhotoToAccountRequestArgs req = new AddPhotoToAccountRequestArgs();
            req.AccountID = SupplierData.ID;
            req.ImageData = ImageData;
            req.IsWeChat = true;
            var res = await App.RestBridge.AddPhotoAccount(req);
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

        private void btnSort_Clicked(object sender, EventArgs e)
        {
            DoSort(new object(), new EventArgs());
        }

        /// <summary>
        /// On first use this builds four options, with Order Name ascending selected. Each time it
        /// opens, sortData is recomputed from the IsSelected flag and each icon is refreshed from
        /// its direction. After the sheet is awaited, all sort descriptors are replaced by one for
        /// the column in sortData.
        /// </summary>
        private async void DoSort(object sender, EventArgs e)
        {
            if (sortList.Count == 0)
            {
                sortList.Add(new SortItem { ID = 1, Name = "Order Name", ColumnName = "OrderName", OrderDirection = OrderDirection.Ascending, IsSelected = true });
                sortList.Add(new SortItem { ID = 2, Name = "Name", ColumnName = "Name", OrderDirection = OrderDirection.Ascending, IsSelected = false });
                sortList.Add(new SortItem { ID = 3, Name = "Category", ColumnName = "Category", OrderDirection = OrderDirection.Ascending, IsSelected = false });
                sortList.Add(new SortItem { ID = 4, Name = "Price", ColumnName = "BasePrice", OrderDirection = OrderDirection.Ascending, IsSelected = false });
            }

            foreach (var item in sortList)
            {
                if (item.IsSelected)
                    sortData = item;

                item.IconSource = GetIconSource(item.OrderDirection);
            }


            // The callback replaces sortData with the chosen item. If it is never called, the
            // selection from before the sheet opened is applied again.
            await this.Navigation.PushBottomSheet<SortBottomSheet>(sortList, (result) => this.sortData = result);

            lstProducts.DataSource.SortDescriptors.Clear();
            SortDescriptor sortDescriptor = new SortDescriptor();
            sortDescriptor.PropertyName = sortData.ColumnName;
            // This cast keeps the numeric value, so each OrderDirection member maps to the
            // ListSortDirection member with the same number.
            sortDescriptor.Direction = (ListSortDirection)sortData.OrderDirection;
            lstProducts.DataSource.SortDescriptors.Add(sortDescriptor);
            lstProducts.RefreshView();
        }

        /// <summary>
        /// Any direction other than the two handled falls back to the ascending icon.
        /// </summary>
        private ImageSource GetIconSource(OrderDirection direction)
        {
            switch (direction)
            {
                case OrderDirection.Ascending:
                    return ImageSource.FromFile("ic_sortforward.png");
                case OrderDirection.Descending:
                    return ImageSource.FromFile("ic_sortback.png");
                default:
                    return ImageSource.FromFile("ic_sortforward.png");
            }
        }
    }
}
