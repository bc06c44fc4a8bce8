/*
 * Lists the logged-in user's company employees, leaving out the user themselves, and opens a chat
 * page with whichever employee is selected. OnAppearing loads the list once behind a loading
 * dialog, and the selection handler navigates to ChatPage.
 */
using System;
using System.Linq;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Pages.Common.Chat;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.ContentViews {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminView_Chat : ContentView {
        private EmployeeModelView viewModel;
        /// <summary>
        /// Set only after a full load, so later appearances skip the refresh and dialog.
        /// </summary>
        private bool isLoaded { get; set; }

        public AdminView_Chat() {
            this.InitializeComponent();

            viewModel = new EmployeeModelView(false);
            BindingContext = viewModel;
            this.lstEmployees.SelectionChanged += LstItems_SelectionChanged;
        }

        public async System.Threading.Tasks.Task OnAppearing() {
            await this.loadData();
        }

        private async System.Threading.Tasks.Task loadData() {
            if (!isLoaded) {
                LoadingDialogPage activity = await Loader.Show(MultiLanguage.Translate("Loading"));

                // The view model's AccountID takes the company ID, which RefreshData then loads
                // employees for.
                viewModel.AccountID = App.LoggedUser.CompanyID;
                await viewModel.RefreshData();

                // Finds the logged-in user's own entry; if none matches, the index is negative and
                // nothing is removed.
                var indexOfItemInList = viewModel.Items.IndexOf(viewModel.Items.Where(x => x.ID == App.LoggedUser.AccountID).FirstOrDefault());
                if (indexOfItemInList >= 0)
                    viewModel.Items.RemoveAt(indexOfItemInList);

                this.lstEmployees.SelectedItems.Clear();

                await activity.Cancel();
                isLoaded = true;
            }
        }

        async void LstItems_SelectionChanged(object sender, ItemSelectionChangedEventArgs e) {
            var pushedItem = e.AddedItems;
            // Locates the first added item in the list's data source to read it back as an
            // EmployeeModel.
            var i = Convert.ToInt32(this.lstEmployees.DataSource.Items.IndexOf(pushedItem[0]));
            var selEmployee = (EmployeeModel)this.lstEmployees.DataSource.Items[i];

            await Navigation.PushAsync(new ChatPage(selEmployee));
            // Clears the selection after navigating so the row does not stay selected.
            this.lstEmployees.SelectedItems.Clear();
        }
    }
}
