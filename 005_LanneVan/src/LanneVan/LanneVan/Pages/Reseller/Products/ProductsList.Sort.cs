/*
 * Handles sorting and the first load of the reseller products list. DoSort builds the sortable
 * ProductModel fields the first time it is needed and shows the sort dialog with the current
 * choice kept. The picked field then becomes the grid's single sort descriptor. OnAppearing loads
 * the products once, behind a loading indicator.
 */
using System;
using LanneVan.Models;
using Syncfusion.DataSource;
using Tellenex.Xam.Dialogs;
using Xamarin.Forms;

namespace LanneVan.Pages.Reseller.Products
{
    public partial class ProductsList : ContentPage
    {
        async void DoSort(object sender, EventArgs e)
        {
            // The field list is built only while it is empty, then reused by later calls.
            if (sortList.Count == 0)
                sortList = Utils.GetSortableFields(typeof(ProductModel));
            var selected = await Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));
            // A null result means the dialog was cancelled, so the previous sort stays.
            if (selected == null)
                return;
            sortData = selected;
            // Clearing first makes the new field the only sort key, not a secondary one.
            lstItemsGrid.DataSource.SortDescriptors.Clear();
            lstItemsGrid.DataSource.SortDescriptors.Add(new SortDescriptor() { PropertyName = sortData.FieldName, Direction = sortData.IsDescending ? ListSortDirection.Descending : ListSortDirection.Ascending });
            lstItemsGrid.RefreshView();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // IsLoaded stops the page from reloading when it reappears.
            if (IsLoaded)
                return;
            IsLoaded = true;
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            await productsView.RefreshData();
            await activity.Cancel();
            lblEmptyFilter.IsVisible = productsView.Products.Count == 0;
        }
    }
}
