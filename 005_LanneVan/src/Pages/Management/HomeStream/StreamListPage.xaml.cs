/*
 * Lists the records of a StreamModel in a Syncfusion list view, sorts them, and opens
 * StreamManagePage to show or create a record. Each time the page appears, and on each search, the
 * model is filtered behind a loading dialog. The page then shows either the list or an empty
 * label, depending on the item count, and reapplies the current sort. The sortData and sortList
 * fields are shared by these handlers, so a sort the user picks still holds on later reloads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Tellenex.Xam;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Controls.Layouts;
using Tellenex.Xam.Controls.Cells;
using Tellenex.Xam.Controls.Enums;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using Forms9Patch;

using Syncfusion.ListView.XForms;
using Syncfusion.DataSource;

using Newtonsoft.Json;

using LanneVan.Models;
using LanneVan.Models.Enums;
using LanneVan.Services;

using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Extended;

namespace LanneVan.Pages.Management.HomeStream
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StreamListPage : ContentPage
	{
		/// <summary>
		/// Model that Filter fills with Items; DetailView hands it to StreamManagePage.
		/// </summary>
		StreamModel streamView;

		public StreamListPage()
		{
			InitializeComponent();
		}

		public StreamListPage(object view)
		{
			InitializeComponent();
			// A null view casts to null and is replaced below by an empty model, and the back
			// button is shown. A non-null object that is not a StreamModel makes the cast throw.
			streamView = (StreamModel)view;

			if (streamView == null)
			{
				streamView = new StreamModel();
				NavigationPage.SetHasBackButton(this, true);
			}
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();

			LoadingDialogPage loadingDialogPage = await Loader.Show(MultiLanguage.Translate("Loading"));

			// Items must be reloaded before the visibility check below reads its count.
			await streamView.Filter(false);

			// With zero items the list is hidden and lblEmpty is shown in its place.
			if (streamView.Items.Count>0)
			{
				lstItems.IsVisible = true;
				lblEmpty.IsVisible = false;
			}
			else
			{
				lstItems.IsVisible = false;
				lblEmpty.IsVisible = true;
			}

			await loadingDialogPage.Cancel();

			// The sortable fields are rebuilt on every appearance, so the sort dialog always has
			// them.
			sortList = Utils.GetSortableFields(typeof(StreamModel));

			// A sort chosen earlier is reapplied with its direction. Otherwise the first field
			// flagged IsDefault is applied ascending and stored in sortData. If no field is a
			// default, the existing descriptors are left unchanged.
			if (sortData != null)
			{
				lstItems.DataSource.SortDescriptors.Clear();

				ListSortDirection c = ListSortDirection.Ascending;

				if (sortData.IsDescending == true)
				{
					c = ListSortDirection.Descending;
				}

				lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
				{
					PropertyName = sortData.FieldName,
					Direction = c
				});
			}
			else
				foreach (SortItem sort in sortList)
				{
					if (sort.IsDefault == true)
					{
						lstItems.DataSource.SortDescriptors.Clear();

						lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
						{
							PropertyName = sort.FieldName,
							Direction = ListSortDirection.Ascending
						});

						sortData = sort;

						break;
					}
				}

			lstItems.RefreshView();

			// Passes true here, unlike the call in ListFilter.
			NavStack.Clear(this, true);
		}

		private async void filterText_SearchButtonPressed(object sender, EventArgs e)
		{
			await ListFilter();
		}

		/// <summary>
		/// Same steps as OnAppearing, but the using block disposes the loading dialog even if a
		/// step throws.
		/// </summary>
		private async Task ListFilter()
		{
			using (LoadingDialogPage loadingDialogPage = await Loader.Show(MultiLanguage.Translate("Loading")))
			{
				await streamView.Filter(false);

				if (streamView.Items.Count>0)
				{
					lstItems.IsVisible = true;
					lblEmpty.IsVisible = false;
				}
				else
				{
					lstItems.IsVisible = false;
					lblEmpty.IsVisible = true;
				}

				await loadingDialogPage.Cancel();

				sortList = Utils.GetSortableFields(typeof(StreamModel));

				if (sortData != null)
				{
					lstItems.DataSource.SortDescriptors.Clear();

					ListSortDirection c = ListSortDirection.Ascending;

					if (sortData.IsDescending == true)
					{
						c = ListSortDirection.Descending;
					}

					lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
					{
						PropertyName = sortData.FieldName,
						Direction = c
					});
				}
				else
					foreach (SortItem sort in sortList)
					{
						if (sort.IsDefault == true)
						{
							lstItems.DataSource.SortDescriptors.Clear();

							lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
							{
								PropertyName = sort.FieldName,
								Direction = ListSortDirection.Ascending
							});

							sortData = sort;

							break;
						}
					}

				lstItems.RefreshView();

				NavStack.Clear(this);
			}
		}

		async void DetailView()
		{
			// Passes the page's own streamView, not an item read from the tap event.
			await Navigation.PushAsync(new StreamManagePage(streamView));
		}

		async void NewView()
		{
			// With no model the manage page opens for a new record.
			await Navigation.PushAsync(new StreamManagePage());
		}

		SortItem sortData;
		List<SortItem> sortList;

		private async void btnSort_Clicked(object sender, EventArgs e)
		{
			// Opens the dialog with sortData already selected. A null result means the user
			// cancelled, and the current sort is kept.
			SortItem selection = await Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), "Artan", "Azalan");

			if (selection != null)
			{
				// The returned dialog is not kept; Loader.Cancel at the end closes it.
				await Loader.Show("İşleniyor...");

				sortData = selection;

				// Only a selection whose Text is exactly "Product Name" gets a directional icon.
				// Any other field shows the plain sort icon.
				if (sortData.Text == "Product Name" && sortData.IsDescending == false)
				{
					btnSort.Icon = ToolIcon.SortDescending;
				}
				else
					if (sortData.Text == "Product Name" && sortData.IsDescending == true)
				{
					btnSort.Icon = ToolIcon.SortAscending;
				}
				else
				{
					btnSort.Icon = ToolIcon.Sort;
				}

				// Clearing first leaves a single descriptor, so the list is never sorted by two
				// fields at once.
				lstItems.DataSource.SortDescriptors.Clear();

				ListSortDirection c = ListSortDirection.Ascending;

				if (sortData.IsDescending == true)
				{
					c = ListSortDirection.Descending;
				}

				lstItems.DataSource.SortDescriptors.Add(new SortDescriptor
				{
					PropertyName = sortData.FieldName,
					Direction = c
				});

				lstItems.RefreshView();

				await Loader.Cancel();
			}
		}

		private void lstItems_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
		{
			// A tap on any row opens the detail view.
			DetailView();
		}

		private async void btnNew_Clicked(object sender, EventArgs e)
		{
			NewView();
		}
	}
}
