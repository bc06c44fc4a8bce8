/*
 * Code-behind for a customer home view whose Load methods fill the featured-product, category,
 * brand and part-type lists. Tapping a featured product looks it up by bar code, puts it at the
 * front of a capped recent-history list and opens its details view. A binding-context change
 * writes the active customer's name into the title of an enclosing CustomerView_Main.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Tellenex.Xam.Dialogs;

using PrivaRa;

using Syncfusion.ListView.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DC = BelriTia.Data;
using MN = BelriTia;

namespace LanneVan.Pages.Customer.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomerView_Home : ContentView
	{
		#region Constructors
		public CustomerView_Home()
		{
			InitializeComponent();
		}
		#endregion


		#region Methods
		#region Events

		#region ListViews


		private async void LstFeaturedProducts_ItemTapped(System.Object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
		{
			FeaturedProduct product_f = e.ItemData as FeaturedProduct;
			// The tapped item supplies only a bar code, so the full product is fetched by it; a
			// null result means no match, and the tap then does nothing.
			MN.Product thisProduct = DC.Connected.GetByBarCode(product_f.BarCode); ;


			if (thisProduct != null)
			{
				AddEntryToHistory(thisProduct);

				CustomerView_ProductDetails view = new CustomerView_ProductDetails();

				view.Open(thisProduct);
				((SfListView)sender).SelectedItem = null;
			}
		}


		#region Helper Methods

		#endregion

		#endregion
		#endregion


		#region Helper Methods
		public async System.Threading.Tasks.Task LoadFeaturedProductList()
		{
			lstFeaturedProducts.ItemsSource = Featured_Products.GetAll();
		}

		public void LoadCategoryTiles(ICollection<MN.Category> chlidren)
		{
			lstCategories.ItemsSource = chlidren.ToArray();
		}

		public void LoadBrandTiles(ICollection<MN.Brand> brands)
		{
			lstBrands.ItemsSource = brands.ToArray();
		}

		public void LoadPartTypeTiles(ICollection<MN.Part_Type> part_Types)
		{
			lstPartTypes.ItemsSource = part_Types.ToArray();
		}

		private async System.Threading.Tasks.Task SetListViewHeight(SfListView ListName, int itemCount)
		{
			// Tiles are laid out three per row, so for 7 items rowCount is 3 and the height is 3
			// item sizes plus 3 top and 3 bottom spacings plus 20.
			int rowCount = (int)Math.Ceiling(itemCount / 3d);

			if (itemCount >= 3)
			{
				ListName.HeightRequest = ListName.ItemSize * rowCount
										+ ListName.ItemSpacing.Bottom * rowCount
										+ ListName.ItemSpacing.Top * rowCount
										+ 20d;
			}
			else
			{
				// For 1 or 2 items rowCount is 1, and for 0 items it is 0, so an empty list keeps
				// one item size and no spacing.
				ListName.HeightRequest = ListName.ItemSize
										+ ListName.ItemSpacing.Bottom * rowCount
										+ ListName.ItemSpacing.Top * rowCount
										+ 20d;
			}

			ListName.RefreshView();
		}

		public void AddEntryToHistory(MN.Product product)
		{

			#region New Hisotory

			int maxItemCount = 7;

			// Counts history entries other than the one being added.
			int itemCount = ((System.Collections.IEnumerable)lstProductHistory.ItemsSource).OfType<MN.Product>()
											.Where(x => x.iproductId != product.iproductId)
											.Count();
			if (itemCount > maxItemCount)
			{
				// With more than 7 other entries, only the first 6 are kept, so the new product
				// plus 6 gives 7 entries.
				var trimmedProductHistory = ((System.Collections.IEnumerable)lstProductHistory.ItemsSource).OfType<MN.Product>()
											.Where(x => x.iproductId != product.iproductId)
											.ToList()
											.Skip(0)
											.Take(maxItemCount - 1);

				lstProductHistory.ItemsSource = (new MN.Product[] { product })
											.Concat(trimmedProductHistory)
											.ToList();
			}
			else
			{
				// Below the cap, the product is prepended to the whole existing history without
				// filtering it out.
				lstProductHistory.ItemsSource = (new MN.Product[] { product })
											.Concat(((System.Collections.IEnumerable)lstProductHistory.ItemsSource).OfType<MN.Product>()
																			.ToList())
											.ToList();
			}

			#endregion

		}


		#endregion

		#region override Methods

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// Searches both the binding context and the parent for the hosting CustomerView_Main.
			object[] parentValues = new object[] { BindingContext, Parent };
			CustomerView_Main page = parentValues.OfType<CustomerView_Main>().FirstOrDefault();
			page.lblTitle.Text = MN.Customer.GetAccountActive().sName;
		}

		#endregion
		#endregion

	}
}
