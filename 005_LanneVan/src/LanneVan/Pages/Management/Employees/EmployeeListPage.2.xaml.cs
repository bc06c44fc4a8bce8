/*
 * Sets up and re-sorts the employee list. OnAppearing loads the view model's data only while
 * isLoaded is false, shows either the list or the empty label, and then applies a sort. That sort
 * is the remembered sortData if one exists, otherwise the first default field ascending.
 * OnSortClicked opens a sort dialog seeded with sortList and sortData, then stores the chosen
 * sort, updates the toolbar icon and rebuilds the list's sort descriptors. Both methods share
 * sortList and sortData, and sortList is filled in OnAppearing.
 */
using System;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using LanneVan.BSHandler;
using LanneVan.Models;
using LanneVan.Statics;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Employees
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmployeeListPage : ContentPage
    {
        async void OnSortClicked(System.Object sender, System.EventArgs e)
        {
            var result = await Sort.ShowRetain(
                sortList,
                sortData,
                MultiLanguage.Translate("Dialog.Title.Sort"),
                MultiLanguage.Translate("Button.Cancel"),
                MultiLanguage.Translate("Button.Apply"),
                MultiLanguage.Translate("Button.Ascending"),
                MultiLanguage.Translate("Button.Descending"));
            // A null result leaves the icon, sortData and the list's sorting unchanged.
            if (result != null)
            {
                await Loader.Show("İşleniyor...");
                sortData = result;
                // The icon is chosen from the display Text, not FieldName. For example, "Name"
                // descending gives SortAlphaDesc, while any other field gets the plain Sort icon
                // in either direction.
                if ((result.Text == "Name" || result.Text == "SurName" || result.Text == "Job Title") && !result.IsDescending)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortAlphaAsc;
                }
                else if ((result.Text == "Name" || result.Text == "SurName" || result.Text == "Job Title") && result.IsDescending)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.SortAlphaDesc;
                }
                else
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Sort;
                }
                // Clearing first keeps a single sort key; otherwise each apply would stack another
                // descriptor on top of the earlier ones.
                lstEmployees.DataSource.SortDescriptors.Clear();
                var order = Syncfusion.DataSource.ListSortDirection.Ascending;
                if (sortData.IsDescending == true)
                {
                    order = Syncfusion.DataSource.ListSortDirection.Descending;
                }
                // Sorting itself uses FieldName, the property on the bound items.
                lstEmployees.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = sortData.FieldName, Direction = order });
                lstEmployees.RefreshView();
                await Loader.Cancel();
            }
        }

        async protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!isLoaded)
            {
                var dlg = await Loader.Show(MultiLanguage.Translate("Loading"));

                await viewModel.RefreshData();

                lstEmployees.SelectedItems.Clear();

                BindingContext = viewModel;

                // When the refreshed data is empty, the list is hidden and lblEmpty is shown
                // instead.
                if (viewModel.Items.Count > 0)
                {
                    lblEmpty.IsVisible = false;
                    lstEmployees.IsVisible = true;
                }
                else
                {
                    lblEmpty.IsVisible = true;
                    lstEmployees.IsVisible = false;
                }

                await dlg.Cancel();

                sortList = Utils.GetSortableFields(typeof(EmployeeModel));
                // A sort picked earlier is reapplied in place of the default.
                if (sortData != null)
                {
                    lstEmployees.DataSource.SortDescriptors.Clear();
                    var order = Syncfusion.DataSource.ListSortDirection.Ascending;
                    if (sortData.IsDescending == true)
                    {
                        order = Syncfusion.DataSource.ListSortDirection.Descending;
                    }
                    lstEmployees.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = sortData.FieldName, Direction = order });
                }
                else
                {
                    // Only the first field with IsDefault is applied, and it becomes sortData so
                    // the dialog opens with it selected. If no field is marked default, no
                    // descriptor is added and sortData stays null.
                    foreach (var item in sortList)
                    {
                        if (item.IsDefault)
                        {
                            lstEmployees.DataSource.SortDescriptors.Clear();
                            lstEmployees.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor { PropertyName = item.FieldName, Direction = Syncfusion.DataSource.ListSortDirection.Ascending });
                            sortData = item;
                            break;
                        }
                    }
                }
                lstEmployees.RefreshView();
            }

            // This runs on every appearance, outside the isLoaded check.
            NavStack.Clear(this, true);
        }
    }
}
