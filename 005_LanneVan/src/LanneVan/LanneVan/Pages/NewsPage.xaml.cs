/*
 * Shows a news list filtered by the logged-in user's group IDs, reloading it each time the page
 * appears. LoadData shows a loading dialog, gathers the group IDs, asks App.RestBridge for news
 * and, on success, binds the result to lstNews. RefreshEmptyStates then switches between the list
 * and the "no news" label based on newsList. Selecting an item opens its details in a dialog.
 */
using System;
using LanneVan.Models;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;
using LanneVan.Pages.ContentViews;
using Tellenex.Xam;
using LanneVan.Models.Request;
using System.Threading.Tasks;
using Tellenex.Xam.Dialogs.Pages;
using Tellenex.Xam.Dialogs.Interfaces;
using Tellenex.Xam.Dialogs.Internals;
using Syncfusion.ListView.XForms;

namespace LanneVan.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewsPage : ContentPage
	{
        /// <summary>
        /// Starts empty so RefreshEmptyStates has a list to count before the first load finishes.
        /// </summary>
        List<NewsModel> newsList = new List<NewsModel>();
		public NewsPage()
		{
			InitializeComponent();

            lstNews.SelectionChanged += LstNews_SelectionChanged;

            // No data is loaded yet, so this shows lblNoNews and hides lstNews.
            RefreshEmptyStates();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not just the first, so returning to the page fetches fresh
            // news.
            await LoadData();
        }

        public async Task LoadData()
        {
            LoadingDialogPage activity = await Loader.Show(MultiLanguage.Translate("Loading"));

            // Stays empty when no user is logged in or the user has no groups, and is still sent
            // in the request.
            List<int> UserGroupIDs = new List<int>();
            if (App.LoggedUser != null)
            {
                if (App.LoggedUser.UserGroupsv2 != null)
                {
                    foreach (UserGroupsModel userGroupsModel in App.LoggedUser.UserGroupsv2)
                    {
                        UserGroupIDs.Add(userGroupsModel.GroupID);
                    }
                }
            }

             RestResponseModel restResponseModel = await App.RestBridge.GetNews(new GetNewsListRequestArgs()
              {
                UserGroupIDs = UserGroupIDs
            });
            // On failure newsList keeps its previous contents, so the empty state reflects the
            // last successful load.
            if (restResponseModel.Success)
            {
                newsList = (List<NewsModel>)restResponseModel.ExpectedObject;
                lstNews.ItemsSource = newsList;
                lstNews.RefreshView();
            }

            RefreshEmptyStates();

            await activity.Cancel();
        }

        private async void LstNews_SelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            var Added = e.AddedItems;
            // Looks up the first newly selected item in the list's data source.
            int index = lstNews.DataSource.Items.IndexOf(Added[0]);
            await ContentViewDialog.Show(new Common_NewsDetailsCV((NewsModel)lstNews.DataSource.Items[index]), "", MultiLanguage.Translate("Button.Close"), "", "", false, false);
            lstNews.SelectedItem = -1;
        }

        private void RefreshEmptyStates()
        {
            if (newsList.Count>0)
            {
                lblNoNews.IsVisible = false;
                lstNews.IsVisible = true;
            }
            else
            {
                lblNoNews.IsVisible = true;
                lstNews.IsVisible = false;
            }

            lstNews.RefreshView();
        }
    }
}
