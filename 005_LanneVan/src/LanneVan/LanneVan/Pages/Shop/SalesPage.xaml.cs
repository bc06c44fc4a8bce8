/*
 * Lists the logged-in user's company sales, loading them through a view model when the page
 * appears and again whenever a "sales_update" message arrives. The isLoaded flag stops loadData
 * from refreshing again until that message clears it. Each load shows a translated loading
 * indicator, refreshes the view model, and then shows either the list or an empty-state label. The
 * new-sale button opens NewSalePage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;
using LanneVan.Views;
using LanneVan.Models;
using Tellenex.Xam.Dialogs.Pages;

namespace LanneVan.Pages.Shop
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SalesPage : ContentPage
    {
        /// <summary>
        /// Set only after a load finishes, and while it is true loadData does nothing.
        /// </summary>
        private bool isLoaded { get; set; }

        ShopSalesListModelView viewModel;
        public SalesPage()
        {
            InitializeComponent();
           
            viewModel = new ShopSalesListModelView(false);
            BindingContext = viewModel;
            lstItems.SelectionChanged += LstItems_SelectionChanged;

            // Removing any earlier subscription for this page before subscribing means one message
            // triggers only one reload.
            MessagingCenter.Unsubscribe<Page>(this, "sales_update");
            MessagingCenter.Subscribe<Page>(this, "sales_update", (sender) => {
                isLoaded = false;
                loadData();
            });
        }


        private async void LstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var item = (OrderModel)lstItems.SelectedItem;
            lstItems.SelectedItem = -1;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            await loadData();

            NavStack.Clear(this, true);
        }

        private async System.Threading.Tasks.Task loadData()
        {
            if (!isLoaded)
            {
                var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
                viewModel.CompanyID = App.LoggedUser.CompanyID;
                await viewModel.RefreshData();

                lstItems.SelectedItems.Clear();

                // After every load, exactly one of lblNoItems and lstItems is visible.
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
                await activity.Cancel();
                // If RefreshData throws, this line is not reached and the flag stays false, so the
                // next appearance tries the load again.
                isLoaded = true;
            }
        }


        private async void btnNewSale_Clicked(object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new NewSalePage());
        }

        private void btnListOption_Clicked(object sender, System.EventArgs e)
        {
        }
    }
}
