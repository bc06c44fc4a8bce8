/*
 * Shows the logged-in user's company transactions in a list, loading them when the host calls
 * OnAppearing and showing a no-history label when none come back.
 */
using Tellenex.Xam.Controls;
using LanneVan.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace LanneVan.Pages.Supplier.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplierView_Finance : ContentView
    {
        #region Fields

        /// <summary>
        /// One instance, built with false, is kept for this view's lifetime and reused on every
        /// OnAppearing call.
        /// </summary>
        LanneVan.Views.ResellerTransactionsView trasnactionsView = new LanneVan.Views.ResellerTransactionsView(false);

        #endregion

        #region Constructors

        public SupplierView_Finance()
        {
            InitializeComponent();

            lstTransactions.SelectionChanged += LstTenderOrders_SelectionChanged;
        }

        #endregion

        #region Methods

        public async Task OnAppearing()
        {
            // The company ID is set before RefreshData so the refresh uses the logged-in user's
            // company.
            trasnactionsView.CompanyAccountID = App.LoggedUser.CompanyID;
            await trasnactionsView.RefreshData();

            lstTransactions.BindingContext = trasnactionsView;

            // Exactly one of the label and list stays visible; zero items shows the label.
            if (trasnactionsView.Items.Count > 0)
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

        private async void LstTenderOrders_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
        }

        #endregion
    }
}
