/*
 * Shows a logged-in supplier's home screen: a header with the user's name, company and avatar, and
 * a list of stream items held by one shared SupplierStreamModelView. OnAppearing sets the company
 * ID on that model, loads it, binds the list and sizes it to fit. Pull-to-refresh reloads the same
 * model. Selecting an item turns its stored JSON into a model picked by item type and pushes the
 * matching details page.
 */
using LanneVan.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Supplier.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SupplierView_Home : ContentView
	{
		private SupplierStreamModelView supplierStream = new SupplierStreamModelView(false);

		public SupplierView_Home()
		{
			InitializeComponent();

			// The header is filled only when a user is logged in; otherwise the labels and image
			// keep their XAML defaults.
			if (App.LoggedUser != null)
			{
				lblUser.Text = App.LoggedUser.Account.GoodName;
				if (!string.IsNullOrEmpty(App.LoggedUser.CompanyName))
					lblCompanyName.Text = $"({App.LoggedUser.CompanyName})";

				circImage.Source = new UriImageSource
				{
					Uri = LanneVan.Helpers.Gravatar.GetImageUrl(App.LoggedUser.Email, 128),
					CachingEnabled = true,
				};
			}

			lstStream.SelectionChanged += LstStream_SelectionChanged;
		}

		private async void PullToRefresh_Refreshing(object sender, EventArgs e)
		{
			pullToRefresh.IsRefreshing = true;
			// The spinner stays on for at least two seconds before the reload starts.
			await Task.Delay(2000);
			await supplierStream.RefreshData();
			// The spinner state is taken from the model after the reload, so it stops only if the
			// model reports it is no longer refreshing.
			pullToRefresh.IsRefreshing = supplierStream.IsRefreshing;
		}

		public async Task OnAppearing()
		{
			supplierStream.SupplierAccountID = App.LoggedUser.CompanyID;
			await supplierStream.RefreshData();
			lstStream.ItemsSource = supplierStream.Items;
			// Bottom and Top ItemSpacing added here to keep consistent spacing for all items
			int itemCount = supplierStream.Items.Count;
			// Each item counts its size plus top and bottom spacing: 4 items of size 60 with
			// spacing 5 and 5 give 240 + 20 + 20 = 280.
			lstStream.HeightRequest = (lstStream.ItemSize * itemCount) + (lstStream.ItemSpacing.Bottom * itemCount) + (lstStream.ItemSpacing.Top * itemCount);
			lstStream.RefreshView();
        }

		private async void LstStream_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
		{
			var items = e.AddedItems;
			// Only the first added item is used; it is looked up in the data source to get the
			// stored stream model.
			int index = (lstStream.DataSource.Items as IList<object>).IndexOf(items[0]);
			var actualItem = (LanneVan.Models.SupplierStreamModel)(lstStream.DataSource.Items as IList<object>)[index];
			lstStream.SelectedItems.Clear();
			// Invite and Tender both deserialize to InvestingModel; any other item type opens no
			// page.
			switch (actualItem.ItemType)
			{
				case LanneVan.Models.StreamItemType.Invite:
                    var invitingModel = Newtonsoft.Json.JsonConvert.DeserializeObject<LanneVan.Models.InvestingModel>(actualItem.actualObjectJson);
										await Navigation.PushAsync(new Invites(invitingModel), false);
					break;
				case LanneVan.Models.StreamItemType.Tender:
					var tenderModel = Newtonsoft.Json.JsonConvert.DeserializeObject<LanneVan.Models.InvestingModel>(actualItem.actualObjectJson);

					await Navigation.PushAsync(new TenderDetails(tenderModel), false);
					break;
				case LanneVan.Models.StreamItemType.Order:
					var orderModel = Newtonsoft.Json.JsonConvert.DeserializeObject<LanneVan.Models.InvestingOrdersModel>(actualItem.actualObjectJson);

					await Navigation.PushAsync(new TenderOrderDetails(orderModel), false);
					break;
				case LanneVan.Models.StreamItemType.Sample:
					var sampleModel = Newtonsoft.Json.JsonConvert.DeserializeObject<LanneVan.Models.InvestingSamplesModel>(actualItem.actualObjectJson);
                    await Navigation.PushAsync(new SampleRequestDetails(sampleModel), false);
					break;

			}
		}
	}
}
