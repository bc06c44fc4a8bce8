/*
 * Code for a reseller product list page. On its first appearance it shows a loading dialog,
 * refreshes productsView, then sorts the list in lstItemsGrid, using either the sort already held
 * in sortData or the first field marked as default. The sort button opens a picker built from the
 * same sortList and current sortData, updates the toolbar icon, and reapplies one sort descriptor.
 * sortList is only filled in OnAppearing, so the sort button relies on that having run first.
 * LoadDataTemplate builds a grid holding a load-more indicator bound to IsBusy.
 */
using System;
using LanneVan.API;
using LanneVan.Hubs;
using LanneVan.Models;
using Tellenex.Xam;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using P42.Utils;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Reseller.Products
{
    public partial class ProductsList
    {
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs on every appearance, so this flag limits the loading and initial
            // sort to the first one.
            if (!IsLoaded)
            {
                var dialog = await Loader.Show("Loading...");
                await productsView.RefreshData();
                // The loading dialog is closed before sorting, so it covers only the data refresh.
                await dialog.Cancel();
                IsLoaded = true;
                sortList = Utils.GetSortableFields(typeof(ProductModel));

                // A sort already held in sortData is reapplied instead of the default one.
                if (sortData != null)
                {
                    lstItemsGrid.DataSource.SortDescriptors.Clear();
                    var dir = ListSortDirection.Ascending;
                    if (sortData.IsDescending) dir = ListSortDirection.Descending;
                    lstItemsGrid.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = dir });
                }
                else
                {
                    // The first field with IsDefault set wins and becomes sortData. If no field is
                    // marked default, no descriptor is added and the list keeps its existing
                    // order.
                    foreach (var fld in sortList)
                    {
                        if (fld.IsDefault)
                        {
                            lstItemsGrid.DataSource.SortDescriptors.Clear();
                            lstItemsGrid.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = fld.FieldName, Direction = ListSortDirection.Ascending });
                            sortData = fld;
                            break;
                        }
                    }
                }
                
                // Redraws the list so the new sort descriptors take effect.
                lstItemsGrid.RefreshView();
            }
        }

        #region btnSortClicked

        async void btnSort_Clicked(object sender, EventArgs e)
        {
            var sortItem = await Sort.ShowRetain(sortList, sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");
            // A null result means the picker was dismissed, and the current sort and icon stay
            // unchanged.
            if (sortItem != null)
            {
                var dialog = await Tellenex.Xam.Dialogs.Loader.Show("İşleniyor...");
                sortData = sortItem;
                // Only the listed text fields get a direction icon: Asc when ascending, Desc when
                // descending. Any other field shows the generic Sort icon whatever its direction.
                if ((sortData.Text == "Name" ||
                    sortData.Text == "Order Name" ||
                    sortData.Text == "Shipping Name" ||
                    sortData.Text == "Brand Name" ||
                    sortData.Text == "Color" ||
                    sortData.Text == "Model Name" ||
                    sortData.Text == "Part Type" ||
                    sortData.Text == "SubModel Name" ||
                    sortData.Text == "Category") && !sortData.IsDescending)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Asc;
                }
                else if ((sortData.Text == "Name" ||
                    sortData.Text == "Order Name" ||
                    sortData.Text == "Shipping Name" ||
                    sortData.Text == "Brand Name" ||
                    sortData.Text == "Color" ||
                    sortData.Text == "Model Name" ||
                    sortData.Text == "Part Type" ||
                    sortData.Text == "SubModel Name" ||
                    sortData.Text == "Category") && sortData.IsDescending)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Desc;
                }
                else
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Sort;
                }
                // Clearing first keeps exactly one descriptor, so choosing a new field replaces
                // the old sort rather than adding a secondary one.
                lstItemsGrid.DataSource.SortDescriptors.Clear();
                var dir = ListSortDirection.Ascending;
                if (sortData.IsDescending) dir = ListSortDirection.Descending;
                lstItemsGrid.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = dir });
                lstItemsGrid.RefreshView();
                await Loader.Cancel();
            }
        }
        #endregion

        Grid LoadDataTemplate()
        {
            var mainGrid = new Grid();
            // Each built grid gets its own name scope.
            NameScope.SetNameScope(mainGrid, new NameScope());
            var loadMore = new LoadMoreIndicator();
            // The indicator spins and is visible only while the bound context's IsBusy is true.
            loadMore.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            loadMore.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            loadMore.VerticalOptions = LayoutOptions.Center;
            loadMore.SetValue(ActivityIndicator.ColorProperty, Color.Red);

            mainGrid.Children.Add(loadMore);

            return mainGrid;
        }
    }
}
