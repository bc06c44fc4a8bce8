/*
 * Loads the product reference list into the page's list view and keeps it sorted by a field the
 * user picks. On each appearance the page shows a loading dialog, builds a fresh view model, binds
 * the list to its items and then closes the dialog. It then reads the sortable fields of
 * ProductReferenceModel into sortList and applies one sort descriptor, from sortData if present or
 * else from the default field. sortSelected lets the user pick a new field and direction, stores
 * the choice in sortData, and replaces the descriptor. Because sortData outlives each appearance,
 * a chosen sort is reapplied whenever the page returns.
 */
using System;
using Xamarin.Forms;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using Syncfusion.ListView.XForms;
using Syncfusion.DataSource;
using LanneVan.Models;
using LanneVan.Views;

namespace LanneVan.Pages.Management.Products
{
    public partial class ProductReferencesList : ContentPage
    {
        /// <summary>
        /// Runs every time the page is shown, so the view model and its items are rebuilt on each
        /// return to the page.
        /// </summary>
        async protected override void OnAppearing()
        {
            base.OnAppearing();

            LoadingDialogPage progress;

            progress = await Loader.Show("Loading...");

            var viewmodel = new ProductsReferenceModelView();
            this.BindingContext = viewmodel;

            this.lstItems.ItemsSource = viewmodel.Items;

            await progress.Cancel();

            sortList = Utils.GetSortableFields(typeof(Models.ProductReferenceModel));

            // A sort chosen earlier, or the default recorded below, is reapplied in place of
            // looking up the default again.
            if (this.sortData != null)
            {
                lstItems.DataSource.SortDescriptors.Clear();

                ListSortDirection sortingDirection = ListSortDirection.Ascending;

                if (this.sortData.IsDescending)
                    sortingDirection = ListSortDirection.Descending;

                lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
                {
                    PropertyName = this.sortData.FieldName,
                    Direction = sortingDirection
                });
            }
            else
            {
                // Only the first field marked IsDefault is used, and it is saved to sortData. If
                // no field is marked, no descriptor is added and the list keeps its previous
                // descriptors.
                foreach (var item in sortList)
                {
                    if (item.IsDefault)
                    {
                        lstItems.DataSource.SortDescriptors.Clear();

                        lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
                        {
                            PropertyName = item.FieldName,
                            Direction = ListSortDirection.Ascending
                        });

                        this.sortData = item;

                        break;
                    }
                }
            }

            lstItems.RefreshView();
        }

        async private void sortSelected()
        {
            Tellenex.Xam.Dialogs.SortItem result;

            result = await Tellenex.Xam.Dialogs.Sort.ShowRetain(this.sortList, this.sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");

            // A null result means the dialog was cancelled, so sorting and the icon stay as they
            // were.
            if (result != null)
            {
                LoadingDialogPage progress;
                progress = await Tellenex.Xam.Dialogs.Loader.Show("İşleniyor...");

                this.sortData = result;

                // The icon is chosen by exact display text. The three name fields get an
                // alphabetical icon that matches the direction, so "Name" descending shows
                // AlphabeticalSortingEnding. Any other field shows the numeral icon.
                if ((sortData.Text == "Name" || sortData.Text == "Order Name" || sortData.Text == "Shipping Name") && !this.sortData.IsDescending)
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.AlphabeticalSortingStarting;
                else if ((sortData.Text == "Name" || sortData.Text == "Order Name" || sortData.Text == "Shipping Name") && this.sortData.IsDescending)
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.AlphabeticalSortingEnding;
                else
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.NumeralSorting;

                // Clearing first leaves a single descriptor, so a new choice replaces the old
                // order instead of adding to it.
                lstItems.DataSource.SortDescriptors.Clear();

                ListSortDirection sortingDirection = ListSortDirection.Ascending;
                
                if (this.sortData.IsDescending)
                    sortingDirection = ListSortDirection.Descending;

                lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
                {
                    PropertyName = result.FieldName,
                    Direction = sortingDirection
                });

                lstItems.RefreshView();

                await Tellenex.Xam.Dialogs.Loader.Cancel();
            }
        }
    }
}
