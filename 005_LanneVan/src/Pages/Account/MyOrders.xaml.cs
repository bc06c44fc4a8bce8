/*
 * Shows the user's orders, lets them sort the list, and keeps that sort across reloads.
 * UpdateOrderScreen loads orders and payment types, binds the page to the order view and switches
 * between an empty label and the list. It then applies either the saved sort choice or the first
 * default sortable field. The sort handler picks a field from the same list, stores it in
 * sortData, updates the toolbar icon and re-sorts.
 */
using System;
using System.Linq;
using LanneVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Tellenex.Xam.Dialogs;
using LanneVan.Interfaces.Services;
using Newtonsoft.Json.Linq;
using P42.Utils.Environment;
using P42.Utils;
using Localization;
using Tellenex.Xam.Dialogs.Pages;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace LanneVan.Pages.Account {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyOrders : ContentPage {
		public MyOrders () {
			InitializeComponent ();
		}
		async void Handle_SortClicked(object sender, System.EventArgs e)
		{
			// A null result means nothing was chosen, so the sort, the icon and the list all stay
			// unchanged.
			var selectedItem= await Sort.ShowRetain(sorttList, sortData, MultiLanguage.Translate("Dialog.Title.Sort"), MultiLanguage.Translate("Button.Cancel"), MultiLanguage.Translate("Button.Apply"), MultiLanguage.Translate("Button.Ascending"), MultiLanguage.Translate("Button.Descending"));
			if (selectedItem!=null)
			{
			
			await Loader.Show("İşleniyor...");
				sortData = selectedItem;
				// The icon depends on display text and direction; for example, Total Amount
				// descending gives UpPay, and any other field text falls back to the generic Sort
				// icon.
				if (sortData.Text == "Order Status" && sortData.IsDescending == false)
				{
					btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.DownStatus;
				}
				else if (sortData.Text == "Order Status" && sortData.IsDescending == true)
				{
					btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.UpStatus;
				}
				else if (sortData.Text == "Total Amount" && sortData.IsDescending == false)
				{
					btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.DownPay;
				}
				else if (sortData.Text == "Total Amount" && sortData.IsDescending == true)
				{
					btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.UpPay;
				}
				else
				{
					btnSort.Icon = Tellenex.Xam.Controls.Enums.ToolIcon.Sort;
				}
				// Clearing first keeps a single descriptor, so the new field replaces the previous
				// sort instead of adding to it.
				lstOrders.DataSource.SortDescriptors.Clear();
				var direction = Syncfusion.DataSource.ListSortDirection.Ascending;
				if (sortData.IsDescending)
					direction = Syncfusion.DataSource.ListSortDirection.Descending;
				lstOrders.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor()
				{
					PropertyName = sortData.FieldName,
					Direction = direction,
				});

				lstOrders.RefreshView();
				await Loader.Cancel();
			}
		}

		private async Task UpdateOrderScreen()
		{
			orderView.OrderStatus = OrderStatus.All;
			var loader = await Loader.Show(MultiLanguage.Translate("Loading"));
			await orderView.RefreshData();
			await paymentTypesView.RefreshData();
			await loader.Cancel();
			BindingContext = orderView;
			if (orderView.Items.Count() == 0)
			{
				lblEmpty.IsVisible = true;
				lstOrders.IsVisible = false;
			}
			else
			{
				lblEmpty.IsVisible = false;
				lstOrders.IsVisible = true;
			}
			// The field list is rebuilt on every refresh, and a stored choice is applied again so
			// that reloading keeps the user's sort.
			sorttList = Utils.GetSortableFields(typeof(OrderModel));
			if (sortData != null)
			{
				lstOrders.DataSource.SortDescriptors.Clear();
				var direction = Syncfusion.DataSource.ListSortDirection.Ascending;
				if (sortData.IsDescending)
					direction = Syncfusion.DataSource.ListSortDirection.Descending;
				lstOrders.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor()
				{
					PropertyName = sortData.FieldName,
					Direction = direction,
				});
			}
			else
			{
				// Without a stored choice, the first field marked default sorts descending and
				// becomes sortData; if no field is default, no descriptor is touched and sortData
				// stays null.
				foreach (var item in sorttList)
				{
					if (item.IsDefault)
					{
						lstOrders.DataSource.SortDescriptors.Clear();
						lstOrders.DataSource.SortDescriptors.Add(new Syncfusion.DataSource.SortDescriptor()
						{
							PropertyName = item.FieldName,
							Direction = Syncfusion.DataSource.ListSortDirection.Descending,
						});
						sortData = item;
						break;
					}
				}
			}
			lstOrders.RefreshView();
		}
	}
}
