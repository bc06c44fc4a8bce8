/*
 * Loads the team list once and sorts it. loadData returns early after a completed run, fetches
 * employees for the logged user's company under a loader, shows either the empty label or the
 * list, and reapplies any remembered sort. DoSort stores a chosen field and direction and
 * re-sorts.
 */
using System;
using System.Threading.Tasks;
using LanneVan.Models;
using Syncfusion.DataSource;
using Tellenex.Xam.Dialogs;

namespace LanneVan.Pages.Common.Team
{
    public partial class TeamList
    {
        async Task loadData()
        {
            if (isLoaded)
                return;
            var activity = await Loader.Show(MultiLanguage.Translate("Loading"));
            viewModel.AccountID = App.LoggedUser.CompanyID;
            await viewModel.RefreshData();
            await activity.Cancel();
            sortList = Utils.GetSortableFields(typeof(EmployeeModel));
            lblNoTeamMembers.IsVisible = viewModel.Items.Count == 0;
            lstEmployees.IsVisible = viewModel.Items.Count > 0;
            // No default field is picked here, so until the user sorts, the list keeps its fetched
            // order.
            if (sortData != null)
                ApplySort();
            // Set only at the end, so a run that throws before here is repeated on the next call.
            isLoaded = true;
        }

        async void DoSort(object sender, EventArgs e)
        {
            var result = await Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));
            if (result == null)
                return;
            sortData = result;
            ApplySort();
        }

        void ApplySort()
        {
            lstEmployees.DataSource.SortDescriptors.Clear();
            lstEmployees.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = sortData.IsDescending ? ListSortDirection.Descending : ListSortDirection.Ascending });
            lstEmployees.RefreshView();
        }
    }
}
