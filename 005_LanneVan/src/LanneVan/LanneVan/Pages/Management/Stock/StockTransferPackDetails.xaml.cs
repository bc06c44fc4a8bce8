/*
 * Shows one stock transfer pack: its details, its product list and its history, with search,
 * sorting and status changes on the product list. The first OnAppearing calls LoadData, which
 * picks a sort, fetches the products and the history through their model views, then fetches the
 * pack details into ItemData and the page binding. The options menu offers status changes based on
 * ItemData.StatusID, sends the chosen one to the server, broadcasts "update_StockTransferPack" and
 * updates ItemData in place. Sorting goes through DoSort and ApplyFilters, which reuse modelView
 * with a new SortRequest.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Management.ContentViews;
using Newtonsoft.Json.Linq;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Action = Tellenex.Xam.Dialogs.Action;

namespace LanneVan.Pages.Management.Stock {
    public partial class StockTransferPackDetails : ContentPage {
        /// <summary>
        /// Model view behind the product list; PackID and SortData must be set before each
        /// RefreshData call.
        /// </summary>
        private AdminTransferPackProductFilterModelView modelView = new AdminTransferPackProductFilterModelView();
        /// <summary>
        /// Model view behind the history list, filtered by PackID only.
        /// </summary>
        private AdminTransferPackHistoryModelView historyView = new AdminTransferPackHistoryModelView();

        /// <summary>
        /// Pack details from the server; it stays null if that request fails, and
        /// btnOptions_Clicked then offers no options.
        /// </summary>
        private StockTransportPackModel ItemData { get; set; }
        /// <summary>
        /// Makes LoadData run once per page instance, so returning from a pushed page does not
        /// fetch everything again.
        /// </summary>
        private bool ItemsLoaded { get; set; }
        private int PackageID { get; set; }
        /// <summary>
        /// The sort the user last applied; Sort.ShowRetain receives it so the dialog opens on the
        /// current choice.
        /// </summary>
        private SortItem sortData { get; set; }
        private List<SortItem> sortList = new List<SortItem>();
        private SortRequest sortModel = new SortRequest();

        public StockTransferPackDetails(int PackageID) {
            InitializeComponent();
            this.PackageID = PackageID;
        }

        protected override async void OnAppearing() {
            base.OnAppearing();

            await LoadData();
        }

        /// <summary>
        /// Runs the three requests one after another under a single loader, which is cancelled only
        /// after the last one returns.
        /// </summary>
        private async Task LoadData() {
            if (!ItemsLoaded) {
                // The OrderProductCount field is dropped from the choices; the loop removes only
                // the first match and breaks at once, so the index shift from RemoveAt never
                // matters.
                sortList = Utils.GetSortableFields(typeof(StockManagementProductDetailModel));

                for (int i = 0; i < sortList.Count; i++) {
                    if (sortList[i].FieldName == "OrderProductCount") {
                        sortList.RemoveAt(i);
                        break;
                    }
                }

                // A sort already chosen is kept. Otherwise the first field marked IsDefault is
                // used; if none is marked, sortModel stays an empty SortRequest and
                // modelView.SortData is left unchanged.
                if (sortData != null) {
                    sortModel = new SortRequest() {
                        ID = sortData.ID,
                        FieldName = sortData.FieldName,
                        IsDescending = sortData.IsDescending
                    };
                    modelView.SortData = sortModel;
                }
                else {
                    foreach (SortItem item in sortList) {
                        if (item.IsDefault) {
                            sortModel = new SortRequest() {
                                ID = item.ID,
                                FieldName = item.FieldName,
                                IsDescending = item.IsDescending
                            };
                            modelView.SortData = sortModel;
                            sortData = item;
                            break;
                        }
                    }
                }


                await Loader.Show(MultiLanguage.Translate("Loading"));

                modelView.PackID = PackageID;
                await modelView.RefreshData(false);
                // The list is bound only after the refresh, so it first appears already filled.
                lstStockItems.BindingContext = modelView;

                // Either the empty label or the list is visible, never both. For example, zero
                // products shows lblStockEmpty and hides lstStockItems.
                if (modelView.Items.Count > 0) {
                    lblStockEmpty.IsVisible = false;
                    lstStockItems.IsVisible = true;
                }
                else {
                    lblStockEmpty.IsVisible = true;
                    lstStockItems.IsVisible = false;
                }

                historyView.PackID = PackageID;
                await historyView.RefreshData(false);
                lstItems.BindingContext = historyView;

                if (historyView.Items.Count > 0) {
                    lblEmpty.IsVisible = false;
                    lstItems.IsVisible = true;
                }
                else {
                    lblEmpty.IsVisible = true;
                    lstItems.IsVisible = false;
                }


                GetStockTransportPackRequestArgs filterModel = new GetStockTransportPackRequestArgs {
                    PackageID = PackageID,
                };

                // Details come back as a JToken in ExpectedObject and are converted to
                // StockTransportPackModel below.
                RestResponseModel response = await App.RestBridge.GetStockTransferPackDetails(filterModel);

                await Loader.Cancel();

                if (response.Success && response.ExpectedObject != null) {
                    ItemData = ((JToken)response.ExpectedObject).ToObject<StockTransportPackModel>();
                    // The page-level binding drives the pack fields; the two lists keep the
                    // binding contexts set above.
                    BindingContext = ItemData;
                }
                else {
                    await Toast.Show("Internal Error #STD56", false);
                }

                // Set even when the details request fails, so a later appearance does not try
                // again.
                ItemsLoaded = true;
            }
        }

        /// <summary>
        /// The sending search bar is stored for FilterContacts. The predicate is reassigned on each
        /// change and RefreshFilter reruns it over every item.
        /// </summary>
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e) {
            SearchBar = sender as SearchBar;


            if (lstStockItems.DataSource != null) {
                lstStockItems.DataSource.Filter = new Predicate<object>(FilterContacts);
                lstStockItems.DataSource.RefreshFilter();
            }
        }

        /// <summary>
        /// With no text every item passes. Otherwise an item passes if the text occurs in its stock
        /// count, or in its lowercased name, article code or OEM code. For example, "12" matches a
        /// stock count of 120, and "ab" matches an article code "AB-7". An empty string passes all
        /// items, since Contains("") is true.
        /// </summary>
        private bool FilterContacts(object obj) {
            if (SearchBar == null || SearchBar.Text == null) {
                return true;
            }
            else {
                StockManagementProductDetailModel item = obj as StockManagementProductDetailModel;
                // Only the name and codes are lowercased before comparing; the search text is
                // lowercased too, so case matters nowhere.
                if (item.StockCount.ToString().Contains(SearchBar.Text.ToLower()) || item.Product.Name.ToLower().Contains(SearchBar.Text.ToLower()) || item.Product.ArticleCode.ToString().ToLower().Contains(SearchBar.Text.ToLower()) || item.Product.OemCode.ToString().ToLower().Contains(SearchBar.Text.ToLower())) {
                    return true;
                }
                else {
                    return false;
                }
            }
        }
        private SearchBar SearchBar;

        /// <summary>
        /// The actions offered depend on StatusID: 6 gives On Transport and Cancel, 3 or 7 gives
        /// Delivered, 5 gives Accept and Reject, and 1 gives Start Retransfer. Status 2, or no
        /// loaded details, gives a toast instead. Any other status shows an empty menu. Each action
        /// ID below maps to one request, and the if blocks exclude one another because the IDs
        /// differ.
        /// </summary>
        private async void btnOptions_Clicked(object sender, EventArgs e) {
            if (ItemData == null || ItemData.StatusID == 2) {
                await Toast.Show(MultiLanguage.Translate("Dialog.NoOption"), false);
            }
            else {
                List<ActionItem> itemActions = new List<ActionItem>();

                if (ItemData.StatusID == 6) {
                    itemActions.Add(new ActionItem() {
                        ID = 3,
                        Text = MultiLanguage.Translate("On Transport")
                    });

                    itemActions.Add(new ActionItem() {
                        ID = 4,
                        Text = MultiLanguage.Translate("Cancel Package")
                    });
                }

                if (ItemData.StatusID == 3 || ItemData.StatusID == 7) {
                    itemActions.Add(new ActionItem() {
                        ID = 5,
                        Text = MultiLanguage.Translate("Package Delivered")
                    });
                }

                if (ItemData.StatusID == 5) {
                    itemActions.Add(new ActionItem() {
                        ID = 2,
                        Text = MultiLanguage.Translate("Accept Package")
                    });
                    itemActions.Add(new ActionItem() {
                        ID = 1,
                        Text = MultiLanguage.Translate("Reject Package")
                    });
                }

                if (ItemData.StatusID == 1) {
                    itemActions.Add(new ActionItem() {
                        ID = 7,
                        Text = MultiLanguage.Translate("Start Retransfer")
                    });
                }


                // Returns null when the sheet is dismissed or cancelled, and then nothing is sent.
                ActionItem resActions = await Action.Show(itemActions, 0, MultiLanguage.Translate("Button.Options"), MultiLanguage.Translate("Button.Cancel"));

                if (resActions != null) {

                    if (resActions.ID == 1) {
                        //Reject

                        DialogResult result = await ContentViewDialog.Show(new AdminView_StockTransportPackNote(MultiLanguage.Translate("Dialog.RejectPackage")), MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Yes"));

                        // Goes ahead only when the note dialog is confirmed with a note; that note
                        // is sent with the rejection.
                        if (result.Success && result.ExpectedObject != null) {
                            EditStockTransferPackStatusRequestArgs model = new EditStockTransferPackStatusRequestArgs() {
                                PackID = ItemData.ID,
                                StatusID = 1,
                                CreatorID = App.LoggedUser.AccountID,
                                Note = (string)result.ExpectedObject
                            };

                            RestResponseModel resp = await App.RestBridge.EditStockTransferPackStatus(model);

                            if (resp.Success) {
                                // Pages subscribed to this message on App.Main can refresh;
                                // afterwards the local status is set to match the request sent.
                                MessagingCenter.Send<Page>(App.Main, "update_StockTransferPack");
                                ItemData.StatusID = 1;
                                ItemData.Status = "Reject";
                            }
                            else {
                                await Toast.Show("Internal Error #STD115", false);
                            }
                        }
                    }

                    // Acceptance is sent through IsApproved and ApproverID rather than a StatusID;
                    // locally it becomes status 2, after which the options menu offers nothing.
                    if (resActions.ID == 2) {
                        //Accept

                        EditStockTransferPackStatusRequestArgs model = new EditStockTransferPackStatusRequestArgs() {
                            PackID = ItemData.ID,
                            IsApproved = true,
                            ApproverID = App.LoggedUser.AccountID,
                            CreatorID = App.LoggedUser.AccountID,
                        };

                        RestResponseModel resp = await App.RestBridge.EditStockTransferPackStatus(model);

                        if (resp.Success) {
                            MessagingCenter.Send<Page>(App.Main, "update_StockTransferPack");
                            ItemData.StatusID = 2;
                            ItemData.Status = "Accept";
                        }
                        else {
                            await Toast.Show("Internal Error #STD138", false);
                        }
                    }

                    if (resActions.ID == 3) {
                        //On Transport

                        EditStockTransferPackStatusRequestArgs model = new EditStockTransferPackStatusRequestArgs() {
                            PackID = ItemData.ID,
                            StatusID = 3,
                            CreatorID = App.LoggedUser.AccountID
                        };

                        RestResponseModel resp = await App.RestBridge.EditStockTransferPackStatus(model);

                        if (resp.Success) {
                            MessagingCenter.Send<Page>(App.Main, "update_StockTransferPack");
                            ItemData.StatusID = 3;
                            ItemData.Status = "On Transport";
                        }
                        else {
                            await Toast.Show("Internal Error #STD159", false);
                        }
                    }

                    // Cancelling also needs a confirmed note, and it is flagged by IsCancelled;
                    // locally it becomes status 4, for which no actions are listed.
                    if (resActions.ID == 4) {
                        //Cancel

                        DialogResult result = await ContentViewDialog.Show(new AdminView_StockTransportPackNote(MultiLanguage.Translate("Dialog.CancelPackage")), MultiLanguage.Translate("Dialog.Title.Warning"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Yes"));

                        if (result.Success && result.ExpectedObject != null) {
                            EditStockTransferPackStatusRequestArgs model = new EditStockTransferPackStatusRequestArgs() {
                                PackID = ItemData.ID,
                                IsCancelled = true,
                                CreatorID = App.LoggedUser.AccountID,
                                Note = (string)result.ExpectedObject
                            };

                            RestResponseModel resp = await App.RestBridge.EditStockTransferPackStatus(model);

                            if (resp.Success) {
                                MessagingCenter.Send<Page>(App.Main, "update_StockTransferPack");
                                ItemData.StatusID = 4;
                                ItemData.Status = "Cancelled";
                            }
                            else {
                                await Toast.Show("Internal Error #STD184", false);
                            }
                        }
                    }

                    // Marks the pack delivered by moving it to status 5, which then offers Accept
                    // and Reject.
                    if (resActions.ID == 5) {
                        //Confirmation Waiting

                        EditStockTransferPackStatusRequestArgs model = new EditStockTransferPackStatusRequestArgs() {
                            PackID = ItemData.ID,
                            StatusID = 5,
                            CreatorID = App.LoggedUser.AccountID
                        };

                        RestResponseModel resp = await App.RestBridge.EditStockTransferPackStatus(model);

                        if (resp.Success) {
                            MessagingCenter.Send<Page>(App.Main, "update_StockTransferPack");
                            ItemData.StatusID = 5;
                            ItemData.Status = "Confirmation Waiting";
                        }
                        else {
                            await Toast.Show("Internal Error #STD206", false);
                        }
                    }

                    // Retransfer is flagged by IsRetransfer; locally it becomes status 7, for
                    // which Package Delivered is offered again.
                    if (resActions.ID == 7) {
                        //Retransfer

                        EditStockTransferPackStatusRequestArgs model = new EditStockTransferPackStatusRequestArgs() {
                            PackID = ItemData.ID,
                            IsRetransfer = true,
                            CreatorID = App.LoggedUser.AccountID
                        };

                        RestResponseModel resp = await App.RestBridge.EditStockTransferPackStatus(model);

                        if (resp.Success) {
                            MessagingCenter.Send<Page>(App.Main, "update_StockTransferPack");
                            ItemData.StatusID = 7;
                            ItemData.Status = "Retransfer";
                        }
                        else {
                            await Toast.Show("Internal Error #STD248", false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the stock list for this pack and the selected product, then resets SelectedItem
        /// once that page has been pushed.
        /// </summary>
        private async void lstStockItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e) {
            StockManagementProductDetailModel itemData = (StockManagementProductDetailModel)lstStockItems.SelectedItem;
            await Navigation.PushAsync(new StockTransferPackStockList(PackageID, itemData.Product.ID));
            lstStockItems.SelectedItem = -1;
        }

        private void btnFilter_Clicked(object sender, EventArgs e) {
        }

        /// <summary>
        /// Sorting goes through DoSort; the sender and arguments passed are placeholders it does
        /// not read.
        /// </summary>
        private void btnSort_Clicked(object sender, EventArgs e) {
            DoSort(new object(), new EventArgs());
        }
        /// <summary>
        /// Sort.ShowRetain returns null on cancel and nothing changes. Otherwise the choice becomes
        /// sortData and a new sortModel, the list is reloaded, and the toolbar icon is updated.
        /// </summary>
        private async void DoSort(object sender, EventArgs e) {
            SortItem resPopUpEdit = await Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Sort"), MultiLanguage.Translate("Cancel"), MultiLanguage.Translate("Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));
            if (resPopUpEdit != null) {
                await Loader.Show("İşleniyor...");
                sortData = resPopUpEdit;
                sortModel = new SortRequest() {
                    ID = sortData.ID,
                    FieldName = sortData.FieldName,
                    IsDescending = sortData.IsDescending
                };

                // ApplyFilters shows and cancels its own loader while this outer loader is still
                // shown.
                await ApplyFilters();

                // The icon is chosen from the display text and the direction. For example, "Stock
                // Count" descending gives SortNumDesc, and any field other than Name or Stock
                // Count gives SortDefault.
                if (sortData.Text == "Name" && !sortData.IsDescending) {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortAToZ;
                }
                else if (sortData.Text == "Name" && sortData.IsDescending) {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortZToA;
                }
                else if (sortData.Text == "Stock Count" && !sortData.IsDescending) {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortNumAsc;
                }
                else if (sortData.Text == "Stock Count" && sortData.IsDescending) {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortNumDesc;
                }
                else {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortDefault;
                }


                await Loader.Cancel();
            }
        }

        /// <summary>
        /// Only the product list is reloaded, with the current sortModel; the history and the
        /// empty-label visibility are left as they are.
        /// </summary>
        private async Task ApplyFilters() {

            LoadingDialogPage activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            modelView.SortData = sortModel;

            modelView.PackID = PackageID;
            await modelView.RefreshData(false);

            await activity.Cancel();
        }
    }
}
