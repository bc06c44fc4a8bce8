/*
 * Edits one stock item. The constructor copies the given item into a private model that is bound
 * to the page. Each time the page appears, four lookup lists are loaded into dropdowns, and the
 * item's stored IDs choose the initial selections. A QR code that is typed or scanned is checked
 * against the server, and the result sets the shared IsContinue flag. Saving checks the code
 * again, builds a new StockModel from the controls, sends it, and on success broadcasts it and
 * closes the page.
 */
using System;
using Tellenex.Xam.Dialogs;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Controls;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Views;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace LanneVan.Pages.Management.Stock
{
    /// <summary>
    ///     This is the Edit Page for Stock Items
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditStockDetails : ContentPage
    {
        /// <summary>
        /// Filled from the constructor argument and used as the binding context. LoadData reads its
        /// IDs to preselect the dropdowns, and CheckQrCode and SaveQrCode read its ID.
        /// </summary>
        private StockModel ItemData { get; set; }

        /// <summary>
        /// Each lookup source is refreshed in LoadData, and its Items list becomes the DataSource
        /// of one dropdown.
        /// </summary>
        private AdminStockTypesModelView typesView = new AdminStockTypesModelView();
        private AdminSupplierListModelView supplierView = new AdminSupplierListModelView(true);
        private AdminStockItemStatusesModelView itemStatusView = new AdminStockItemStatusesModelView();
        private AdminStockPackingstatuses packingStatusView = new AdminStockPackingstatuses();

        /// <summary>
        /// CheckQrCode sets this to false when another item owns the code and to true when the code
        /// is free or is this item's own. A failed search request leaves it unchanged.
        /// </summary>
        private bool IsContinue = true;

        public EditStockDetails(StockModel ItemData)
        {
            InitializeComponent();
            this.ItemData = new StockModel();
            Statics.CopyProperties(ItemData, this.ItemData);
            this.BindingContext = this.ItemData;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs on every appearance of the page, so the lists reload and the
            // selections go back to ItemData's stored values.
            await LoadData();
        }

        private async Task LoadData()
        {
            await Loader.Show("İşleniyor...");
            await typesView.RefreshData();
            cmbType.DisplayMemberPath = "Name";
            cmbType.DataSource = typesView.Items;
            // Single throws unless exactly one type matches. The type list has no "None" entry, so
            // the item must carry an existing type ID.
            var selectedItem = typesView.Items.Single(x => x.ID == ItemData.StockTypeID);
            cmbType.SelectedItem = selectedItem;

            await supplierView.RefreshData();
            // A placeholder with ID -1 is placed at index 0. Any SupplierID of 0 or below selects
            // it, so an item with SupplierID 0 shows "None" and saving it sends -1.
            var noName = new AccountModel() { ID = -1, Name = MultiLanguage.Translate("None") };
            supplierView.Items.Insert(0, noName);
            cmbSupplier.DisplayMemberPath = "Name";
            cmbSupplier.DataSource = supplierView.Items;
            if(ItemData.SupplierID > 0)
            {
                var selectItem = supplierView.Items.Single(x => x.ID == ItemData.SupplierID);
                cmbSupplier.SelectedItem = selectItem;
            }
            else
            {
                cmbSupplier.SelectedItem = noName;
            }
            await itemStatusView.RefreshData();
            var noneStatus = new StockItemStatusModel() { ID = -1, Name = MultiLanguage.Translate("None") };
            itemStatusView.Items.Insert(0, noneStatus);
            cmbItemStatus.DisplayMemberPath = "Name";
            cmbItemStatus.DataSource = itemStatusView.Items;
            if (ItemData.ItemStatusID > 0)
            {
                var selectItem = itemStatusView.Items.Single(x => x.ID == ItemData.ItemStatusID);
                cmbItemStatus.SelectedItem = selectItem;
            }
            else
            {
                cmbItemStatus.SelectedItem = noneStatus;
            }

            await packingStatusView.RefreshData();
            var nonePackingStatus = new StockPackingStatusModel() { ID = -1, Name = MultiLanguage.Translate("None") };
            packingStatusView.Items.Insert(0, nonePackingStatus);
            cmbPackingStatus.DisplayMemberPath = "Name";
            cmbPackingStatus.DataSource = packingStatusView.Items;
            if (ItemData.PackingStatusID > 0)
            {
                var selectItem = packingStatusView.Items.Single(x => x.ID == ItemData.PackingStatusID);
                cmbPackingStatus.SelectedItem = selectItem;
            }
            else
            {
                cmbPackingStatus.SelectedItem = nonePackingStatus;
            }

            // The loader is only cancelled if none of the lookups or Single calls above threw.
            await Loader.Cancel();
        }


        private async void TxtQrCode_Completed(object sender, EventArgs e)
        {
            var QRCode = "";
            // An empty field skips the server check entirely.
            if (!string.IsNullOrEmpty(txtQrCode.Text))
            {
                QRCode = txtQrCode.Text;
                await CheckQrCode(QRCode);
            }
        }

        /// <summary>
        /// Searches for the code on the server. If the code belongs to a different item ID, the
        /// code is taken. For example, when editing item 12, a match on item 12 or no match at all
        /// allows the code, but a match on item 15 blocks it.
        /// </summary>
        private async Task CheckQrCode(string QRCode)
        {
			await Loader.Show("İşleniyor...");
            var args = new SearchItemsRequestArgs
            {
                QRCode = QRCode
            };
            var res = await App.RestBridge.SearchQRCode(args);
            await Loader.Cancel();
            if (res.Success)
            {
                var resUser = ((JToken)res.ExpectedObject)?.ToObject<SearchQRCodeModel>();
                if (resUser != null && resUser.ID != ItemData.ID)
                {                  
                     await Toast.Show("A product with this QR code has already been added to stock!", true);
                    IsContinue = false;
                }
                else
                {
                    // Writes the checked code into the field, which is how a scanned code reaches
                    // txtQrCode.
                    txtQrCode.Text = QRCode;
                    IsContinue = true;
				}
            }
			else
			{
				await Toast.Show("Internal Error #ESD176", false);
			}
        }

        private async void btnQRCode_Clicked(object sender, EventArgs e)
        {
            // Scan returns null when no code is read, and then nothing is checked.
            var QRCode = await Tellenex.Xam.Dialogs.QRScanner.Scan(this.Navigation, "Qr Scan");
            if (QRCode != null)
            {
                await CheckQrCode(QRCode);
            }
        }

        private async Task SaveQrCode()
        {
            // Resets the flag first, so a false left by an earlier check does not block a save
            // after the field has been cleared.
            IsContinue = true;
            if (!string.IsNullOrEmpty(txtQrCode.Text))
                await CheckQrCode(txtQrCode.Text);
            if (IsContinue)
            {
                await Loader.Show(MultiLanguage.Translate("Loading"));
                // Built fresh from the controls, so only these fields are sent. The casts assume
                // each dropdown holds a selection of its own list's type.
                var model = new StockModel
                {
                    ID = ItemData.ID,
                    QRCode = txtQrCode.Text,
                    StockTypeID = ((StockTypesModel)cmbType.SelectedItem).ID,
                    StockType = ((StockTypesModel)cmbType.SelectedItem).Name,
                    SupplierID = ((AccountModel)cmbSupplier.SelectedItem).ID,
                    ItemStatusID = ((StockItemStatusModel)cmbItemStatus.SelectedItem).ID,
                    PackingStatusID = ((StockPackingStatusModel)cmbPackingStatus.SelectedItem).ID,
                };
                var args = new EditStockItemRequestArgs
                {
                    StockItem = model,
                    CreatedBy = App.LoggedUser.AccountID
                };

                var res = await App.RestBridge.EditStockItem(args);
                await Loader.Cancel();
                if (res.Success)
                {
                    // Sent with App.Main as the sender and typed as Page, so receivers must
                    // subscribe with the same types and the "update_stock" message name.
                    MessagingCenter.Send<Page, StockModel>(App.Main, "update_stock", model);
                    await Toast.Show(MultiLanguage.Translate("Dialog.UpdateSuccess"), false);
                    await Navigation.PopAsync();
                }
                else
                {
                    await Toast.Show("Internal Error #ESD227", false);
                }
            }
            else
            {
                await Toast.Show("A product with this QR code has already been added to stock!", true);
            }

        }

        /// <summary>
        /// The Save button's only action is the check-then-save sequence in SaveQrCode.
        /// </summary>
        private async void btnSave_Clicked(object sender, EventArgs e)
        {
            await SaveQrCode();
        }
    }
}
