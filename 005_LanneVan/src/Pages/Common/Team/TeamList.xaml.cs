/*
 * Runs the team page for one superior's employees and handles its sort, filter and invite actions.
 * The constructor binds the page to itself, stores the superior, sets the title, starts with an
 * empty Items list and then loads settings. Sorting resets the current order and filter, opens a
 * sorting page and reloads employees when that page applies. Filtering and closing the sorting
 * page refresh the layout through SetLayout. Inviting reloads the list once the invite page
 * disappears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Core.Extensions;
using Microsoft.AppCenter.Crashes;
using LanneVan.Extensions;
using LanneVan.Models;
using LanneVan.Resources.Strings;
using LanneVan.Services;
using P42.Utils.Acr;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Shapes;
using Tellenex.Xam.Controls;
using Forms9Patch;
using LanneVan.Behaviors;
using Tellenex.Xam.Controls.Methods;

namespace LanneVan.Pages.Common.Team
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamList
    {
        #region Constructors

        public TeamList(Employee superior)
        {
            InitializeComponent();
            // Binding to the page itself lets the XAML bindings read this class's own properties.
            BindingContext = this;

            _superior = superior;
            Title = DataDisplayHelper.GetTeamPronoun(_superior, _isContinuedEducation);
            Items = new List<Employee>();
            LoadSettings();
        }

        #endregion Constructors


        #region Event Handlers

        public async void btnSort_Clicked(object sender, EventArgs e)
        {
            "Team List Sort Performed".Properties().LogEvent();

            // Resets to last-name ascending and clears the filter text and the list's sorting
            // before the options page opens, so sorting starts from a known state.
            LV_SortBy = Enums.ListViewSorting.LastName_ASC;
            filterText.Text = string.Empty;
            lstEmployees.SortComparer = null;
            lstEmployees.SortingOptions.Clear();

            ListViewSortingPage orderPage = new ListViewSortingPage("single") { Title = "Sorting Options" };
            orderPage.Close += (s, _) => Sorting_Close(s);
            orderPage.Apply += (s, _) => OrderPage_Apply(s);

            await Navigation.PushAsync(orderPage);
        }

        public async void OrderPage_Apply(object sender)
        {
            // Reloads the same superior's employees so the chosen order takes effect, and only
            // then refreshes the layout.
            await LoadEmployees(_superior);
            SetLayout?.Invoke();
        }
        public void Sorting_Close(object sender)
        {
            SetLayout?.Invoke();
        }

        public async void OnFilterTextChanged(object sender, TextChangedEventArgs e)
        {
            if(!_isExpanded)
                SetLayout.Invoke(false);
            // Items are cast to IDataItem for the filter manager, and whether any match is passed
            // to SetLayout.
            var filteredItems = await _itemsManagement.Filter(Items.Select(X => X as IDataItem).ToList(), e.NewTextValue);
            lstEmployees.SelectedValue = null;

            SetLayout?.Invoke(filteredItems.Any());
        }

        public async void btnInvite_Clicked(object sender, EventArgs e)
        {
            "Team List Invite Performed".Properties().LogEvent();

            var invitePage = new InviteEmployeesPage(_superior, canEdit);
            // Reloads with true after the invite page closes, so changes made there show in the
            // list.
            invitePage.Disappearing += async (s, o) => await LoadEmployees(_superior, true); 
            await Navigation.PushAsync(invitePage);
        }
        #endregion Event Handlers
    }
}
