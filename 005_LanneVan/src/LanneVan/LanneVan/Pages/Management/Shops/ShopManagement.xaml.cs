/*
 * Lists stores from a view model and lets the user filter them by name, sort them and open a
 * per-row option menu. Data loads when the page appears, but only while the loaded flag is false;
 * an "update_whACC" message clears that flag so the next appearance reloads. The chosen sort is
 * kept in sortData and applied again after each reload. Filtering goes through the list's data
 * source, which calls FilterContacts for each item.
 */
using LanneVan.Models;
using LanneVan.Pages.Management.Shops;
using LanneVan.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.DataSource;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Controls;
using Enums = Tellenex.Xam.Controls.Enums;

namespace LanneVan.Pages.Management.Shops
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShopManagement : ContentPage
	{
		/// <summary>
		/// Current sort field and direction. It survives reloads, is set by DoSort and, if still
		/// null, by loadData from the first default field.
		/// </summary>
		private SortItem sortData { get; set; }
		/// <summary>
		/// Gate for loadData. While it is true, appearing again does not hit the view model.
		/// </summary>
		private bool ItemsLoaded { get; set; }

		/// <summary>
		/// Last search bar that raised a text change, kept so FilterContacts can read its text when
		/// the data source calls it.
		/// </summary>
		SearchBar searchBar;
		List<SortItem> sortList = new List<SortItem>();

		AdminStoreModelView modelView = new AdminStoreModelView(false);

		public ShopManagement()
		{
			InitializeComponent();
			lstItems.SelectionChanged += LstItems_SelectionChanged;

			MessagingCenter.Unsubscribe<Page>(this, "update_whACC");
			// The handler only clears the flag. The reload itself waits for the next OnAppearing.
			MessagingCenter.Subscribe<Page>(this, "update_whACC", (sender) =>
			{
				ItemsLoaded = false;
			});
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			await loadData();
			NavStack.Clear(this, true);
		}

		async Task loadData()
		{
			if (!ItemsLoaded)
			{
				await Loader.Show(MultiLanguage.Translate("Loading"));
				await modelView.RefreshData();
				// The binding context is assigned only after RefreshData, so the list binds to the
				// refreshed items.
				BindingContext = modelView;
				await Loader.Cancel();

                // Exactly one of the list and the empty-state label is visible, depending on
                // whether any items came back.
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
                sortList = Utils.GetSortableFields(typeof(StoreModel));

                // A saved sort is put back with its direction. Without one, the first field marked
                // default is applied ascending and stored, so the sort dialog opens with it
                // preselected. If no field is default, the list stays unsorted.
                if (sortData != null)
                {
                    lstItems.DataSource.SortDescriptors.Clear();

                    var direction = ListSortDirection.Ascending;
                    if (sortData.IsDescending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    lstItems.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = direction });
                }
                else
                {
                    foreach (SortItem sortItem in sortList)
                    {
                        if (sortItem.IsDefault)
                        {
                            lstItems.DataSource.SortDescriptors.Clear();
                            lstItems.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortItem.FieldName, Direction = ListSortDirection.Ascending });

                            sortData = sortItem;
                            break;
                        }
                    }
                }
                lstItems.RefreshView();
				ItemsLoaded = true;
			}
		}


		private async void LstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
		{
		}

		void OnFilterTextChanged(object sender, TextChangedEventArgs e)
		{
			// The filter delegate is reassigned on each change, and RefreshFilter runs it again
			// against the current text.
			searchBar = sender as SearchBar;
			if (lstItems.DataSource != null)
			{
				lstItems.DataSource.Filter = FilterContacts;
				lstItems.DataSource.RefreshFilter();
			}
		}

		bool FilterContacts(object obj)
		{
			// Null text passes every item. Empty text passes only items with a non-empty name,
			// because Contains("") is true. Matching ignores case, so "main" keeps "Main Store".
			if (searchBar == null || searchBar.Text == null)
			{
				return true;
			}
			StoreModel item = obj as StoreModel;

			if (!string.IsNullOrEmpty(item.Name) && item.Name.ToLower().Contains(searchBar.Text.ToLower()))
			{
				return true;
			}
			else if (!string.IsNullOrEmpty(item.Name))
			{
				if (item.Name.ToLower().Contains(searchBar.Text.ToLower()))
				{
					return true;
				}
				return false;
			}
			else
			{
				return false;
			}
		}

		public async void btnAddClicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new AddOrEditShop());

		}

		private void btnSort_Clicked(object sender, EventArgs e)
		{
			// Placeholder arguments are passed, because DoSort does not read them.
			DoSort(new object(), new EventArgs());
		}

		async void DoSort(object sender, EventArgs e)
		{
			// A null result means the dialog was cancelled, and then the sort and icon are left
			// unchanged.
			var result = await Sort.ShowRetain(sortList, sortData, "Sort", "Cancel", "Apply", "Artan", "Azalan");
			if (result != null)
			{
				await Loader.Show("İşleniyor...");

				sortData = result;

                // Name, Address and Type show ArrowDown when ascending and ArrowUp when
                // descending. Any other field shows Eyelashes in either direction.
                if ((sortData.Text == "Name" || sortData.Text == "Address" || sortData.Text == "Type") && !sortData.IsDescending)
                {
                    btnSort.Icon = Enums.ToolIcon.ArrowDown;
                }
                else if ((sortData.Text == "Name" || sortData.Text == "Address" || sortData.Text == "Type") && sortData.IsDescending)
                {
                    btnSort.Icon = Enums.ToolIcon.ArrowUp;
                }
                else
                {
                    btnSort.Icon = Enums.ToolIcon.Eyelashes;
                }

                // Clearing first keeps a single sort descriptor, so the new field replaces the old
                // one and does not become a secondary key.
                lstItems.DataSource.SortDescriptors.Clear();

				var direction = ListSortDirection.Ascending;
				if (sortData.IsDescending)
				{
					direction = ListSortDirection.Descending;
				}
				lstItems.DataSource.SortDescriptors.Add(new SortDescriptor { PropertyName = sortData.FieldName, Direction = direction });

				lstItems.RefreshView();
				await Loader.Cancel();
			}
		}

		private void btnListOption_Clicked(object sender, EventArgs e)
        {
            ToolButton selectedBtn = (ToolButton)sender;
            // The button's CommandParameter is converted to an int store ID. Single throws if no
            // item, or more than one item, has that ID.
            StoreModel selectedItem = modelView.Items.Single(item => item.ID == Convert.ToInt32(selectedBtn.CommandParameter));

			lstItems.SelectedItem = selectedItem;
            OpenOptions(selectedItem);

        }


        public async void OpenOptions(StoreModel ItemData)
        {
            List<ActionItem> actionItems = new List<ActionItem>();

            actionItems.Add(new ActionItem() { ID = 1, Text = MultiLanguage.Translate("Show Details") });


            ActionItem result = await Tellenex.Xam.Dialogs.Action.Show(actionItems, 0, "", "Cancel", false);
            if (result != null)
            {
                switch (result.ID)
                {
                    case 1:
                        await Navigation.PushAsync(new ShopDetails(ItemData));
                        break;
                    case 2:
                        await Navigation.PushAsync(new AddOrEditShop(ItemData));

                        break;


                }
            }
            // Selection is cleared once the dialog returns, whether the user picked an action or
            // cancelled.
            lstItems.SelectedItems.Clear();

        }

    }


}
