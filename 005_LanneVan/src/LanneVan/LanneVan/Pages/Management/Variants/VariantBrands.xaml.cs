/*
 * Shows a list of brands that the user can search, sort, edit and add to. Each time the page
 * appears, LoadData refreshes the model view, switches between the list and an empty label, and
 * reapplies the current or default sort to the Syncfusion data source. Picking a row opens an edit
 * dialog and replaces the matching item in place, while adding an item reloads everything. The
 * sort choice, stored in sortData, and the search bar captured from text changes are shared
 * between the loader, the filter predicate and the sort dialog.
 */
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Pages.Management.ContentViews;
using LanneVan.Views;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LanneVan.Pages.Management.Variants
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VariantBrands : ContentPage
	{
		/// <summary>
		/// Supplies the bound Items collection that the list shows and that edits write back into.
		/// </summary>
		BrandsModelView modelView = null;
		/// <summary>
		/// Captured from the latest text-change event so that SearchItems can read the current
		/// search text.
		/// </summary>
		SearchBar searchBar;

		/// <summary>
		/// Current sort choice, kept between reloads so LoadData reapplies it instead of the
		/// default.
		/// </summary>
		SortItem sortData { get; set; } = null;
		List<SortItem> sortList { get; set; } = new List<SortItem>();

		public VariantBrands()
		{
			InitializeComponent();
			modelView = new BrandsModelView(false);
			this.BindingContext = modelView;
			lstItems.SelectionChanged += LstItems_SelectionChanged;
		}

		/// <summary>
		/// Runs on every appearance, so returning to the page refetches the data and reapplies the
		/// sort.
		/// </summary>
		protected override async void OnAppearing()
		{
			base.OnAppearing();
			await LoadData();
		}

		private async Task LoadData()
		{
			var loader = await Tellenex.Xam.Dialogs.Loader.Show(MultiLanguage.Translate("Loading"));
			await modelView.RefreshData();
			await loader.Cancel();

			// An empty result hides the list and shows lblEmpty instead.
			if (modelView.Items.Count > 0)
			{
				lstItems.IsVisible = true;
				lblEmpty.IsVisible = false;
			}
			else
			{
				lstItems.IsVisible = false;
				lblEmpty.IsVisible = true;
			}

			sortList = LanneVan.Utils.GetSortableFields(typeof(BrandModel));

			// A sort the user already chose wins over the default and keeps its direction.
			if (sortData != null)
			{
				lstItems.DataSource.SortDescriptors.Clear();

				Syncfusion.DataSource.ListSortDirection lsd = Syncfusion.DataSource.ListSortDirection.Ascending;
				if (sortData.IsDescending)
				{
					lsd = Syncfusion.DataSource.ListSortDirection.Descending;
				}
				lstItems.DataSource.SortDescriptors.Add(new SortDescriptor() { PropertyName = sortData.FieldName, Direction = lsd });
			}
			else
			{
				// On first load the first field marked IsDefault is applied ascending and
				// remembered; if none is marked, the existing descriptors stay as they are.
				foreach (var s in sortList)
				{
					if (s.IsDefault)
					{
						lstItems.DataSource.SortDescriptors.Clear();
						lstItems.DataSource.SortDescriptors.Add(new SortDescriptor() { PropertyName = s.FieldName, Direction = Syncfusion.DataSource.ListSortDirection.Ascending });
						sortData = s;
						break;
					}
				}
			}
			lstItems.RefreshView();
		}

		private async void LstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
		{
			var view = new AdminView_BrandVariantEdit((BrandModel)lstItems.SelectedItem);
			var res = Tellenex.Xam.Dialogs.ContentViewDialog.Show(view, MultiLanguage.Translate("Edit Item"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"));

			if ((await res).Success)
			{
				var newItem = (BrandModel)(await res).ExpectedObject;
				// Single requires exactly one item with the edited ID; the item is swapped at the
				// same index so the list position is kept.
				var currentIndex = modelView.Items.IndexOf(modelView.Items.Single(x => x.ID == newItem.ID));
				modelView.Items[currentIndex] = newItem;
			}
			lstItems.SelectedItem = -1;
		}

		public async void btnAddClicked(object sender, EventArgs e)
		{
			var view = new AdminView_BrandVariantEdit();
			var res = await Tellenex.Xam.Dialogs.ContentViewDialog.Show(view, MultiLanguage.Translate("New Item"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Save"));
			if (res.Success)
			{
				// A new item is not inserted locally; a full reload fetches it and reapplies the
				// sort.
				await LoadData();
			}
		}

		private void OnFilterTextChanged(object sender, TextChangedEventArgs e)
		{
			searchBar = sender as SearchBar;
			if (lstItems.DataSource != null)
			{
				// Only applied once the data source exists; RefreshFilter re-runs SearchItems over
				// every item.
				lstItems.DataSource.Filter = SearchItems;
				lstItems.DataSource.RefreshFilter();
			}
		}

		bool SearchItems(object obj)
		{
			// With no search text every item passes; otherwise the match is a case-insensitive
			// substring test on Name, so "blue" matches "Dark Blue".
			if (searchBar == null || searchBar.Text == null)
				return true;
			if ((obj as BrandModel).Name.ToLower().Contains(searchBar.Text.ToLower()))
				return true;
			return false;
		}

		private void btnSort_Clicked(object sender, EventArgs e)
		{
			DoSort(new object(), new EventArgs());
		}

		private async void DoSort(object sender, EventArgs e)
		{
			var res = await Tellenex.Xam.Dialogs.Sort.ShowRetain(sortList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));
			if (res != null)
			{
				await Tellenex.Xam.Dialogs.Loader.Show("İşleniyor...");

				sortData = res;

				// The icon is chosen by the field's display Text; only "Name" gets
				// direction-specific icons.
				if (sortData.Text == "Name" && !sortData.IsDescending)
				{
					btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.name_asc;
				}
				else if (sortData.Text == "Name" && sortData.IsDescending)
				{
					btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.name_desc;
				}
				else
				{
					btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.sort;
				}

				// Clearing first leaves exactly one active sort descriptor.
				lstItems.DataSource.SortDescriptors.Clear();

				Syncfusion.DataSource.ListSortDirection lsd = Syncfusion.DataSource.ListSortDirection.Ascending;
				if (sortData.IsDescending)
				{
					lsd = Syncfusion.DataSource.ListSortDirection.Descending;
				}
				lstItems.DataSource.SortDescriptors.Add(new SortDescriptor() { PropertyName = sortData.FieldName, Direction = lsd });

				lstItems.RefreshView();
				await Tellenex.Xam.Dialogs.Loader.Cancel();
			}
		}
	}
}
