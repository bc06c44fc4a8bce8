/*
 * Shows one account's transactions and its debit total, loading them through a view model filtered
 * by the account ID. Loading is guarded by the ItemsLoaded flag, so returning to the page does not
 * reload unless something clears the flag first. Two things clear it: the "added_NewBalance"
 * message and a successful invoice save. Tapping a row opens its details. A row's option button
 * offers adding an invoice only when the transaction has no attachment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Pages.Management.ContentViews;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Accounting
{
    public partial class BalanceDetails : ContentPage
    {
        /// <summary>
        /// One view model instance is reused for every reload, and its AccountID is reassigned
        /// before each refresh.
        /// </summary>
        AdminTransactionsModelView modelView = new AdminTransactionsModelView(false);
        AccountModel ItemData { get; set; }
        /// <summary>
        /// Stays false until a LoadData call finishes, and is reset to false whenever fresh data is
        /// required.
        /// </summary>
        bool ItemsLoaded { get; set; }

        public BalanceDetails(AccountModel itemData)
        {
            ItemData = itemData;
            InitializeComponent();

            // Removing any earlier subscription for this instance before adding one keeps the
            // handler registered once.
            MessagingCenter.Unsubscribe<Page>(this, "added_NewBalance");
            MessagingCenter.Subscribe<Page>(this, "added_NewBalance",  (sender) =>
            {
                ItemsLoaded = false;
                // The reload touches controls, so it is marshalled onto the UI thread.
                Device.BeginInvokeOnMainThread(async () => { await LoadData(); });
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();
        }

        public async Task LoadData()
        {
            if (!ItemsLoaded)
            {
                Tellenex.Xam.Dialogs.Pages.LoadingDialogPage activity = await Loader.Show(MultiLanguage.Translate("Loading"));

                modelView.AccountID = ItemData.ID;
                await modelView.RefreshData();

                lstTransactions.ItemsSource = modelView.Items;
                if (modelView.Items != null)
                {
                    int itemCount = modelView.Items.Count;
                    // Sizes the list to fit every row, for example ItemSize 60, top and bottom
                    // spacing 2 each and 5 items give 5*60 + 5*2 + 5*2 = 320.
                    lstTransactions.HeightRequest = lstTransactions.ItemSize * itemCount + lstTransactions.ItemSpacing.Bottom * itemCount + lstTransactions.ItemSpacing.Top * itemCount;
                    lstTransactions.RefreshView();
                }

                if (modelView.Items.Count > 0)
                {
                    lblNoTransaction.IsVisible = false;
                    lstTransactions.IsVisible = true;
                }
                else
                {
                    lblNoTransaction.IsVisible = true;
                    lstTransactions.IsVisible = false;
                }

                lblSupplierName.Text = ItemData.Name;
                // A null debit is shown as zero.
                string displayDebitCancel = Statics.ConvertToUserCurrency(ItemData.Debit ?? 0);
                lblDebitTotal.Text = $"{App.LoggedUser.Account.DefaultCurrency} ({displayDebitCancel:0}) {MultiLanguage.Translate("Total")}";

                await activity.Cancel();
                // Set last, so a later OnAppearing skips the reload until the flag is cleared
                // again.
                ItemsLoaded = true;
            }
        }

        #region Events

        private async void lstTransactions_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var item = (TransactionsModel)lstTransactions.SelectedItem;
            await Navigation.PushAsync(new TransactionDetails(item));
            lstTransactions.SelectedItem = -1;
        }

        #endregion

        #region Events Handled Methodes

        private void btnListOption_Clicked(object sender, EventArgs e)
        {
            Tellenex.Xam.Controls.ToolButton selectedBtn = (Tellenex.Xam.Controls.ToolButton)sender;
            // CommandParameter carries the transaction ID, and Single throws unless exactly one
            // loaded item has that ID.
            var model = modelView.Items.Single(x => x.ID == Convert.ToInt32(selectedBtn.CommandParameter));
            lstTransactions.SelectedItem = model;
            OpenOptions(model);
        }

        #endregion

        #region Options Methodes

        public async void OpenOptions(TransactionsModel ItemData)
        {
            // The invoice option is offered only when no attachment exists; otherwise a toast says
            // there is no option.
            if (ItemData.Attachment == null)
            {
                List<ActionItem> items = new List<ActionItem>() {
                    new ActionItem(){ ID=1, Text= MultiLanguage.Translate("Label.AddInvoice")},
                };

                ActionItem selectedItem = await Tellenex.Xam.Dialogs.Action.Show(items);

                if (selectedItem != null)
                {
                    if (selectedItem.ID == 1)
                    {
                        var dialogPageResult = await ContentViewDialog.ShowRetain(new AdminView_AddInvoice(ItemData), MultiLanguage.Translate("Label.AddInvoice"),
                                MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"), "", false, false);
                        if (dialogPageResult.Success)
                        {
                            // Clearing the flag forces LoadData to fetch again instead of
                            // returning immediately.
                            ItemsLoaded = false;
                            await LoadData();
                        }
                    }
                }
            }
            else
            {
                await Toast.Show(MultiLanguage.Translate("Dialog.NoOption"), false);

            }
            ((System.Collections.ObjectModel.ObservableCollection<object>)lstTransactions.SelectedItems).Clear();
        }

        #endregion

        private async void btnNew_Clicked(object sender, EventArgs e)
        {
            // On return, OnAppearing reloads only if ItemsLoaded was cleared meanwhile, for
            // example by the "added_NewBalance" message.
            await Navigation.PushAsync(new NewBalance(ItemData));
        }
    }
}
