/*
 * Routes the page's event triggers to async commands. Stream and product selection each fetch
 * master data first, then open a modal list picker whose callback passes the page's selected items
 * to a data-source loader. Search saves the last selection.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Tellenex.Xam.Dialogs.Models;

using LanneVan.Tools;
using LanneVan.Models;
using LanneVan.Cells;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfListView.XForms;
using Xamarin.Essentials;
using LanneVan.Services;
using LanneVan.Pages.Plan;
using LanneVan.Pages.TouchPoint;
using LanneVan.Pages.Orders;

namespace LanneVan.Pages.Filter {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StreamAndProductFilterBuilder : ContentPage {

        #region TriggerEvents
        /// <summary>
        /// Async void fits the event handler signature, so the caller cannot await the command.
        /// </summary>
        async void TriggerProductSelection(object sender, EventArgs e) {
            await SelectProducts();
        }

        async void TriggerStreamSelection(object sender, EventArgs e) {
            await SelectStreams();
        }

        async void TriggerSearch(object sender, EventArgs e) {
            await Search();
        }

        #endregion

        #region DataSources
        void LoadStreamsDataSource(List<StreamTypeItem> items) {
        }

        void LoadProductsDataSource(List<ProductMasterItem> items) {
        }
        #endregion

        void SaveLastSelection() {
        }

        #region Commands
        async Task SelectStreams() {

            // The master data call finishes before the picker is built, so the modal opens only
            // once the stream types are loaded; its callback passes SelectedStreams to the loader.
            await Navigation.PushModalAsync(new ListPickerPage(
                await App.MasterDataService.GetStreamTypes(),
                items => this.LoadStreamsDataSource(this.SelectedStreams)
                )
            { Title = "Canali di Vendita" });
        }

        async Task SelectProducts() {

            // Same flow as stream selection, using the product master list and SelectedProducts.
            await Navigation.PushModalAsync(new ListPickerPage(
                await App.MasterDataService.GetProductMaster(),
                items => this.LoadProductsDataSource(this.SelectedProducts)
                )
            { Title = "Canali di Vendita" });
        }

        /// <summary>
        /// Returns an already-completed task, so callers that await Search continue straight after
        /// the selection is saved.
        /// </summary>
        Task Search() {
            this.SaveLastSelection();

            return Task.CompletedTask;
        }

        #endregion
    }
}
