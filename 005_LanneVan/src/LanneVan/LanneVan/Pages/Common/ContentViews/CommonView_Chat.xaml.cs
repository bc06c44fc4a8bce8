/*
 * Lists the logged-in user's company colleagues and opens a chat with whichever one is tapped. The
 * host calls OnAppearing; the first call loads the list behind a loading indicator, and later
 * calls do nothing once isLoaded is set.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs;
using LanneVan;
using LanneVan.Models;
using LanneVan.Pages.Common.Chat;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Common.ContentViews
{	
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonView_Chat : ContentView
	{
        /// <summary>
        /// Set only after the whole load finishes, so every later load call is skipped.
        /// </summary>
        bool isLoaded { get; set; }
        EmployeeModelView viewModel;
        
        public CommonView_Chat ()
		{
            InitializeComponent ();
            viewModel = new EmployeeModelView (false);
            BindingContext = viewModel;

            lstEmployees.SelectionChanged += LstItems_SelectionChanged;
        }
        
        public async Task OnAppearing()
        {
            await loadData();
        }

        async Task loadData()
        {
            if (!isLoaded)
            {
                var activity = await Loader.Show(MultiLanguage.Translate("Loading"));

                // Scopes the refresh to the logged user's company.
                viewModel.AccountID = App.LoggedUser.CompanyID;

                await viewModel.RefreshData();
                // rimuco l'utente corrente
                var i = viewModel.Items.IndexOf(viewModel.Items.Where(x => x.ID == App.LoggedUser.AccountID).FirstOrDefault());
                // IndexOf gives -1 when the user is not in the list, since FirstOrDefault then
                // returns null.
                if (i >= 0)
                    viewModel.Items.RemoveAt(i);

                lstEmployees.SelectedItems.Clear();

                await activity.Cancel();

                isLoaded = true;
            }
        }
        
        private async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var selecteditems = e.AddedItems;

            // Only the first added item is used.
            int Index = this.lstEmployees.DataSource.Items.IndexOf(selecteditems[0]);

            var model = (EmployeeModel)this.lstEmployees.DataSource.Items[Index];

            await this.Navigation.PushAsync(new ChatPage(model));

            // Clearing the selection lets the same row be tapped again later.
            this.lstEmployees.SelectedItems.Clear();
        }
    }
}
