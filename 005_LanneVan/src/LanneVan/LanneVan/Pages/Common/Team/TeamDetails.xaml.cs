/*
 * Shows one employee's details page: the constructor binds it to the given employee, listens for
 * "team_update" messages that rebind the page to an updated employee, and shows the invite panel
 * only for employees who are invited but not yet joined. The edit button opens the edit page for
 * admins.
 */
using System;
using Tellenex.Xam.Controls;
using LanneVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.Team
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamDetails : ContentPage
    {
        private EmployeeModel Employe { get; set; }

        public TeamDetails(EmployeeModel emp)
        {
            InitializeComponent();
            Employe = emp;
            BindingContext = Employe;
            Title = Employe.GoodName;

            Xamarin.Forms.MessagingCenter.Unsubscribe<Page, EmployeeModel>(this, "team_update");
            Xamarin.Forms.MessagingCenter.Subscribe<Page, EmployeeModel>(this, "team_update", (sender, args) =>
            {
                // Only the bindings change; the Employe field keeps the constructor's employee,
                // and that is what the edit button passes on.
                BindingContext = args;
            });

            if ((emp.IsMMInvited)&&(!emp.IsMMJoined))
            {
                pnlInvite.IsVisible = true;
                lblInviteText1.IsVisible = false;
                lblInviteText2.IsVisible = true;
                // Every "%s" in the label's text becomes the invitation code.
                lblInviteText2.Text = lblInviteText2.Text.Replace("%s", emp.InvitationCode);
                btnInviteToMM.Text = "Resend Invitation Mail";
            }
            else
            {
                pnlInvite.IsVisible = false;
            }
        }

        public async void btnEditClicked(object sender, EventArgs e)
        {
            // Non-admins tapping edit get no navigation.
            if (App.LoggedUser.Account.IsAdmin.Value == true)
                await Navigation.PushAsync(new TeamEdit(Employe));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public async void btnInviteToMM_Clicked(object sender, EventArgs e)
        {
        }
    }
}
