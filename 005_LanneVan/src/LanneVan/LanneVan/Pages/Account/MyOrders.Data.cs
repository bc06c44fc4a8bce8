/*
 * Loads and sorts the list of the orders page. LoadData shows all statuses and refreshes the order
 * and payment-type views under a loader. It then toggles the empty label against the list,
 * rebuilds the sortable fields of OrderModel, and applies the remembered sort. DoSort asks for a
 * field and direction and, if one is returned, stores it, swaps the toolbar icon and re-sorts.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LanneVan.Models;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.Account
{
    public partial class MyOrders : ContentPage
    {
        private async void DoSort(object sender, EventArgs e)
        {
            var selectedItem = await Sort.ShowRetain(sorttList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));
            if (selectedItem != null)
            {
                sortData = selectedItem;
                btnSort.Icon = sortData.IsDescending ? Tellenex.Xam.Controls.Enums.ToolIcon.Descending : Tellenex.Xam.Controls.Enums.ToolIcon.Ascending;
                ApplySort(sortData.FieldName, sortData.IsDescending);
            }
        }

        private async Task LoadData()
        {
            orderView.OrderStatus = OrderStatus.All;
            var loader = await Loader.Show(MultiLanguage.Translate("Loading"));
            await orderView.RefreshData();
            await paymentTypesView.RefreshData();
            await loader.Cancel();
            BindingContext = orderView;
            lblEmpty.IsVisible = orderView.Items.Count() == 0;
            lstOrders.IsVisible = !lblEmpty.IsVisible;
            sorttList = Utils.GetSortableFields(typeof(OrderModel));
            // sortData persists across reloads, so a chosen sort survives a refresh. Only when
            // nothing was chosen yet is the field flagged as default taken; with no such field,
            // the list keeps its fetched order.
            if (sortData == null)
                sortData = sorttList.FirstOrDefault(x => x.IsDefault);
            if (sortData != null)
                ApplySort(sortData.FieldName, sortData.IsDescending);
            lstOrders.RefreshView();
        }

        private void ApplySort(string fieldName, bool isDescending)
        {
            // Cleared first so exactly one sort descriptor is active.
            lstOrders.DataSource.SortDescriptors.Clear();
            lstOrders.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor()
            {
                PropertyName = fieldName,
                Direction = isDescending ? Syncfusion.DataSource.ListSortDirection.Descending : Syncfusion.DataSource.ListSortDirection.Ascending,
            });
            lstOrders.RefreshView();
        }
    }
}
