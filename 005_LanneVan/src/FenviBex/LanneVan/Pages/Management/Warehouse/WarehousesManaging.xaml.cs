/*
 * Drives a page that shows one of two selectable lists, either the logged user's company employees
 * or the warehouses, and sets up their selection and sorting. InitComponents loads once, guarded
 * by ItemsLoaded. isWH picks which panel is shown and which model is refreshed. It preselects the
 * items already linked (WarehouseData.Keepers or AccountData.AssignedWarehouses) and applies
 * either the remembered sort choice or the field's default sort. The two sort button handlers read
 * the sortable field list and remembered choice that InitComponents stores, and replace the list's
 * sort with the user's pick.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using WIClassLibrary;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Core;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Warehouse
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
   public partial class WarehousesManaging : ContentPage
   {
      public WarehousesManaging()
      {
         // Builds the XAML-declared controls (pnlAcc, pnlWH, lstEmployees, lstWarehouses and the
         // labels) that InitComponents and the sort handlers use; no data is loaded here.
         InitializeComponent();
      }
      
      private async Task InitComponents()
      {
         // ItemsLoaded is set only after a branch finishes, so a completed load makes later calls
         // return at once, while an exception partway leaves the flag false and a later call
         // starts over.
         if (!ItemsLoaded)
         {
            // isWH true shows the employee panel and preselects the current keepers of
            // WarehouseData; false shows the warehouse panel and preselects the warehouses
            // assigned in AccountData.
            if (isWH)
            {
               pnlAcc.IsVisible = true;
               pnlWH.IsVisible = false;
               await Loader.Show(MultiLanguage.Translate ("Loading"));
               accModel.AccountID = App.LoggedUser.CompanyID;
               await accModel.RefreshData();
               lstEmployees.BindingContext = accModel;
               await Loader.Cancel();

               // Exactly one of the list and its empty-message label is visible, switched on the
               // item count after the refresh.
               if (accModel.Items.Count > 0)
               {
                  lblNoTeamMembers.IsVisible = false;
                  lstEmployees.IsVisible = true;
               }
               else
               {
                  lblNoTeamMembers.IsVisible = true;
                  lstEmployees.IsVisible = false;
               }
               if (WarehouseData.Keepers.Count > 0)
               {
                  for (int i = 0; i < WarehouseData.Keepers.Count; i++)
                  {
                     // Single needs each keeper ID to match exactly one loaded employee; a keeper
                     // missing from accModel.Items, or an ID that appears twice, makes it throw
                     // InvalidOperationException and stops the rest of the setup.
                     lstEmployees.SelectedItems.Add(accModel.Items.Single(x => x.ID == WarehouseData.Keepers[i].ID)); 	   
                  }
               }
               sortAccList = Utils.GetSortableFields(typeof(EmployeeModel));
               // A sort chosen earlier takes priority. Otherwise the first field marked IsDefault
               // is applied ascending and remembered; for example, if the second of three fields
               // is default, the loop stops there. With no default field the descriptors are left
               // untouched and sortAccData stays null.
               if (sortAccData != null)
               {
                  lstEmployees.DataSource.SortDescriptors.Clear();
                  var direction = Syncfusion.DataSource.ListSortDirection.Ascending;
                  if (sortAccData.IsDescending)
                     direction = Syncfusion.DataSource.ListSortDirection.Descending;
                  lstEmployees.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
                  {
                     PropertyName = sortAccData.FieldName,
                     Direction = direction
                  });
               }
               else
               {

                  foreach (var item in sortAccList)
                  {
                     if (item.IsDefault)
                     {
                        lstEmployees.DataSource.SortDescriptors.Clear();
                        lstEmployees.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
                        {
                           PropertyName = item.FieldName,
                           Direction = Syncfusion.DataSource.ListSortDirection.Ascending
                        });
                        sortAccData = item;
                        break;
                     }
                  }
               }
            }
            else
            {
               pnlWH.IsVisible = true;
               pnlAcc.IsVisible = false;
               await Loader.Show(MultiLanguage.Translate("Loading"));
               await whModel.RefreshData();
               lstWarehouses.BindingContext = whModel;
               await Loader.Cancel();
               if (whModel.Items.Count > 0)
               {
                  lstWarehouses.IsVisible = true;
                  lblEmpty.IsVisible = false;
               }
               else
               {
                  lstWarehouses.IsVisible = false;
                  lblEmpty.IsVisible = true;
               }
               if (AccountData.AssignedWarehouses.Count > 0)
               {
                  for (int i = 0; i < AccountData.AssignedWarehouses.Count; i++)
                  {
                     // Same exactly-one-match rule as for keepers: every assigned warehouse ID
                     // must appear once in whModel.Items.
                     lstWarehouses.SelectedItems.Add(whModel.Items.Single(x => x.ID == AccountData.AssignedWarehouses[i].ID));	   
                  }
               }
               sortWHList = Utils.GetSortableFields(typeof(WarehouseModel));
               // Same remembered-or-default sort logic as the employee branch, applied to
               // WarehouseModel's sortable fields.
               if (sortWHData != null)
               {
                  lstWarehouses.DataSource.SortDescriptors.Clear();
                  var direction = Syncfusion.DataSource.ListSortDirection.Ascending;
                  if (sortWHData.IsDescending)
                     direction = Syncfusion.DataSource.ListSortDirection.Descending;
                  lstWarehouses.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
                  {
                     PropertyName = sortWHData.FieldName,
                     Direction = direction
                  });
               }
               else
               {
                  foreach (var item in sortWHList)
                  {
                     if (item.IsDefault)
                     {
                        lstWarehouses.DataSource.SortDescriptors.Clear();
                        lstWarehouses.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
                        {
                           PropertyName = item.FieldName,
                           Direction = Syncfusion.DataSource.ListSortDirection.Ascending
                        });
                        sortWHData = item;
                        break;
                     }
                  }
               }
            }
            this.ItemsLoaded = true;
         }
      }

      private async void btnAccSort_Clicked(System.Object sender, System.EventArgs e)
      {
         SortItem item = null;

         // ShowRetain receives the current choice so the dialog starts from it; a null result
         // counts as cancel and leaves sort, icon and list unchanged.
         item = await Sort.ShowRetain(sortAccList, sortAccData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));
         if (item != null)
         {
            await Loader.Show("İşleniyor...");
            sortAccData = item;
            // The icon shows direction only for the three listed display texts, compared against
            // Text rather than FieldName. For example, Text "SurName" with IsDescending true gives
            // SortDown, while any other field gets SortAlt whatever its direction.
            if (((sortAccData.Text == "Name") || (sortAccData.Text == "SurName") || (sortAccData.Text == "Job Title")) && !sortAccData.IsDescending)
               btnAccSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortUp;
            else if (((sortAccData.Text == "Name") || (sortAccData.Text == "SurName") || (sortAccData.Text == "Job Title")) && sortAccData.IsDescending)
               btnAccSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortDown;
            else
               btnAccSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortAlt;

            // Clearing before adding keeps a single active sort; RefreshView then redraws the list
            // in the new order before the loader closes.
            lstEmployees.DataSource.SortDescriptors.Clear();
            var direction = Syncfusion.DataSource.ListSortDirection.Ascending;
            if (sortAccData.IsDescending)
               direction = Syncfusion.DataSource.ListSortDirection.Descending;
            lstEmployees.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
            {
               PropertyName = sortAccData.FieldName,
               Direction = direction
            });
            lstEmployees.RefreshView();

            await Loader.Cancel();
         }
      }

      private async void btnWHSort_Clicked(System.Object sender, System.EventArgs e)
      {
         SortItem item = null;

         // Same flow as the employee sort, but for warehouses, with fixed caption strings passed
         // instead of translated ones.
         item = await Sort.ShowRetain(sortWHList, sortWHData, "Sort" , "Cancel", "Apply", "Artan", "Azalan");
         if (item != null)
         {
            await Loader.Show("İşleniyor...");
            sortWHData = item;
            // Same icon rule as the employee handler, with Name, Address and Type as the
            // direction-showing texts; for example, Type ascending gives SortUp.
            if (((sortWHData.Text == "Name") || (sortWHData.Text == "Address") || (sortWHData.Text == "Type")) && !sortWHData.IsDescending)
               btnWHSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortUp;
            else if (((sortWHData.Text == "Name") || (sortWHData.Text == "Address") || (sortWHData.Text == "Type")) && sortWHData.IsDescending)
               btnWHSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortDown;
            else
               btnWHSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortAlt;

            // Builds the one descriptor from FieldName and IsDescending, then RefreshView makes
            // the new order visible at once.
            lstWarehouses.DataSource.SortDescriptors.Clear();
            var direction = Syncfusion.DataSource.ListSortDirection.Ascending;
            if (sortWHData.IsDescending)
               direction = Syncfusion.DataSource.ListSortDirection.Descending;
            lstWarehouses.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor
            {
               PropertyName = sortWHData.FieldName,
               Direction = direction
            });
            lstWarehouses.RefreshView();

            await Loader.Cancel();
         }
      }
   }
}
