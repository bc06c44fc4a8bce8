/*
 * A supplier uses this page to cancel a tender order, either completely or for chosen products
 * only. Each time the page appears, it fills the reason combo box with a fixed list and binds the
 * order's products to a list view sized to show every row. Selection changes and the check box
 * state turn the cancel button on or off, depending on whether a reason is chosen. On click, the
 * user confirms, then a request with the reason, note, type and any selected products goes through
 * App.RestBridge, and the user is told the outcome.
 */
using System;
using System.Collections.Generic;
using Tellenex.Xam.Dialogs;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Models;
using LanneVan.Pages.Supplier;
using LanneVan.Models.Request;
using LanneVan.Pages.Supplier.TenderOrder;
using Forms9Patch;
using Syncfusion.XForms.Buttons;
using System.Threading.Tasks;

namespace LanneVan.Pages.Supplier.TenderOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TenderOrderCancelRequestForms : ContentPage
    {
        /// <summary>
        /// Rebuilt on every appearance by LoadData and bound as the combo box data source.
        /// </summary>
        List<Reasons> lstReasons;
        /// <summary>
        /// The order being cancelled. It supplies the request's order ID and the product rows, and
        /// is set only by the constructor that takes a model.
        /// </summary>
        private InvestingOrdersModel ItemData { get; set; }

        /// <summary>
        /// Pairs a reason ID, which is sent as CancellationReasonID, with its text, which is shown
        /// through DisplayMemberPath and sent as CancellationReasonText.
        /// </summary>
        public class Reasons
        {
            public int ID { get; set; }
            public string Value { get; set; }

            public Reasons(int ID, string Value)
            {
                this.ID = ID;
                this.Value = Value;
            }

        }

        public TenderOrderCancelRequestForms()
        {
            InitializeComponent();

            lstTenderOrderProducts.SelectionChanged += LstTenderOrderProducts_SelectionChanged;
        }

        private void btnOpenFilterClicked(object sender, EventArgs e)
        {
            // Selecting every row raises SelectionChanged, which can enable the cancel button.
            lstTenderOrderProducts.SelectAll();
        }

        public TenderOrderCancelRequestForms(InvestingOrdersModel ItemData)
        {
            this.ItemData = ItemData;
            InitializeComponent();

            lstTenderOrderProducts.SelectionChanged += LstTenderOrderProducts_SelectionChanged;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();
        }

        private async Task LoadData()
        {
            // A new list is created each time, so returning to the page doesn't duplicate reasons.
            lstReasons = new List<Reasons>();
            lstReasons.Add(new Reasons(1, "Price Change"));
            lstReasons.Add(new Reasons(2, "Out of Stock"));
            lstReasons.Add(new Reasons(3, "Out of Production"));
            lstReasons.Add(new Reasons(4, "Other (Please specify in notes)"));

            cmbReason.DataSource = lstReasons;
            cmbReason.DisplayMemberPath = "Value";

            lstTenderOrderProducts.ItemsSource = ItemData.Products;

            if (ItemData.Products!=null)
            {
                int itemCount = ItemData.Products.Count;
                // The height covers every row plus its top and bottom spacing. For example,
                // ItemSize 60, three items and spacing 5 top and bottom give 180 + 15 + 15 = 210.
                lstTenderOrderProducts.HeightRequest = (lstTenderOrderProducts.ItemSize * itemCount) + lstTenderOrderProducts.ItemSpacing.Bottom * itemCount + lstTenderOrderProducts.ItemSpacing.Top * itemCount;

                lstTenderOrderProducts.RefreshView();
            }

        }

        private void LstTenderOrderProducts_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            // With items selected but no reason chosen, the button keeps its current state.
            if (lstTenderOrderProducts.SelectedItems.Count>0)
            {
                if (cmbReason.SelectedIndex>-1)
                {
                    btnCancelOrder.IsEnabled = true;
                }
            }
            else
            {
                btnCancelOrder.IsEnabled = false;
            }
        }

        private async void btnCancelOrder_Clicked(object sender, EventArgs e)
        {
            bool blnRes = false;

            // Selecting every product turns the request into a complete cancellation by checking
            // chkType.
            if(lstTenderOrderProducts.SelectedItems.Count == ItemData.Products.Count)
            {
                await Tellenex.Xam.Dialogs.DisplayAlert.Show("Warning", "You are selected all products in this order. This will cancel order itself.", "OK");
                chkType.IsChecked = true;
            }

            // The dialog returns false on Cancel, and then nothing is sent.
            if (chkType.IsChecked.Value)
            {
                blnRes = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", "You are about to cancel this order complately.\r\nAre you sure ", "Yes", "Cancel");
            }
            else
            {
                blnRes = await Tellenex.Xam.Dialogs.DisplayAlert.Show("Confirm", "You are about to cancel some items of this tender order.\r\nAre you sure ", "Yes", "Cancel");
            }

            if (blnRes)
            {
                var activity = await Loader.Show("Loading...");

                List<InvestingProductModel> lstProducts = new List<InvestingProductModel>();
                // For a complete cancellation, CancelledItems is sent as an empty list.
                if (!chkType.IsChecked.Value)
                {
                    foreach(InvestingProductModel itemD in lstTenderOrderProducts.SelectedItems)
                    {
                        lstProducts.Add(itemD);
                    }
                }

                if (blnRes)
                {
                    // The casts assume a reason is selected; the handlers enable the button only
                    // when SelectedIndex is above -1.
                    CancelInvestingOrderRequestArgs loginC = new CancelInvestingOrderRequestArgs
                    {
                        InvestingOrderID = ItemData.ID,
                        CancellationNote = txtNote.Text,
                        CancellationReasonID = ((Reasons)cmbReason.SelectedItem).ID,
                        CancellationReasonText = ((Reasons)cmbReason.SelectedItem).Value,
                        IsCompleteCancellation = chkType.IsChecked.Value,
                        CancelledItems = lstProducts
                    };

                    //Make async call
                    var res = await App.RestBridge.CancelInvestingOrder(loginC);

                    // The loader is dismissed before either result dialog is shown.
                    await activity.Cancel();
                    if (res.Success)
                    {
                        await Tellenex.Xam.Dialogs.DisplayAlert.Show("Operation Succeed", "Order cancellation request sent!", "OK");
                        // On success, a new TenderOrders page is pushed onto the navigation stack.
                        await Navigation.PushAsync(new TenderOrders());
                    }
                    else
                    {
                        // On failure, only a toast with a fixed error code is shown.
                        await Tellenex.Xam.Dialogs.Toast.Show("Internal Error #TNO95", false);
                    }
                }
            }
        }

        /// <summary>
        /// Checking hides and clears the product list and enables the button if a reason is chosen.
        /// Unchecking shows the list and disables the button when nothing is selected.
        /// </summary>
        private void ChkType_StateChanged(object sender, StateChangedEventArgs e)
        {
            if (chkType.IsChecked.Value)
            {
                lstTenderOrderProducts.IsVisible = false;
                lstTenderOrderProducts.SelectedItems.Clear();

                if (cmbReason.SelectedIndex > -1)
                {
                    btnCancelOrder.IsEnabled = true;
                }
            }
            else
            {
                lstTenderOrderProducts.IsVisible = true;
                if(lstTenderOrderProducts.SelectedItems.Count == 0)
                {
                    btnCancelOrder.IsEnabled = false;
                }
            }
        }
    }
}
