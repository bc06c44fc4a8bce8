/*
 * Reloads the order and other product lists behind a loader when the page appears, adds the
 * order's products to the tender when an order is set, refreshes the tender list, then sorts the
 * other-products list. OnAppearing and the sort button share sortList and sortData, so a sort the
 * user picks is applied again each time the page reappears.
 */
using System;
using Newtonsoft.Json;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using Tellenex.Xam.Dialogs.SelectionBox;
using Syncfusion.XForms.TabView;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Models;
using LanneVan.Views;
using DecimalEntry = Tellenex.Xam.Controls.DecimalEntry;
using Syncfusion.DataSource;

namespace LanneVan.Pages.Management.Tender
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddTenderStep2 : ContentPage
    {
        /// <summary>
        /// Static, so every instance of this page shares one tender product view and its contents.
        /// </summary>
        private static AdminTenderProductsModelView tenderSelectedProductsView = new AdminTenderProductsModelView(false);

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var loadingPopup = await Loader.Show("Loading...");

            await orderProductsView.RefreshData();

            await otherProductsView.RefreshData();

            // Runs only after both lists have reloaded, so the order's products are merged into
            // fresh data.
            if (OrderModel != null)
                AddOrderProductsToTender();

            await loadingPopup.Cancel();

            RefreshTenderProducts();

            // Rebuilt on every appearance from the sortable fields of ProductModel, and used as
            // the choices in the sort dialog.
            sortList = Utils.GetSortableFields(typeof(ProductModel));

            // A sort chosen earlier is reapplied, so returning to the page keeps the user's order.
            if (sortData != null)
            {
                lstOtherProducts.DataSource.SortDescriptors.Clear();

                var sortDirection = ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    sortDirection = ListSortDirection.Descending;

                lstOtherProducts.DataSource.SortDescriptors.Add(new SortDescriptor
                {
                    PropertyName = sortData.FieldName,
                    Direction = sortDirection
                });
            }
            else
            {
                // The break makes the first default field win; if no field is default, no sort
                // descriptor is added and sortData stays null.
                foreach (var item in sortList)
                {
                    if (item.IsDefault)
                    {
                        lstOtherProducts.DataSource.SortDescriptors.Clear();
                        lstOtherProducts.DataSource.SortDescriptors.Add(new SortDescriptor
                        {
                            PropertyName = item.FieldName,
                            Direction = ListSortDirection.Ascending
                        });

                        sortData = item;
                        break;
                    }
                }
            }

            lstOtherProducts.RefreshView();
        }

        private async void Sort_Button_Clicked(object sender, EventArgs e)
        {
            var sortItem = await Sort.ShowRetain(sortList, sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");

            // A null result means the dialog was dismissed, so the current sort and icon are left
            // as they are.
            if (sortItem == null)
                return;

            var loader = await Loader.Show("İşleniyor...");

            sortData = sortItem;

            // Text fields get a directional arrow: for example "Color" descending shows ArrowDown,
            // while any field not in this list shows the generic sort icon.
            if ((sortData.Text == "Name" || sortData.Text == "Order Name" || sortData.Text == "Shipping Name" || sortData.Text == "Brand Name"
                       || sortData.Text == "Color" || sortData.Text == "Model Name" || sortData.Text == "Part Type" || sortData.Text == "SubModel Name"
                       || sortData.Text == "Category") && !sortData.IsDescending)
            {
                btnSort.Icon = ToolIcon.ArrowUp;
            }
            else if ((sortData.Text == "Name" || sortData.Text == "Order Name" || sortData.Text == "Shipping Name" || sortData.Text == "Brand Name"
                       || sortData.Text == "Color" || sortData.Text == "Model Name" || sortData.Text == "Part Type" || sortData.Text == "SubModel Name"
                       || sortData.Text == "Category") && sortData.IsDescending)
            {
                btnSort.Icon = ToolIcon.ArrowDown;
            }
            else
            {
                btnSort.Icon = ToolIcon.Sort;
            }

            // Cleared first so that exactly one descriptor, the newly chosen field, drives the
            // order.
            lstOtherProducts.DataSource.SortDescriptors.Clear();

            var sortDirection = ListSortDirection.Ascending;
            if (sortData.IsDescending)
                sortDirection = ListSortDirection.Descending;

            lstOtherProducts.DataSource.SortDescriptors.Add(new SortDescriptor
            {
                PropertyName = sortData.FieldName,
                Direction = sortDirection
            });

            // Redraws the list so the new descriptor takes effect before the loader closes.
            lstOtherProducts.RefreshView();

            await Loader.Cancel();
        }
    }
}
