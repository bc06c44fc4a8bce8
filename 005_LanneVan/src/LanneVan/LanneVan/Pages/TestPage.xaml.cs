/*
 * Diagnostic page that shows the current API address and the logged-in user's name. The name is
 * blank when no one is logged in.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestPage : ContentPage
    {
        public TestPage()
        {
            InitializeComponent();
            lblServer.Text = Statics.ApiUri;
            lblUser.Text = App.LoggedUser?.NameSurname;
        }
    }
}
