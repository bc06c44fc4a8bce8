/*
 * Shows warehouse filter entries from a model view. They load once behind a loading indicator and
 * reload when an "update_StockTransferPack" message arrives. Picking an entry opens a stock
 * transfer list page for it.
 */
using Forms9Patch;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using LanneVan.Views.Admin;
using System;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockTransferWarehouseFilterPage
    {
        AdminStockTransferWarehouseFilterModelView modelView = new Views.Admin.AdminStockTransferWarehouseFilterModelView();
        /// <summary>
        /// Makes LoadData skip the fetch once data is loaded; the message handler clears it to
        /// force a reload.
        /// </summary>
        bool ItemsLoaded { get; set; }
        public StockTransferWarehouseFilterPage()
        {
            InitializeComponent();
            BindingContext = modelView;
            // Unsubscribing first keeps this page from holding the same handler twice.
            MessagingCenter.Unsubscribe<Page>(this, "update_StockTransferPack");
            MessagingCenter.Subscribe<Page>(this, "update_StockTransferPack", (sender) =>
            {
                ItemsLoaded=false;
                // The reload runs on a thread-pool task instead of the sender's thread.
                Task.Run(async () =>
                    await LoadData()
                  );
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await LoadData();
        }

        async Task LoadData()
        {
            if (!ItemsLoaded)
            {
                await Loader.Show(MultiLanguage.Translate("Loading"));
                await modelView.RefreshData();
                await Loader.Cancel();
                // Set only after the loader closes, so later appearances reuse the loaded data.
                ItemsLoaded = true;
            }
        }
        async void lstItems_SelectionChanged(System.Object sender, ItemSelectionChangedEventArgs e)
        {
            // The selected item is passed on as the filter for the next page.
            var selectedItem = ((Models.StockTransferWarehouseFilterModel)lstItems.SelectedItem);
            await Navigation.PushAsync(new Pages.Management.Stock.StockTransferList(selectedItem));
            lstItems.SelectedItem=-1;
        }
    }
}
