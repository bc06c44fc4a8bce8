/*
 * Shows a list of transactions from an AdminTransactionsModelView, swapping it for a "no history"
 * label when the list is empty. OnAppearing reloads the data behind a loading indicator, and
 * picking a row opens that transaction's details page.
 */
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Pages.Management.Accounting;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminView_Finance : ContentView
    {
        /// <summary>
        /// One model view serves as the binding context for the whole view and the list.
        /// </summary>
        AdminTransactionsModelView modelView = new AdminTransactionsModelView(false);
        public AdminView_Finance()
        {
            InitializeComponent();
            BindingContext = modelView;
            lstTransactions.SelectionChanged += LstTenderOrders_SelectionChanged;
        }

        public async Task OnAppearing()
        {
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            await modelView.RefreshData();
            await activity.Cancel();
            // The list is bound again after each refresh.
            lstTransactions.BindingContext = modelView;
            // Exactly one of the label and the list is visible: zero items shows the label, one or
            // more shows the list.
            if (modelView.Items.Count > 0)
            {
                lblNoHistory.IsVisible = false;
                lstTransactions.IsVisible = true;
            }
            else
            {
                lblNoHistory.IsVisible = true;
                lstTransactions.IsVisible = false;
            }
        }

        private async void LstTenderOrders_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var selectedItems = e.AddedItems;
            // Only the first newly added item is used, looked up by its position in the list's
            // data source.
            var index = lstTransactions.DataSource.Items.IndexOf(selectedItems[0]);
            var res = (TransactionsModel)lstTransactions.DataSource.Items[index];        
            // Clearing the selection leaves no row marked as selected when the details page opens.
            lstTransactions.SelectedItems.Clear();
            await Navigation.PushAsync(new TransactionDetails(res));
        }
    }
}
