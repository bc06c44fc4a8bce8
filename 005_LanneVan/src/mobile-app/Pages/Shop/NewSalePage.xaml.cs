/*
 * Lets a user find products by text search or QR scan, put them in the cart, and check out by
 * saving a sale to the local data store. A search goes through DoSearch, which calls the product
 * search service and then, on the main thread, fills the shared ProductsMore collection and
 * switches which panels are visible. The page counter decides when that collection is cleared
 * between fetches. Picking a result adds it to App.Cart and opens ModifyCartProduct. Buy-now
 * writes one Sale and its SaleLines, sets App.SyncData, and returns to the root page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Tellenex.Xam.Controls;
using LanneVan.FailedReasons;
using LanneVan.Models;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Diagnostics.CodeAnalysis;
using LanneVan.Models.Api;
using Tellenex.Xam.Dialogs;
using Newtonsoft.Json;
using System.Net.Http;
using LanneVan.CustomControls;

namespace LanneVan.Pages.Shop
{
	public partial class NewSalePage : ContentPage
	{

		public NewSalePage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Opens the scanner page in scan-only mode and pushes it onto the navigation stack.
		/// </summary>
		async void btnQRCode_Clicked(object sender, EventArgs e)
		{
			var page = new LanneVan.Pages.Shop.QRScannerPage();
			page.Title = "Add products - Scan QR Code";
			page.IsScanOnly = true;
			page.Disappearing += Page_Disappearing;
			await Navigation.PushAsync(page);
		}

		async Task DoSearch()
		{
			AppGestures.Inactive();
			string search = filterText.Text;
			// A null, empty or whitespace-only filter returns at once, leaving the busy flag and
			// panel visibility untouched.
			if (string.IsNullOrEmpty(search?.Trim()))
			{
				return;
			}
			ToggleSearchResultsVisiblity(true);
			AppGestures.Inactive();
			IRestResponse<List<Product>> result = null;

			lstSearchResults.IsBusy = true;
			try
			{
				// The search term is sent lowercased and trimmed, together with the current user,
				// the customer's account and its level pricing.
				result = await App.UnAuthenticatedRestService.Product().ProductSearchFromAccountSale(App.CurrentUser.UserInfoId, App.Customer.AccountId, App.Customer.LevelPricing, search.ToLower().Trim());

				// A null response and an unsuccessful one are handled alike: the busy flag is
				// cleared, the cart view is restored and an alert is shown. The unsuccessful case
				// shows the server's message when there is one.
				if (result == null)
				{
					lstSearchResults.IsBusy = false;
					ToggleSearchResultsVisiblity(false);
					await DisplayAlert("Scan", "Scan Invalid or does not exist.", "Close");
					return;
				}
				else if (!result.IsSuccess)
				{
					lstSearchResults.IsBusy = false;
					ToggleSearchResultsVisiblity(false);
					await DisplayAlert("Scan", result?.Message ?? "Scan Invalid or does not exist.", "Close");
					return;
				}
			}
			catch (Exception ex)
			{
				Log.ConnectionError(ex);
				lstSearchResults.IsBusy = false;
				ToggleSearchResultsVisiblity(false);
				await DisplayAlert(Translate.Text("Failed"), Translate.Text("Alert.SomethingWentWrong"), Translate.Text("Ok"));
				return;
			}

			lstSearchResults.IsBusy = false;

			var listSearchProduct = result?.Data;
			// A null or empty Data list falls through to the else branch, which shows the
			// no-results label.
			if (listSearchProduct?.Count > 0)
			{
				MainThread.BeginInvokeOnMainThread(()=>
				{
					// Results are applied only while the search panel is still visible, so a
					// response that arrives after the panel has been hidden is dropped.
					if (pnlSearch.IsVisible)
					{
						if (page == 2)
						{
							ProductsMore.Clear();

						}
						lstSearchResults.LoadMoreOption = LoadMoreOption.Auto;
						// Load-more stays on unless the fetch returned exactly as many items as
						// the list already holds. For example, 20 returned with 20 already listed
						// sets it to None, and those 20 are still appended.
						if (listSearchProduct?.Count() == ProductsMore?.Count())
						{
							lstSearchResults.LoadMoreOption = LoadMoreOption.None;
						}

						foreach (var item in listSearchProduct)
							ProductsMore.Add(item as Product);

						// Items accumulate in ProductsMore, and clearing the selection lets the
						// same product be tapped again.
						lstSearchResults.ItemsSource = ProductsMore;
						lstSearchResults.SelectedItem = null;

						lstSearchResults.IsVisible = true;
						lblNoSearchResults.IsVisible = false;
						}
					});
				}
				else
				{
					lstSearchResults.IsVisible = false;
					lblNoSearchResults.IsVisible = true;
			}
	
		}
	

		/// <summary>
		/// Each get returns a new Command that is bound to LoadMoreItems.
		/// </summary>
		public ICommand LoadMoreItemsCommand
		{
			get { return new Command<object>(LoadMoreItems); }
		}

		void LoadMoreItems(object sender)
		{
			// The search runs in the background without being awaited, and the page counter is
			// advanced right after it starts.
			Task.Run(async () => await DoSearch());
			page = page + 1;
		}

		void Page_Disappearing(object sender, EventArgs e)
		{
		}

		private async void btnSearch_Clicked(object sender, EventArgs e)
		{
			AppGestures.Inactive();
			page = 1;
			await DoSearch();
		}

		private void filterText_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Editing the filter resets paging, and results kept from earlier fetches are cleared
			// only when the counter is at 2.
			if (page == 2)
				ProductsMore.Clear();
			page = 1;
		}

		private async void lstItems_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
		{
			var args = e;
			var container = args?.AddedItems?.FirstOrDefault() as LanneVan.Models.Product;
			if (container != null)
			{
				(sender as SfListView).SelectedItem = null;
				// The cart returns the entry to edit. Its quantity is reset to 1 and it is handed
				// over through App.ModifyItem to the ModifyCartProduct page.
				Product item = App.Cart.AddProductInCart(container) as Product;
				item.Quantity = 1;
				App.ModifyItem = item;
				var modifyCartProduct = new ModifyCartProduct();
				await this.Navigation.PushAsync(modifyCartProduct);
				this.lblCartEmpty.IsVisible = false;
			}
		}

		// Button related event

		private async void btnBuyNowClicked(System.Object sender, System.EventArgs e)
		{
			if (App.Cart.GetProducts().Count() == 0)
			{
				await DisplayAlert(Translate.Text("Failed"), Translate.Text("Alert.CartIsEmpty"), Translate.Text("Ok"));
				return;
			}

			// Answering No leaves the cart and the page untouched.
			if (await DisplayAlert(Translate.Text("Confirm"), Translate.Text("Alert.CheckOutConfirm"), Translate.Text("Yes"), Translate.Text("No")))
			{
				//Push Data to local Database

				try
				{
					// ToggleControls(true) is paired with ToggleControls(false) on both the
					// failure path and the success path.
					ToggleControls(true);

					// One UTC timestamp is used for every date on the sale and its lines, so they
					// all match.
					DateTime dTime = DateTime.UtcNow;
					int cartCount = App.Cart.GetProducts().Count;

					// The sale and every line share App.TempId as both their id and their
					// temporary id, which is how the lines refer back to the sale.
					Sale newSale = new Sale()
					{
						Id = App.TempId,
						TempID = App.TempId,
						CustomerId = App.Customer.CustomerId,
						UserInfoId = App.CurrentUser.UserInfoId,
						MobileWarehouseId = App.CurrentUser.DefaultMobileWarehouseID,
						AssignWarehouseRep = App.CurrentUser.AssignWarehouseRep,
						SalesRepId = App.CurrentUser.RepId,
						SalesType = 0,
						DateDelivery = dTime,
						SaleDate = dTime,
						CreatedDate = dTime,
						DateSync = dTime,
						Device = "Android",
						TotalAmount = App.Cart.GetTotalAmount(),
						UsageLogId = App.UsageLogId,
						LoadSheetId = App.LoadSheetId,
						LoadSummaryId = 0,
						ProductCount = cartCount,
						AccountId = App.Customer.AccountId,
						CustomerName = App.Customer.CustomerName
					};

					await CrossBaseAppDataStore.DataStore.AddItemAsync<Sale>(newSale);

					List<SaleLine> saleLine = new List<SaleLine>();

					saleLine.Add(new SaleLine
					{
						LoadSummaryID = 0,
						SaleLineId = 1,
						TempSaleLineId = 1,
						Quantity = 0,
						SubTotalAmt = 0,
						TaxType = App.Customer.TaxType,
						UnitPrice = 0,
						SaleId = App.TempId,
						TempSaleId = App.TempId,
						UserInfoId = App.CurrentUser.UserInfoId,
						MobileWarehouseId = App.CurrentUser.DefaultMobileWarehouseID,
						SalesType = 0,
						InventorySource = "MT",
						FileUploadId = 0,
						DateModified = dTime,
						DateCreated = dTime,
						DateSync = dTime,
						Sequence = 0,
						Quantity2 = 0,
						InventoryId = 0,
						IsSerialized = false,
						TrackLotNumber = false,
					});

					App.Cart.SetBackup();
					int i = 2; // Start with 2. Offset due to default new line added above.
					foreach (Product c in App.Cart.GetProducts())
					{
						saleLine.Add(new SaleLine
						{
							LoadSummaryID = 0,
							SaleLineId = i,
							TempSaleLineId = i,
							Quantity = c.Quantity,
							SubTotalAmt = c.TotalAmt,
							TaxType = App.Customer.TaxType,
							TaxRate = c.TaxRate,
							SaleId = App.TempId,
							TempSaleId = App.TempId,
							UserInfoId = App.CurrentUser.UserInfoId,
							MobileWarehouseId = App.CurrentUser.DefaultMobileWarehouseID,
							UnitPrice = c.Price,
							Sequence = c.Sequence,
							SalesType = 0,
							InventoryId = c.Id,
							InventorySource = "MT",
							FileUploadId = 0,
							DateModified = dTime,
							DateCreated = dTime,
							DateSync = dTime,
							Quantity2 = c.Quantity,
							Sku = c.Sku,
							Description = c.Description

						});
						i++;
					}
					// All lines are saved in one call after the sale record. If either save
					// throws, the catch alerts the user and returns without setting SyncData or
					// navigating.
					await CrossBaseAppDataStore.DataStore.AddItemsAsync<List<SaleLine>>(saleLine);
				}
				catch (Exception ex)
				{
					ToggleControls(false);
					await DisplayAlert(Translate.Text("Failed"), Translate.Text("Alert.SaveTransactionLocallyFailed"), Translate.Text("Ok"));
					return;
				}

				App.SyncData = true;

				ToggleControls(false);

				await this.Navigation.PopToRootAsync();


			}
		}

		/// <summary>
		/// Backing list for the search results, shared by DoSearch, the text-changed handler and
		/// the list binding.
		/// </summary>
		readonly MultipleSelectionObservableCollection<Product> productsMore = new MultipleSelectionObservableCollection<Product>();

		public MultipleSelectionObservableCollection<Product> ProductsMore
		{
			get { return productsMore; }
		}

		/// <summary>
		/// Visibility is set at once and then again on the main thread behind null checks on the
		/// controls. Hiding the results shows the cart-empty label in place of the search panel.
		/// </summary>
		void ToggleSearchResultsVisiblity(bool isVisible)
		{
			lblNoSearchResults.IsVisible = false;
			lblCartEmpty.IsVisible = false;
			lstCartItems.IsVisible = false;
			pnlTotal.IsVisible = false;
			pnlSearch.IsVisible = isVisible;

			if (isVisible == true)
			{
				MainThread.BeginInvokeOnMainThread(() =>
				{
					if (lblCartEmpty != null && lstCartItems != null && pnlTotal != null && pnlSearch != null && lblNoSearchResults != null)
					{
						lblCartEmpty.IsVisible = false;
						lstCartItems.IsVisible = false;
						pnlTotal.IsVisible = false;
						pnlSearch.IsVisible = true;
						lblNoSearchResults.IsVisible = false;
					}
				});

			}
			else
			{
				MainThread.BeginInvokeOnMainThread(() =>
				{
					if (lblCartEmpty != null && lstCartItems != null && pnlTotal != null && pnlSearch != null && lblNoSearchResults != null)
					{
						lblCartEmpty.IsVisible = true;
						lstCartItems.IsVisible = false;
						pnlTotal.IsVisible = false;
						pnlSearch.IsVisible = false;
						lblNoSearchResults.IsVisible = false;
					}
				});
			}
		}

		async Task DoCommand(LanneVan.Models.SelectionObservableCollection<object> selectedItems)
		{
			try
			{
			}
			catch (Exception x)
			{
				x.LogError();
			}
		}

		/// <summary>
		/// Set to 1 by each new search and raised by load-more. Only the value 2 is checked, to
		/// clear accumulated results.
		/// </summary>
		int page = 1;



		private void filterText_SearchButtonPressed(object sender, EventArgs e)
		{
			AppGestures.Inactive();
			// Load-more is turned off before searching, and DoSearch turns it back on to Auto when
			// results arrive.
			lstSearchResults.LoadMoreOption = LoadMoreOption.None;
			Task.Run(async () => await DoSearch());
			page = 1;
		}
	}
}
