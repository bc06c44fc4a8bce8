/*
 * Lets a reseller browse the account's products, select items, type quantities, see a running
 * total and add the selection to the cart. The constructor builds a CustomerProductsModelView for
 * App.AccountID and makes it the binding context. It hands the view model the same filter list the
 * page edits, so changes to lstFilters reach the view model. Selection and quantity events both
 * end in RecalculateTotal. Adding to the cart sends one request per tap through App.RestBridge,
 * then updates App.LoggedUser.CartItemsCount and broadcasts "cart_update".
 */
using Forms9Patch;
using Tellenex.Xam.Controls;
using Tellenex.Xam.Dialogs;
using Tellenex.Xam.Dialogs.Pages;
using LanneVan.Models;
using LanneVan.Models.Request;
using LanneVan.Pages.Common.Cart;
using LanneVan.Pages.Common.Products;
using LanneVan.Pages.ContentViews;
using LanneVan.Views;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPicker.XForms;
using Syncfusion.XForms.Buttons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LanneVan.Pages.Reseller.Products
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ProductsList : ContentPage
	{
		private SortItem sortData { get; set; }
		CustomerProductsModelView productsView;
		List<SortItem> sortList = new List<SortItem>();
		/// <summary>
		/// The view model's Filters refers to this same list instance, both in the constructor and
		/// after each dialog result.
		/// </summary>
		List<LanneVan.Models.Request.CustomerProductsFilter> lstFilters = new List<LanneVan.Models.Request.CustomerProductsFilter> ();
		/// <summary>
		/// One instance is created per page and passed to every filter dialog, so each opening
		/// shows the same view.
		/// </summary>
		ProductsFilterContentView  filterCV = new ProductsFilterContentView ();

		GridLayout gridLayout;
		LinearLayout linLayout;
		int v;
		public ProductsList ()
		{
			InitializeComponent ();
			productsView = new CustomerProductsModelView ();
			productsView.CustomerID = App.AccountID;
			productsView.Filters = lstFilters;
			this.BindingContext =  productsView;

			gridLayout = new GridLayout ();
			linLayout = new LinearLayout ();
			gridLayout.SpanCount = 2;
			this.lstItemsGrid.SelectionChanged += LstItemsGrid_SelectionChanged;
			this.lstItemsGrid.SelectionChanging += LstItemsGrid_SelectionChanging;
		}
		bool IsLoaded { get; set; }

		async void LstItemsGrid_SelectionChanged ( object sender, ItemSelectionChangedEventArgs e )
		{
			
			this.lblItemsCount2.Text = this.lstItemsGrid.SelectedItems.Count.ToString();
			RecalculateTotal ();
		}

		void LstItemsGrid_SelectionChanging ( object sender, ItemSelectionChangingEventArgs e )
		{
		}
		async void txtCountChanged ( object sender, EventArgs e )
		{
			// An empty entry resets the item's count to 0. Text that fails to parse, or a zero,
			// returns early, so the item keeps its previous count and the total is not redone. A
			// negative number parses and is stored.
			var txt = sender as ExtendedEntry;

			var item = txt.BindingContext as ProductModel;
			if ( !string.IsNullOrEmpty( ( sender as ExtendedEntry ).Text))
            {
				if ( !int.TryParse ( ( sender as ExtendedEntry ).Text, out int count ) || count == 0 )
				{
					return;
				}
				item.RCartCount = count;
			}
			else
			{
				item.RCartCount = 0;
			}
			RecalculateTotal ();
		}
		void RecalculateTotal ()
        {
			decimal total = 0;
			// Only selected items count toward the total. For example, a selected item with price
			// 2.50 and count 4 adds 10.00, while an unselected item with a count adds nothing.
			foreach (ProductModel item in this.lstItemsGrid.SelectedItems)
            {
				total += ( item.Price * item.RCartCount ).Value;
			}
			this.lblTotalAmount.Text = Statics.ConvertToUserCurrency(total);
        }
		void chkSelection_StateChanged ( object sender, StateChangedEventArgs e )
		{
		}

		void chkSelection2_StateChanged ( object sender, StateChangedEventArgs e )
		{
		}

		void txtCount_Focused ( object sender, FocusEventArgs e )
		{

		}

		async void onBtnInfoClicked ( object sender, EventArgs e )
		{
			var item = ( sender as Forms9Patch.Button ).BindingContext as ProductModel;

			await this.Navigation.PushAsync ( new ProductView (item) );
		}

		async void AddItemsToCart_Clicked(object Sender, EventArgs e)
        {
			// Returns before the loader appears, so an empty selection sends no request.
			if (this.lstItemsGrid.SelectedItems.Count == 0)
            {
				return;
            }
			var activity = await Loader.Show ("Loading...");
			AddItemsToCartRequrestArgs requrestArgs = new AddItemsToCartRequrestArgs
			{
				CustomerID = App.AccountID,
				CartItems = new List<OrderDetailModel>()
			};
			foreach ( ProductModel prod in this.lstItemsGrid.SelectedItems)
            {
				var temp = new OrderDetailModel();
				temp.ProductID = prod.ID;
				// A typed count wins. A count of 0 falls back to the product's MinOrder, so an
				// item selected without a quantity is ordered at its minimum.
				if (prod.RCartCount > 0 )
				{
					temp.OrderCount = prod.RCartCount;
				}
                else
                {
					temp.OrderCount = prod.MinOrder;
				}
				 
				requrestArgs.CartItems.Add ( temp );
			}
			var res = await App.RestBridge.AddItemsToCart ( requrestArgs );

			// The loader is closed before the result is checked, so it also closes when the
			// request does not succeed.
			await activity.Cancel ();

			if ( res.Success )
			{
				var order = ( OrderModel ) res.ExpectedObject;
				// The number of detail lines in the returned order becomes the cart count shown
				// below.
				var iCount = order.OrderDetail.Count ();
				// A true result opens the cart page. Either way, the stored cart count and the
				// "cart_update" message are updated after the dialog closes.
				if ( await Tellenex.Xam.Dialogs.DisplayAlert.Show ( $"{this.lstItemsGrid.SelectedItems.Count.ToString ()} items Added to Cart", $"You have {iCount.ToString ()} items in your Cart. Now you can go to cart and change item quantities.", "Go To Cart", "Continue" ) )
				{
					btnGotoCartClicked ( new object (), new EventArgs () );
				}
                App.LoggedUser.CartItemsCount = iCount;
                MessagingCenter.Send<Page> ( App.Main, "cart_update" );
            }

		}
		private void OnFilterTextChanged ( object sender, TextChangedEventArgs e )
		{
			// Keeps the search bar so filterInName can read its current text for every item.
			searchBar = sender as SearchBar;
            if ( this.lstItemsGrid.DataSource != null )
            {
				this.lstItemsGrid.DataSource.Filter = new Predicate<object>(filterInName);
				this.lstItemsGrid.DataSource.RefreshFilter ();
			}

		}

		private bool filterInName ( object obj )
		{
			try
			{

				// A missing search bar or null text shows every item. Empty text also matches
				// everything, because Contains("") is true.
				if ( searchBar == null || searchBar.Text == null )
					return true;

				var product = obj as ProductModel;
				// The match is case-insensitive across Name, OrderName and OemCode. For example,
				// "ab" matches an OemCode of "XAB-1".
				if ( ( NullToString ( product.Name ).ToLower ().Contains ( ( searchBar.Text ).ToLower () ) )
				|| NullToString ( product.OrderName ).ToLower ().Contains ( ( searchBar.Text ).ToLower () )
				|| NullToString ( product.OemCode ).ToLower ().Contains ( ( searchBar.Text ).ToLower () ) )
				{
					return true;
				}

				else
				{
					return false;
				}
			}
			catch
            {
				// Any exception, such as an object that is not a ProductModel, hides that item
				// instead of failing the list.
				return false;
            }
		}

		private string NullToString ( string Value )
		{
			if ( string.IsNullOrEmpty ( Value ) )
			{
				return "";
			}
			return Value;
		}

		bool isGridView;
		SearchBar searchBar;
		void btnSwitchViewClicked ( object sender, EventArgs e )
		{
			isGridView = !isGridView;
		}

		private void ColorPicker_OnPickerItemLoaded ( object sender, PickerViewEventArgs e )
		{
			ColorModel color = e.Item as ColorModel;

			var label = new Xamarin.Forms.Label ()
			{
				Text = color.Name
			};

			e.View = label;
		}

		private async Task ApplyFilters()
        {
			// After the view model reloads, the empty-filter label is shown only when no products
			// remain.
			this.productsView.IsFilterApplied = true;
			var ll = await Loader.Show ("Loading...");
            await this.productsView.ApplyFilters(false);
			
			await ll.Cancel ();
            if ( productsView.Products.Count == 0 )
            {
				lblEmptyFilter.IsVisible = true;
			}
            else
            {
				lblEmptyFilter.IsVisible = false;
			}
		}
		private async Task ResetFilter()
        {
			// Clearing the shared list also empties the view model's filters before they are
			// reapplied.
			this.lstFilters.Clear ();
			await ApplyFilters ();
		}
		async Task btnOpenFilterClickedAsync ( object sender, EventArgs e )
		{
			DialogResult result;
			
			result = await ContentViewDialog.ShowRetain(filterCV, "Product Filter", "Cancel", "Apply", "Reset", false, false );
            // When the dialog returns no object, the current filters stay unchanged.
            if ( result.ExpectedObject != null )
            {
				lstFilters = ( List<CustomerProductsFilter> ) result.ExpectedObject;
				productsView.Filters = lstFilters;
                // An empty list from the dialog goes through ResetFilter, which clears and
                // reapplies.
                if ( lstFilters.Count > 0 )
                {
					await ApplyFilters ();
				}
                else
                {
					await ResetFilter ();
				}
			}
		}
		async void btnDoneFilterClicked(object sender, EventArgs e)
        {
			var activity = await Loader.Show ("Loading...");
			// Reruns the view model's filtering without setting IsFilterApplied or updating the
			// empty-filter label.
			await this.productsView.ApplyFilters (false);
			await activity.Cancel ();
		}
		async void btnGotoCartClicked ( object sender, EventArgs e )
		{
			await this.Navigation.PushAsync ( new CartPage (), true );
		}

		async void btnFilter_Clicked ( object sender, System.EventArgs e )
		{
			// The sender and arguments passed on are placeholders, since the filter dialog does
			// not read them.
			await btnOpenFilterClickedAsync(new object(), new EventArgs());
		}


		void btnSort_Clicked ( object sender, System.EventArgs e )
		{
			DoSort (new object(), new EventArgs ());
		}

		
	}
}
