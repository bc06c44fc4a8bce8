/*
 * Lists the suppliers and the suppliers already picked for a tender, and lets the user sort the
 * first list. On each appearance the page reloads the supplier data behind a loader, binds both
 * lists and applies a sort: either the one chosen earlier or the default field of AccountModel.
 * The sort button opens a dialog, and the choice is stored in sortData so that later appearances
 * apply it again.
 */
using System;
using System.Timers;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Behaviors.Custom;
using LanneVan.Models;
using LanneVan.Popups;
using LanneVan.Views;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Tender
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
   public partial class AddTenderStep3 : ContentPage
   {

      /// <summary>
      /// Static, so every AddTenderStep3 instance and every visit binds to the same
      /// selected-supplier list.
      /// </summary>
      private static AdminSupplierListModelView selectedSupplierList = new AdminSupplierListModelView(false);


      protected override async void OnAppearing()
      {
         base.OnAppearing();

         RefreshEmptyStates();

         // The returned handle is used to close the loader once both lists are bound.
         var pageLoading = await Loader.Show("Loading...");

         await supplierList.RefreshData();

         // Bound only after RefreshData has finished, so the view shows the reloaded data.
         lstSuppliers.BindingContext = supplierList;
         lstSuppliers.RefreshView();

         lstTenderSuppliers.BindingContext = AddTenderStep3.selectedSupplierList;

         await pageLoading.Cancel();

         sortList = LanneVan.Utils.GetSortableFields(typeof(AccountModel));

         // Once a sort is saved, it is reapplied. If no sort is saved and no field is flagged
         // IsDefault, sortData stays null and the existing descriptors are kept.
         if (sortData != null)
         {
            lstSuppliers.DataSource.SortDescriptors.Clear();

            ListSortDirection sortDirection = ListSortDirection.Ascending;

            if (sortData.IsDescending)
            {
               sortDirection = ListSortDirection.Descending;
            }

            lstSuppliers.DataSource.SortDescriptors.Add(new SortDescriptor
            {
               PropertyName = sortData.FieldName,
               Direction = sortDirection
            });
         }
         else
         {
            foreach (var item in sortList)
            {
               if (item.IsDefault == true)
               {
                  lstSuppliers.DataSource.SortDescriptors.Clear();
                  lstSuppliers.DataSource.SortDescriptors.Add(new SortDescriptor
                  {
                     PropertyName = item.FieldName,
                     Direction = ListSortDirection.Ascending
                  });
                  // Storing the default means later appearances take the branch that reapplies the
                  // saved sort.
                  sortData = item;
                  break;
               }
            }
         }

         lstSuppliers.RefreshView();

      }

      private async void BtnSort_OnTapped(object sender, System.EventArgs e)
      {
         var result = await Sort.ShowRetain(sortList, sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");
         // A null result means the dialog was dismissed, and nothing changes.
         if (result != null)
         {
            var pageLoading = await Loader.Show("İşleniyor...");

            sortData = result;

            // Only Name, SurName and Job Title show a direction icon. For example, Name descending
            // shows SortDesc, while any other field shows the plain Sort icon in either direction.
            if ((sortData.Text == "Name" || sortData.Text == "SurName" || sortData.Text == "Job Title") && sortData.IsDescending == false)
            {
               btnSort.Icon = ToolIcon.SortAsc;
            }
            else if ((sortData.Text == "Name" || sortData.Text == "SurName" || sortData.Text == "Job Title") && sortData.IsDescending == true)
            {
               btnSort.Icon = ToolIcon.SortDesc;
            }
            else
            {
               btnSort.Icon = ToolIcon.Sort;
            }

            // Cleared so the new choice replaces the previous descriptor instead of adding a
            // second sort key.
            lstSuppliers.DataSource.SortDescriptors.Clear();

            ListSortDirection sortDirection = ListSortDirection.Ascending;

            if (sortData.IsDescending)
            {
               sortDirection = ListSortDirection.Descending;
            }

            lstSuppliers.DataSource.SortDescriptors.Add(new SortDescriptor
            {
               PropertyName = sortData.FieldName,
               Direction = sortDirection
            });

            lstSuppliers.RefreshView();
            await Loader.Cancel();
         }
      }
   }
}
