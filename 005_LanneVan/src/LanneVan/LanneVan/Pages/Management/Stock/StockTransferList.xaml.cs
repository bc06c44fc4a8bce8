/*
 * Shows the stock transfer packs for one warehouse selection and lets the user move each pack
 * through its statuses. On first appearance the page picks a sort, loads packs through the model
 * view and binds itself to that model view. Tapping a pack offers only the actions its current
 * status allows. A successful server update broadcasts an update message and patches that row in
 * place. Search text filters the loaded rows on the device, while the filter and sort buttons
 * store their choices in fields and reload through ApplyFilters, which sends both the current sort
 * and the current filter each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Interfaces;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Models.Response;
using LanneVan.Pages.Management;
using LanneVan.Pages.Management.ContentViews;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Views;
using LanneVan.Views.Admin;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Syncfusion.ListView.XForms;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockTransferList : ContentPage
    {
        #region "Private Variables"

        /// <summary>
        /// Search bar that last raised TextChanged; FilterContacts reads its text and treats null
        /// as "show everything".
        /// </summary>
        private SearchBar searchBar;
        /// <summary>
        /// Single model view for the page's lifetime; it becomes the BindingContext, so the list's
        /// ItemsMore, IsRefreshing and LoadMoreItemsCommand bindings resolve against it.
        /// </summary>
        private AdminStockTransferListModelView modelView = new AdminStockTransferListModelView();
        /// <summary>
        /// Selection passed to the second constructor; its WarehouseID drives both the data load
        /// and which filter options are offered.
        /// </summary>
        private StockTransferWarehouseFilterModel ItemData { get; set; }
        /// <summary>
        /// Sort field currently chosen, either restored, taken from the default field on first
        /// load, or picked in the sort dialog; it is passed back to the dialog as the preselected
        /// entry.
        /// </summary>
        private SortItem sortData { get; set; }
        private List<SortItem> sortList = new List<SortItem>();
        /// <summary>
        /// Request form of sortData that is actually handed to the model view on every reload.
        /// </summary>
        private SortRequest sortModel = new SortRequest();
        /// <summary>
        /// Status filter sent to the model view; null means no filter.
        /// </summary>
        private StockTransportPackFilterModel Filter { get; set; }
        /// <summary>
        /// Option last returned by the filter dialog, reused to preselect that option when the
        /// dialog opens again.
        /// </summary>
        private FilterItem resFilter { get; set; }
        /// <summary>
        /// Set after the first successful load so later OnAppearing calls, such as returning from
        /// the details page, do not reload or reset the list.
        /// </summary>
        private bool ItemsLoaded { get; set; }

        #endregion

        #region "Constructors"

        public StockTransferList()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// ItemData must be non-null here, since its Name becomes the page title and LoadData reads
        /// its WarehouseID.
        /// </summary>
        public StockTransferList(StockTransferWarehouseFilterModel ItemData)
        {
            this.InitializeComponent();
            this.ItemData = ItemData;
            this.Title = ItemData.Name;
        }

        #endregion

        #region "Events"

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadData();
        }

        /// <summary>
        /// Runs its body only once per page instance, guarded by ItemsLoaded; the loader is shown
        /// for the whole load and cancelled before the flag is set.
        /// </summary>
        private async Task LoadData()
        {
            if (!ItemsLoaded)
            {
                await Loader.Show(MultiLanguage.Translate("Loading"));
                // Sortable fields come from the pack detail model type, so sortList always matches
                // the rows shown in the list.
                sortList = Utils.GetSortableFields(typeof(StockTransportPackDetailModel));
                // A sort already held in sortData wins over the default; otherwise the first field
                // flagged IsDefault is used. If no field is flagged, sortModel stays an empty
                // request and the model view's SortData is left unset.
                if (sortData != null)
                {
                    sortModel = new SortRequest()
                    {
                        ID = sortData.ID,
                        FieldName = sortData.FieldName,
                        IsDescending = sortData.IsDescending
                    };
                    modelView.SortData = sortModel;
                }
                else
                {
                    foreach (var sortItem in sortList)
                    {
                        if (sortItem.IsDefault)
                        {
                            sortModel = new SortRequest()
                            {
                                ID = sortItem.ID,
                                FieldName = sortItem.FieldName,
                                IsDescending = sortItem.IsDescending
                            };
                            modelView.SortData = sortModel;
                            // Remembering the default here makes the sort dialog open with it
                            // preselected.
                            this.sortData = sortItem;
                            break;
                        }
                    }
                }
                modelView.WarehouseID = ItemData.WarehouseID;
                // Items are loaded before BindingContext is assigned, so the list binds to a
                // collection that is already filled.
                await modelView.RefreshData(false);
                this.BindingContext = modelView;
                // With no items, the unfiltered empty label replaces the list; lblEmptyFilter is
                // only used after a status filter is applied.
                if (modelView.ItemsMore.Count > 0)
                {
                    lblEmpty.IsVisible = false;
                    lstItems.IsVisible = true;
                }
                else
                {
                    lblEmpty.IsVisible = true;
                    lstItems.IsVisible = false;
                }
                await Loader.Cancel();
                this.ItemsLoaded = true;
            }
        }

        /// <summary>
        /// Builds the action menu from the tapped pack's StatusID: 6 adds On Transport and Cancel,
        /// 3 or 7 adds Package Delivered, 5 adds Accept and Reject, 1 adds Start Retransfer, and
        /// Details is always first. For example, a pack with StatusID 5 offers Details, Accept
        /// Package and Reject Package.
        /// </summary>
        private async void lstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var itemData = (StockTransportPackDetailModel)lstItems.SelectedItem;
            var action = new List<ActionItem>();
            action.Add(new ActionItem { ID = 9, Text = MultiLanguage.Translate("Details") });
            if (itemData.StatusID == 6)
            {
                action.Add(new ActionItem { ID = 3, Text = MultiLanguage.Translate("On Transport") });
                action.Add(new ActionItem { ID = 4, Text = MultiLanguage.Translate("Cancel Package") });
            }
            if (itemData.StatusID == 3 || itemData.StatusID == 7)
            {
                action.Add(new ActionItem { ID = 5, Text = MultiLanguage.Translate("Package Delivered") });
            }
            if (itemData.StatusID == 5)
            {
                action.Add(new ActionItem { ID = 2, Text = MultiLanguage.Translate("Accept Package") });
                action.Add(new ActionItem { ID = 1, Text = MultiLanguage.Translate("Reject Package") });
            }
            if (itemData.StatusID == 1)
            {
                action.Add(new ActionItem { ID = 7, Text = MultiLanguage.Translate("Start Retransfer") });
            }
            // A null result means the menu was dismissed and no branch runs. At most one branch
            // matches, because each compares the single chosen ID.
            var resActions = await Tellenex.Xam.Dialogs.Action.Show(action, 0, MultiLanguage.Translate("Button.Options"), MultiLanguage.Translate("Button.Cancel"), false);
            if (resActions != null)
            {
                if (resActions.ID == 9)
                {
                    await Navigation.PushAsync(new StockTransferPackDetails(itemData.PackID));
                }
                // Reject first asks for a note. It continues only when the dialog succeeds and
                // returns a note object, which is then sent as the rejection note with StatusID 1.
                if (resActions.ID == 1)
                {
                    var result = await ContentViewDialog.ShowRetain(new AdminView_StockTransportPackNote(MultiLanguage.Translate("Dialog.RejectPackage")), MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Yes"));
                    if (result.Success && result.ExpectedObject != null)
                    {
                        var initRequest = new EditStockTransferPackStatusRequestArgs
                        {
                            PackID = itemData.PackID,
                            StatusID = 1,
                            CreatorID = App.LoggedUser.AccountID,
                            Note = (string)result.ExpectedObject
                        };
                        var resp = await App.RestBridge.EditStockTransferPackStatus(initRequest);
                        if (resp.Success)
                        {
                            // Every successful status change sends the same
                            // update_StockTransferPack message from App.Main, so any subscriber
                            // can refresh its own view of the packs.
                            MessagingCenter.Send<Page>(App.Main, "update_StockTransferPack");
                            // Single requires exactly one row with this PackID in ItemsMore and
                            // throws on zero or several matches. The updated item is then written
                            // back at its own index after its fields change.
                            var itemToEdit = modelView.ItemsMore.Single(x => x.PackID == itemData.PackID);
                            var indexItem = modelView.ItemsMore.IndexOf(itemToEdit);
                            itemToEdit.StatusID = 1;
                            itemToEdit.Status = "Reject";
                            modelView.ItemsMore[indexItem] = itemToEdit;
                        }
                        else
                            await Toast.Show("Internal Error #STL168");
                    }
                }
                // Accept sends approval flags and the current account as approver instead of a
                // StatusID; the local row is then shown with StatusID 2.
                if (resActions.ID == 2)
                {
                    var initRequest = new EditStockTransferPackStatusRequestArgs
                    {
                        PackID = itemData.PackID,
                        IsApproved = true,
                        ApproverID = App.LoggedUser.AccountID,
                        CreatorID = App.LoggedUser.AccountID
                    };
                    var resp = await App.RestBridge.EditStockTransferPackStatus(initRequest);
                    if (resp.Success)
                    {
                        MessagingCenter.Send<Page>(App.Main, "update_StockTransferPack");
                        var itemToEdit = modelView.ItemsMore.Single(x => x.PackID == itemData.PackID);
                        var indexItem = modelView.ItemsMore.IndexOf(itemToEdit);
                        itemToEdit.StatusID = 2;
                        itemToEdit.Status = "Accept";
                        modelView.ItemsMore[indexItem] = itemToEdit;
                    }
                    else
                        await Toast.Show("Internal Error #STL193");
                }
                if (resActions.ID == 3)
                {
                    var initRequest = new EditStockTransferPackStatusRequestArgs
                    {
                        PackID = itemData.PackID,
                        StatusID = 3,
                        CreatorID = App.LoggedUser.AccountID,
                    };
                    var resp = await App.RestBridge.EditStockTransferPackStatus(initRequest);
                    if (resp.Success)
                    {
                        MessagingCenter.Send<Page>(App.Main, "update_StockTransferPack");
                        var itemToEdit = modelView.ItemsMore.Single(x => x.PackID == itemData.PackID);
                        var indexItem = modelView.ItemsMore.IndexOf(itemToEdit);
                        itemToEdit.StatusID = 3;
                        itemToEdit.Status = "On Transport";
                        modelView.ItemsMore[indexItem] = itemToEdit;
                    }
                    else
                        await Toast.Show("Internal Error #STL218");
                }
                // Cancel sends IsCancelled plus the entered note rather than a StatusID, and
                // locally marks the row with StatusID 4 "Cancelled".
                if (resActions.ID == 4)
                {
                    var result = await ContentViewDialog.ShowRetain(new AdminView_StockTransportPackNote(MultiLanguage.Translate("Dialog.CancelPackage")), MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Yes"));
                    if (result.Success && result.ExpectedObject != null)
                    {
                        var initRequest = new EditStockTransferPackStatusRequestArgs
                        {
                            PackID = itemData.PackID,
                            IsCancelled = true,
                            CreatorID = App.LoggedUser.AccountID,
                            Note = (string)result.ExpectedObject
                        };
                        var resp = await App.RestBridge.EditStockTransferPackStatus(initRequest);
                        if (resp.Success)
                        {
                            MessagingCenter.Send<Page>(App.Main, "update_StockTransferPack");
                            var itemToEdit = modelView.ItemsMore.Single(x => x.PackID == itemData.PackID);
                            var indexItem = modelView.ItemsMore.IndexOf(itemToEdit);
                            itemToEdit.StatusID = 4;
                            itemToEdit.Status = "Cancelled";
                            modelView.ItemsMore[indexItem] = itemToEdit;
                        }
                        else
                            await Toast.Show("Internal Error #STL246");
                    }
                }
                // Package Delivered requests StatusID 5, which puts the pack into the state where
                // the Accept and Reject actions appear.
                if (resActions.ID == 5)
                {
                    var initRequest = new EditStockTransferPackStatusRequestArgs
                    {
                        PackID = itemData.PackID,
                        StatusID = 5,
                        CreatorID = App.LoggedUser.AccountID,
                    };
                    var resp = await App.RestBridge.EditStockTransferPackStatus(initRequest);
                    if (resp.Success)
                    {
                        MessagingCenter.Send<Page>(App.Main, "update_StockTransferPack");
                        var itemToEdit = modelView.ItemsMore.Single(x => x.PackID == itemData.PackID);
                        var indexItem = modelView.ItemsMore.IndexOf(itemToEdit);
                        itemToEdit.StatusID = 5;
                        itemToEdit.Status = "Confirmation Waiting";
                        modelView.ItemsMore[indexItem] = itemToEdit;
                    }
                    else
                        await Toast.Show("Internal Error #STL271");
                }
                // Retransfer sends only the IsRetransfer flag; the row is given StatusID 7, which
                // afterwards offers Package Delivered again.
                if (resActions.ID == 7)
                {
                    var initRequest = new EditStockTransferPackStatusRequestArgs
                    {
                        PackID = itemData.PackID,
                        IsRetransfer = true,
                        CreatorID = App.LoggedUser.AccountID,
                    };
                    var resp = await App.RestBridge.EditStockTransferPackStatus(initRequest);
                    if (resp.Success)
                    {
                        MessagingCenter.Send<Page>(App.Main, "update_StockTransferPack");
                        var itemToEdit = modelView.ItemsMore.Single(x => x.PackID == itemData.PackID);
                        var indexItem = modelView.ItemsMore.IndexOf(itemToEdit);
                        itemData.StatusID = 7;
                        itemData.Status = "Retransfer";
                        modelView.ItemsMore[indexItem] = itemToEdit;
                    }
                    else
                        await Toast.Show("Internal Error #STL309");
                }
            }
            // Runs after every outcome, including a dismissed menu or a failed request, so the
            // selection is reset before the handler returns.
            lstItems.SelectedItem = -1;
        }

        /// <summary>
        /// Reassigns the filter predicate and refreshes it on every keystroke. Before the list has
        /// a DataSource, typing has no effect.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            searchBar = sender as SearchBar;
            if (lstItems.DataSource != null)
            {
                lstItems.DataSource.Filter = FilterContacts;
                lstItems.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// Case-insensitive substring match on Status, FromAccount and ToAccount, then on QRCode
        /// when it is non-empty. For example, typing "trans" keeps a row whose Status is "On
        /// Transport", and an empty search text keeps every row because every string contains "".
        /// </summary>
        bool FilterContacts(object obj)
        {
            if (searchBar == null || searchBar.Text == null)
                return true;
            var item = obj as StockTransportPackDetailModel;
            if (item.Status.ToLower().Contains(searchBar.Text.ToLower()) ||
               item.FromAccount.ToLower().Contains(searchBar.Text.ToLower()) ||
               item.ToAccount.ToLower().Contains(searchBar.Text.ToLower()))
            {
                return true;
            }
            if (!String.IsNullOrEmpty(item.QRCode))
            {
                if (item.QRCode.ToLower().Contains(searchBar.Text.ToLower()))
                    return true;
                return false;
            }
            return false;
        }

        /// <summary>
        /// The warehouse selection decides the options: -1 offers five statuses, -2 offers only
        /// Approved and Rejection, -3 offers Sent and Incoming plus two statuses, and -4 offers
        /// only Sent and Incoming. Any other WarehouseID gives an empty list.
        /// </summary>
        private async void btnFilter_Clicked(object sender, EventArgs e)
        {
            var filterList = new List<FilterItem>();
            if (ItemData.WarehouseID == -1)
            {
                filterList.Add(new FilterItem { ID = 2, Text = MultiLanguage.Translate("Approved") });
                filterList.Add(new FilterItem { ID = 1, Text = MultiLanguage.Translate("Rejection") });
                filterList.Add(new FilterItem { ID = 5, Text = MultiLanguage.Translate("Confirmation Waiting") });
                filterList.Add(new FilterItem { ID = 6, Text = MultiLanguage.Translate("Getting Ready") });
                filterList.Add(new FilterItem { ID = 3, Text = MultiLanguage.Translate("On Transport") });
            }
            else if (ItemData.WarehouseID == -2)
            {
                filterList.Add(new FilterItem { ID = 2, Text = MultiLanguage.Translate("Approved") });
                filterList.Add(new FilterItem { ID = 1, Text = MultiLanguage.Translate("Rejection") });
            }
            else if (ItemData.WarehouseID == -3)
            {
                filterList.Add(new FilterItem { ID = -1, Text = MultiLanguage.Translate("Sent Transfers") });
                filterList.Add(new FilterItem { ID = -2, Text = MultiLanguage.Translate("Incoming Transfers") });
                filterList.Add(new FilterItem { ID = 6, Text = MultiLanguage.Translate("Getting Ready") });
                filterList.Add(new FilterItem { ID = 3, Text = MultiLanguage.Translate("On Transport") });
            }
            else if (ItemData.WarehouseID == -4)
            {
                filterList.Add(new FilterItem { ID = -1, Text = MultiLanguage.Translate("Sent Transfers") });
                filterList.Add(new FilterItem { ID = -2, Text = MultiLanguage.Translate("Incoming Transfers") });
            }
            // Preselects the previous choice; otherwise 0 is passed, the same ID the code later
            // treats as the None option.
            if (resFilter != null)
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(filterList, resFilter.ID, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));
            else
                resFilter = await Tellenex.Xam.Dialogs.Filter.Show(filterList, 0, MultiLanguage.Translate("Filter"), true, MultiLanguage.Translate("None"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"));
            // A cancelled dialog returns null, which also clears resFilter, so nothing reloads and
            // the next opening starts with no preselected option.
            if (resFilter != null)
            {
                this.Filter = new StockTransportPackFilterModel();
                // A non-zero ID, including the negative Sent and Incoming IDs, is sent as
                // StatusID. ID 0 clears the filter entirely.
                if (resFilter.ID != 0)
                {
                    this.Filter.StatusID = resFilter.ID;
                    await ApplyFilters();
                    // An empty result under a filter shows lblEmptyFilter instead of lblEmpty, so
                    // the user can tell "nothing matches" apart from "nothing exists".
                    if (modelView.ItemsMore.Count == 0)
                    {
                        lblEmpty.IsVisible = false;
                        lblEmptyFilter.IsVisible = true;
                        lstItems.IsVisible = false;
                    }
                    else
                    {
                        lblEmpty.IsVisible = false;
                        lblEmptyFilter.IsVisible = false;
                        lstItems.IsVisible = true;
                    }
                }
                else
                {
                    this.Filter = null;
                    await ApplyFilters();
                    if (modelView.ItemsMore.Count == 0)
                    {
                        lblEmptyFilter.IsVisible = false;
                        lblEmpty.IsVisible = true;
                        lstItems.IsVisible = false;
                    }
                    else
                    {
                        lblEmptyFilter.IsVisible = false;
                        lblEmpty.IsVisible = false;
                        lstItems.IsVisible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the filter and sort paths. It always pushes both the current sortModel and the
        /// current Filter, so changing one keeps the other in effect.
        /// </summary>
        private async Task ApplyFilters()
        {
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            modelView.SortData = sortModel;
            modelView.Filter = this.Filter;
            await modelView.RefreshData(false);
            await activity.Cancel();
        }

        /// <summary>
        /// Forwards to DoSort with placeholder arguments, since DoSort does not read them.
        /// </summary>
        private void btnSort_Clicked(object sender, EventArgs e)
        {
            DoSort(new object(), new EventArgs());
        }

        private async void DoSort(object sender, EventArgs e)
        {
            // A null result means the sort dialog was cancelled, and sortData, sortModel and the
            // list stay unchanged.
            var resPopUpEdit = await Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));
            if (resPopUpEdit != null)
            {
                await Loader.Show("İşleniyor...");
                sortData = resPopUpEdit;
                sortModel = new SortRequest()
                {
                    ID = sortData.ID,
                    FieldName = sortData.FieldName,
                    IsDescending = sortData.IsDescending
                };
                await ApplyFilters();
                // The button icon follows the chosen field's display text: Status gets A-Z arrows,
                // Stock Count and Sample Count get numeric arrows, and any other field gets
                // ArrowUpDown. For example, Stock Count descending gives ArrowDown91.
                if (sortData.Text == "Status" && !sortData.IsDescending)
                {
                    btnSort.Icon = ToolIcon.ArrowUpAtoZ;
                }
                else if (sortData.Text == "Status" && sortData.IsDescending)
                {
                    btnSort.Icon = ToolIcon.ArrowDownAtoZ;
                }
                else if ((sortData.Text == "Stock Count" || sortData.Text == "Sample Count") && !sortData.IsDescending)
                {
                    btnSort.Icon = ToolIcon.ArrowUp19;
                }
                else if ((sortData.Text == "Stock Count" || sortData.Text == "Sample Count") && sortData.IsDescending)
                {
                    btnSort.Icon = ToolIcon.ArrowDown91;
                }
                else
                {
                    btnSort.Icon = ToolIcon.ArrowUpDown;
                }
                await Loader.Cancel();
            }
        }
        #endregion
    }
}
