/*
 * Shows the activity stream: on appearing, it sets the stream model's account and count behind a
 * loading overlay, then binds and sizes the list.
 */
using System;
using LanneVan.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LanneVan.Models;
using Microsoft.AppCenter.Crashes;
using Tellenex.Xam.Controls;
using LanneVan.CustomControls;
using Syncfusion.ListView.XForms;
using Tellenex.Xam.Dialogs;

namespace LanneVan.Pages.Management
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AdminActivitiyLog : ContentPage
	{
		AdminStreamModelView adminStream = new AdminStreamModelView(false);
		public AdminActivitiyLog ()
		{
			InitializeComponent ();
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			var loaderPage = await Loader.Show("Loading...");
			// The account ID comes from the logged user's CompanyID.
			adminStream.AdminAccountID = App.LoggedUser.CompanyID;
			adminStream.TopCount = 0;
			await loaderPage.Cancel();
			lstStream.ItemsSource = adminStream.Items;
			var itemCount = adminStream.Items.Count;
			// Height is itemCount × (ItemSize + top + bottom spacing), so 3 items of size 50 with
			// spacing 5 and 5 give 180.
			lstStream.HeightRequest = (lstStream.ItemSize * itemCount) + (lstStream.ItemSpacing.Bottom * itemCount) + (lstStream.ItemSpacing.Top * itemCount);
			lstStream.RefreshView();
		}
	}
}
