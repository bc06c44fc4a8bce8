/*
 * Code-behind for a reseller content view: buttons switch the selected tab item, and taps on
 * product or person items toggle their selection through the shared
 * ResellerWorkProcessPageViewModel.Instance, so every handler edits the same view-model state.
 * Children added to a grid get a tap recognizer at runtime, while recognizers declared in XAML use
 * the Tapped handlers. The image button resets that shared state.
 */
using System;
using Tellenex.Xam;
using LanneVan.Models.Json;
using LanneVan.Models.Json.Common.Person;
using LanneVan.Models.Json.Common.Product;
using LanneVan.Resources.Localization;
using LanneVan.Services;
using LanneVan.ViewModels;
using Xamarin.Forms;

namespace LanneVan.Pages.Reseller.ContentViews
{
	public partial class ResellerView_Products : ContentView
	{
		public ResellerView_Products()
		{
			InitializeComponent();
		}
		/// <summary>
		/// The ClassId set in XAML picks the tab. The button shrinks to 90% and springs back, and
		/// both animations finish before the tab changes. An unknown ClassId does nothing.
		/// </summary>
		private async void Button_Clicked(object sender, EventArgs e)
		{
			Button button = (Button)sender;
			await button.ScaleTo(0.9);
			await button.ScaleTo(1.0);
			switch (button.ClassId)
			{
				case "btnProducts":
					iconProducts.Margin = new Thickness(50, 0, 0, 0);
					iconCustomers.Margin = new Thickness(0, 0, 50, 0);
					ResellerXTabItemEditing.IsSelected = true;
					break;
				case "btnCustomers":
					iconCustomers.Margin = new Thickness(0, 0, 50, 0);
					iconProducts.Margin = new Thickness(50, 0, 0, 0);
					ResellerXTabItemInvoicing.IsSelected = true;
					break;
				default:
					break;
			}
		}
		private async void Grid_ChildAdded(object sender, ElementEventArgs e)
		{
			// Only View children can carry gesture recognizers, so other elements are skipped.
			View view = e.Element as View;
			if (view == null)
				return;
			view.GestureRecognizers.Add(new TapGestureRecognizer
			{
				Command = new Command(async () =>
				{
					try
					{
						// The cast expects each child to be bound to a ProductJsonModel; any other
						// type throws InvalidCastException, which is logged and rethrown.
						var affected = (ProductJsonModel)view.BindingContext;
						if (affected == null)
							return;
						var result = await ResellerWorkProcessPageViewModel.Instance.ChangeIsSelected(affected);
						return;
					}
					catch (Exception ex)
					{
						System.Diagnostics.Debug.WriteLine(ex);
						throw ex;
					}
				}),
			});
		}
		private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			try
			{
				var affected = (ProductJsonModel)((BindableObject)sender).BindingContext;
				if (affected == null)
					return;
				var result = await ResellerWorkProcessPageViewModel.Instance.ChangeIsSelected(affected);
				return;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Debug.WriteLine(ex);
				throw ex;
			}
		}
		private async void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
		{
			try
			{
				// Same flow as the product handler, but for items bound to PersonJsonModel.
				var affected = (PersonJsonModel)((BindableObject)sender).BindingContext;
				if (affected == null)
					return;
				var result = await ResellerWorkProcessPageViewModel.Instance.ChangeIsSelected(affected);
				return;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Debug.WriteLine(ex);
				throw ex;
			}
		}
		private void ImageButton_Clicked(object sender, EventArgs e)
		{
			ResellerWorkProcessPageViewModel.Instance.Reset();
			return;
		}
	}
}
