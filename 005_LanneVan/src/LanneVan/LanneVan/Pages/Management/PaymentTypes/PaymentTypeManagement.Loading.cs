/*
 * Loads the payment types once, shows either the list or an empty-state label, and sorts the list,
 * then lets the user change that sort through a dialog. InitializeFunctionOf fills sortList and
 * picks the starting sort. goSort passes sortList and the current sortData to the sort dialog and
 * applies the result to the list. Only the ItemsLoaded flag and the sortList and sortData fields
 * carry state between the two methods.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.PaymentTypes
{
    public partial class PaymentTypeManagement : ContentPage
    {
        /// <summary>
        /// The body runs only while ItemsLoaded is false, and the flag is set at the end, so later
        /// calls do nothing once a load has finished.
        /// </summary>
        private async Task InitializeFunctionOf()
        {
            if (!ItemsLoaded)
            {
                await Loader.Show(MultiLanguage.Translate("Loading"));
                await modelView.RefreshData();
                // BindingContext is assigned after RefreshData completes, so bindings first see
                // the loaded items.
                BindingContext = modelView;
                if (modelView.Items.Count > 0)
                {
                    lblEmpty.IsVisible = false;
                    lstItems.IsVisible = true;
                }
                else
                {
                    lblEmpty.IsVisible = true;
                    lstItems.IsVisible = false;
                }
                await Loader.Cancel();

                sortList = Utils.GetSortableFields(typeof(PaymentTypesModel));
                // A sortData kept from earlier is applied again with its own direction; otherwise
                // the first field in sortList marked IsDefault is applied ascending. If no field
                // is marked default, the list keeps its existing descriptors and sortData stays
                // null.
                if (sortData != null)
                {
                    lstItems.DataSource.SortDescriptors.Clear();
                    Syncfusion.DataSource.ListSortDirection sortDirection = Syncfusion.DataSource.ListSortDirection.Ascending;
                    if (sortData.IsDescending)
                        sortDirection = Syncfusion.DataSource.ListSortDirection.Descending;
                    lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
                    {
                        PropertyName = sortData.FieldName,
                        Direction = sortDirection
                    });
                }
                else
                {
                    foreach (var itemSort in sortList)
                    {
                        if (itemSort.IsDefault)
                        {
                            lstItems.DataSource.SortDescriptors.Clear();
                            lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
                            {
                                PropertyName = itemSort.FieldName,
                                Direction = Syncfusion.DataSource.ListSortDirection.Ascending
                            });

                            // Keeping the default as sortData lets goSort show it as the current
                            // choice in the dialog.
                            sortData = itemSort;
                            break;
                        }
                    }
                }
                lstItems.RefreshView();
                ItemsLoaded = true;
            }
        }

        /// <summary>
        /// Browse for sorting
        /// </summary>
        private async void goSort()
        {
            // A null result means the dialog was cancelled, and the list and icon are left
            // unchanged.
            SortItem sort = await Tellenex.Xam.Dialogs.Sort.ShowRetain(
                                    sortList,
                                    sortData,
                                    MultiLanguage.Translate("Dialog.Title.Sort"),
                                    MultiLanguage.Translate("Button.Cancel"),
                                    MultiLanguage.Translate("Button.Apply"),
                                    MultiLanguage.Translate("Button.Ascending"),
                                    MultiLanguage.Translate("Button.Descending")
                                    );
            if (sort != null)
            {
                await Loader.Show("İşleniyor...");

                sortData = sort;

                // The icon is Asc or Desc only when the chosen item's Text is "Name"; for any
                // other field it is the generic Sort icon. The descriptor below uses FieldName,
                // not Text.
                if (sortData.Text == "Name" && sortData.IsDescending == false)
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Asc;
                else if (sortData.Text == "Name" && sortData.IsDescending == true)
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Desc;
                else
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Sort;

                // Clearing before adding keeps a single sort descriptor active.
                lstItems.DataSource.SortDescriptors.Clear();
                Syncfusion.DataSource.ListSortDirection sortDirection = Syncfusion.DataSource.ListSortDirection.Ascending;
                if (sortData.IsDescending)
                    sortDirection = Syncfusion.DataSource.ListSortDirection.Descending;
                lstItems.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
                {
                    PropertyName = sortData.FieldName,
                    Direction = sortDirection
                });
                // The new order is applied while the loader is still showing.
                lstItems.RefreshView();
                await Loader.Cancel();
            }
        }
    }
}
