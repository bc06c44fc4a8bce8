/*
 * Shows the stock management page, whose bound data comes from a filter view model set as the
 * binding context. Data is loaded through LoadData, which ItemsLoaded guards so it runs only when
 * the flag is false. An "added_ProductStockDetail" message clears the flag and reloads on the main
 * thread. Selecting a row pushes a product filter list for that item. The options menu pushes the
 * new-stock, remove, transfer or transfer-details page according to the chosen action's ID.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using LanneVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Views.Admin;
using LanneVan.Views;

namespace LanneVan.Pages.Management.Stock
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StockManagement : ContentPage
    {        
        /// <summary>
        /// Set only after RefreshData completes, so later appearances skip reloading until the
        /// added-stock message clears it.
        /// </summary>
        bool ItemsLoaded { get; set; }
        AdminStockManagementProductFilterModelView filterView;
        public StockManagement()
        {
            InitializeComponent();
            filterView = new AdminStockManagementProductFilterModelView();

            BindingContext = filterView;

            // Removing any existing subscription for this page before subscribing keeps one
            // message from triggering more than one reload.
            MessagingCenter.Unsubscribe<Page, List<StockModel>>(this, "added_ProductStockDetail");
            MessagingCenter.Subscribe<Page, List<StockModel>>(this, "added_ProductStockDetail", (sender, value) =>
            {
                // The flag must be cleared first, or LoadData's guard would skip the refresh.
                ItemsLoaded = false;
                // The reload runs on the UI thread, where the loader overlay and bound data are
                // updated.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LoadData();
                });
            });
            NavStack.Clear(this, true);
        }

        

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, but LoadData returns at once while ItemsLoaded is true.
            await LoadData();

        }

        async Task LoadData()
        {
            if (!ItemsLoaded)
            {
                await Loader.Show(MultiLanguage.Translate("Loading"));

                await filterView.RefreshData();

                await Loader.Cancel();

                ItemsLoaded = true;
            }
        }

        async void lstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            var item = (StockManagementProductFilterModel)lstItems.SelectedItem;
            await Navigation.PushAsync(new StockManagementProductFilterList(item));
            lstItems.SelectedItem = -1;
        }

        async void btnOptions_Clicked(object sender, EventArgs e)
        {
            // Routing below uses each item's ID, not its position, so ID 3 (new stock) is shown
            // first.
            List<ActionItem> castolsa = new List<ActionItem>()
                                {
                                    new ActionItem(){ID = 3, Text = MultiLanguage.Translate("Button.NewStock")},
                                    new ActionItem(){ID = 1, Text = MultiLanguage.Translate("Button.RemoveStock")},
                                    new ActionItem(){ID = 2, Text = MultiLanguage.Translate("Button.TransferOfStock")},
                                    new ActionItem(){ID = 4, Text = MultiLanguage.Translate("Transfer Details")},
                                };

            var action = await Tellenex.Xam.Dialogs.Action.Show(castolsa,
                                  0,
                                  MultiLanguage.Translate("Button.Options"),
                                  MultiLanguage.Translate("Button.Cancel"));


            // A null result pushes no page.
            if (action != null)
            {                
                if(action.ID == 1)
                {
                    await Navigation.PushAsync(new RemoveStockWithQRCode());
                }
                else if (action.ID == 2)
                    await Navigation.PushAsync(new StockTransportStep1());
                else if (action.ID == 3)
                {
                    await Navigation.PushAsync(new ProductListToFreeStock());
                }
                else if( action.ID == 4)
                {
                    await Navigation.PushAsync(new StockTransferWarehouseFilterPage());
                }
            }
        }
    }
}
