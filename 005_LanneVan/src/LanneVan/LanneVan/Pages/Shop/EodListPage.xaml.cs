/*
 * Shows a company's end-of-day list: each appearance loads the view model's data once behind a
 * loading dialog, then toggles between the list and a no-items label. An "eod_update" message
 * clears the loaded flag and reloads, so later appearances skip the reload until the next such
 * message.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Core;
using LanneVan.Pages;
using LanneVan.Models;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;

namespace LanneVan.Pages.Shop
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EodListPage : ContentPage
    {
        ShopEodListModelView viewModel;

        #region Initialization
        public EodListPage()
        {
            InitializeComponent();

            viewModel = new ShopEodListModelView(false);
            BindingContext = viewModel;

            lstItems.SelectionChanged += LstItems_SelectionChanged;

            // Unsubscribing first keeps repeated construction paths from registering this page
            // twice for the same message.
            MessagingCenter.Unsubscribe<Page>(this, "eod_update");
            MessagingCenter.Subscribe<Page>(this, "eod_update", sender =>
            {
                isLoaded = false;

                _ = loadData();
            });
        }

        private async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var item = (OrderModel)lstItems.SelectedItem;

            lstItems.SelectedItem = -1;
        }
        #endregion

        #region Interface
        /// <summary>
        /// Gate for loadData; only the "eod_update" handler sets it back to false.
        /// </summary>
        bool isLoaded { set; get; }
        #endregion

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await loadData();

            // Runs only after loading finishes, because the load is awaited first.
            NavStack.Clear(this, true);
        }

        #region Methods
        async Task loadData()
        {
            if (!isLoaded)
            {
                // The loader is cancelled in the finally block, so it closes even when the refresh
                // throws.
                var activity = await Tellenex.Xam.Dialogs.Loader.Show(MultiLanguage.Translate(@"Loading"));
                try
                {

                viewModel.CompanyID = App.LoggedUser.CompanyID;

                await viewModel.RefreshData();

                lstItems.SelectedItems.Clear();

                // Exactly one of the label and the list ends up visible, depending on whether any
                // items came back.
                if (viewModel.Items.Count > 0)
                {
                    lblNoItems.IsVisible = false;
                    lstItems.IsVisible = true;
                }
                else
                {
                    lblNoItems.IsVisible = true;
                    lstItems.IsVisible = false;
                }

                }
                finally
                {
                    await activity.Cancel();
                }

                // Reached only when the refresh succeeds, so a failed load leaves the flag false
                // and the next appearance retries.
                isLoaded = true;
            }            
        }
        #endregion

        private void btnNewSale_Clicked(object sender, EventArgs e)
        {
        }

        private void btnListOption_Clicked(object sender, EventArgs e)
        {
        }
    }
}
