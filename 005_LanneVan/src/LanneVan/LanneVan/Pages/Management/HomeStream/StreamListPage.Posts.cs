/*
 * Lists stream entries from an AdminStreamModelView, which is the page's binding context. The
 * entries reload each time the page appears, are filtered by search text and can be re-sorted from
 * a dialog. Text changes remember the sending search bar and reattach FilterContacts to the list's
 * data source, which reads that bar for every item. Sorting offers two column choices and reloads
 * the data sorted by the chosen column.
 */
#region using
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Essentials;

using Tellenex.Xam.Dialogs;

using LanneVan;
using LanneVan.Views;
using Tellenex.Xam.Core;
using Tellenex.Xam.Controls;
using LanneVan.Models;

#endregion

namespace LanneVan.Pages.Management.HomeStream
{
	public partial class StreamListPage : ContentPage
	{
		SortItem sortData { get; set; }
		AdminStreamModelView streamView = new AdminStreamModelView(false);
		
		List<SortItem> sortList = new List<SortItem>();
		SearchBar searchBar;

		public StreamListPage ()
		{
			InitializeComponent ();
			BindingContext = streamView;
		}

		#region lifecicle events
		protected async override void OnAppearing()
		{
			// A full refresh happens when the stored "LastStreamRefresh" value differs from
			// today's short date string, including when nothing is stored (default ""); otherwise
			// data is appended. No code here writes that preference.
			if (Preferences.Get("LastStreamRefresh", "") != DateTime.Now.ToShortDateString())
				await streamView.StreamModels.BindRemoteData(AppConstants.mode.refresh);
			else
				await streamView.StreamModels.BindRemoteData(AppConstants.mode.append);

			base.OnAppearing();
		}
		#endregion
		#region filteringEvents
		void OnFilterTextChanged(object sender, TextChangedEventArgs e)
		{
			// Kept in a field because FilterContacts reads its text for each item during
			// RefreshFilter.
			searchBar = sender as SearchBar;

			if (lstItems.DataSource != null)
			{
				lstItems.DataSource.Filter = FilterContacts;
				lstItems.DataSource.RefreshFilter();
			}
		}

		bool FilterContacts(object obj)
		{

			// With no search bar or text, every item passes.
			if (searchBar == null || searchBar.Text == null)
				return true;

			var serviceContract = obj as StreamModel;

			// Items with a product name match on either product name or content; the others match
			// on content only. Both checks ignore case through ToLower, so "Ord" matches the
			// content "new order".
			if (!string.IsNullOrEmpty(serviceContract.ProductName))
			{
				if (serviceContract.ProductName.ToLower().Contains(searchBar.Text.ToLower()))
					return true;
				else if (serviceContract.StreamContent.ToLower().Contains(searchBar.Text.ToLower()))
					return true;
				else
					return false;
			}
			else
			{
				if (serviceContract.StreamContent.ToLower().Contains(searchBar.Text.ToLower()))
					return true;
				else
					return false;
			}
		}
		#endregion
		public async void btnNew_Clicked(object Sender, EventArgs e)
        {
            await Navigation.PushAsync(new NewStreamPage());
        }
        
        private void btnSort_Clicked(object sender, EventArgs e)
        {
			DoSort(new object(), new EventArgs());
        }

		async void DoSort(object sender, EventArgs e)
		{
			// The choices are built and the dialog shown only while the button is empty.
			if (btnSort.IsEmpty)
			{
				btnSort.MaxWidth = 100;
				sortList.Add(new SortItem { ColumnName = "status_id", ImageFileName = "sortby.png", Label = "Stato", SortDirection = SortOrder.Descending }) ;
				sortList.Add(new SortItem { ColumnName = "date", ImageFileName = "sortby.png", Label = "Data", SortDirection = SortOrder.Descending});
				
				SortData result = await this.DisplaySortDialog(Strings.Sort, Strings._continue, Strings.Cancel, sortList);
				if (!result.Cancelled)
				{
					sortData = result.Data;

					// The chosen direction, cast to int, is used both for the button's SortMode
					// and for SortData.
					int filter = (int)sortData.SortDirection;
					btnSort.ImageSource = "sortby.png";
					btnSort.Text = sortData.Label;
					btnSort.SortMode = filter;
					await streamView.StreamModels.SortData(sortData.ColumnName, filter, AppConstants.mode.refresh);
				}
			}

		}
	}



}
