/*
 * Loads the company's employees into a sortable list and lets the user change the sort order.
 * LoadData fetches the data once, shows either the list or a no-members label, then applies a
 * sort. It reuses a previously chosen sort, or else the first field marked as default. The sort
 * button opens a dialog and applies the chosen field and direction. It also sets the toolbar icon,
 * which shows the direction only for the three text fields it checks by name.
 */
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using P42.Utils;
using Rg.Plugins.Popup.Services;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace LanneVan.Pages.Common.Team
{
    public partial class TeamList : ContentPage
    {
        async Task LoadData(bool refresh = false)
        {
            // The whole load is skipped once isLoaded is true, so repeated calls do nothing until
            // that flag is reset.
            if (!isLoaded)
            {
                LoadingDialogPage loadingDialog = await Loader.Show(MultiLanguage.Translate("Loading"));

                // The account must be set before RefreshData, since the fetch runs for this
                // company.
                viewModel.AccountID = App.LoggedUser.CompanyID;
                await viewModel.RefreshData();

                lstEmployees.SelectedItems.Clear();
                // An empty result hides the list and shows the label instead, so only one of the
                // two is ever visible.
                if (viewModel.Items.Count > 0)
                {
                    lblNoTeamMembers.IsVisible = false;
                    lstEmployees.IsVisible = true;
                }
                else
                {
                    lblNoTeamMembers.IsVisible = true;
                    lstEmployees.IsVisible = false;
                }

                await loadingDialog.Cancel();

                sortList = Utils.GetSortableFields(typeof(EmployeeModel));
                // A sort kept from earlier is reapplied to the fresh data. Without one, the first
                // default field sorts ascending and becomes sortData. If no field is a default, no
                // sort is applied and sortData stays null.
                if (sortData != null)
                {
                    lstEmployees.DataSource.SortDescriptors.Clear();

                    ListSortDirection dir = ListSortDirection.Ascending;
                    // Only an explicit true gives descending; any other value sorts ascending.
                    if (sortData.IsDescending == true) dir = ListSortDirection.Descending;
                    lstEmployees.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = dir });

                }
                else
                {
                    foreach (SortItem item in sortList)
                    {
                        if (item.IsDefault)
                        {
                            lstEmployees.DataSource.SortDescriptors.Clear();

                            lstEmployees.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = item.FieldName, Direction = ListSortDirection.Ascending });
                            sortData = item;
                            break;
                        }
                    }
                }
                isLoaded = true;
            }
        }
        private async void btnSort_clicked(object sender, EventArgs e)
        {
            SortItem tmp = await Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));

            // A null result leaves the current sort and icon unchanged.
            if (tmp != null)
            {
                LoadingDialogPage loadingDialog = await Loader.Show("İşleniyor...");
                sortData = tmp;

                // For example, Name with IsDescending false gives the A-to-Z icon, and true gives
                // Z-to-A. Any other field gets the generic sort icon.
                if ((sortData.Text == "Name" || sortData.Text == "SurName" || sortData.Text == "Job Title") && sortData.IsDescending == false)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.CircleAToZ;
                }
                else if ((sortData.Text == "Name" || sortData.Text == "SurName" || sortData.Text == "Job Title") && sortData.IsDescending == true)
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.CircleZToA;
                }
                else
                {
                    btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Sort;
                }

                lstEmployees.DataSource.SortDescriptors.Clear();
                ListSortDirection dir = ListSortDirection.Ascending;
                if (sortData.IsDescending == true) dir = ListSortDirection.Descending;
                lstEmployees.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = dir });

                // Redraws the list so the new sort order shows at once.
                lstEmployees.RefreshView();

                await Loader.Cancel();
            }

        }
    }
}
