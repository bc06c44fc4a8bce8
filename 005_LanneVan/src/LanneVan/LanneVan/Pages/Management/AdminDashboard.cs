/*
 * A dashboard page that hosts an AdminView_Home and, each time it appears, awaits that view's own
 * OnAppearing.
 */
using LanneVan.Pages.Management.ContentViews;
using Xamarin.Forms;

namespace LanneVan.Pages.Management
{
    public class AdminDashboard : ContentPage
    {
        readonly AdminView_Home view = new AdminView_Home();

        public AdminDashboard()
        {
            Title = MultiLanguage.Translate("Dashboard");
            Content = view;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await view.OnAppearing();
        }
    }
}
