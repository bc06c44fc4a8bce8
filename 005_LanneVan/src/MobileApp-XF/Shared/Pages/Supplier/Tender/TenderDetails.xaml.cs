/*
 * Sets up part of the supplier tender details page. One method loads the page's XAML and stores
 * each named element in a field. Another builds the template for one card in the offer list. The
 * field lookups only work after the XAML load, because FindByName searches the names that load
 * registers. The card's labels bind to Name, OrderName and ItemCount on whichever item becomes
 * each row's binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using Forms9Patch;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.TabView;

using Tellenex.Xam.Controls;
using Tellenex.Xam;

using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

using LanneVan.Utils;
using LanneVan.Models;
using LanneVan.Services;
using LanneVan.Localize;
using LanneVan.Controls;
using LanneVan.ViewModels;
using LanneVan.Resources.Styles;
using LanneVan.PageModels.Supplier;


namespace LanneVan.Pages.Supplier
{
	public partial class TenderDetails : Xamarin.Forms.ContentPage
	{

		private void __InitComponentRuntime()
		{
			// The load must come before every FindByName call below; otherwise the name scope is
			// empty and every field would be null.
			Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::LanneVan.Pages.Supplier.TenderDetails));
			// Each lookup is a direct cast, so an element with the right name but a different
			// control type throws InvalidCastException, while a missing name leaves the field
			// null.
			tvTenderDetails = ((global::Syncfusion.XForms.TabView.SfTabView)this.FindByName("tvTenderDetails"));
			pnlTenderDetails = ((global::Xamarin.Forms.Grid)this.FindByName("pnlTenderDetails"));
			lblSelectedTenderName = ((global::Tellenex.Xam.Controls.Label)this.FindByName("lblSelectedTenderName"));
			pnlTenderNote = ((global::Xamarin.Forms.Frame)this.FindByName("pnlTenderNote"));
			lblTenderNote = ((global::Tellenex.Xam.Controls.Label)this.FindByName("lblTenderNote"));
			lstTenderProducts = ((global::Syncfusion.ListView.XForms.SfListView)this.FindByName("lstTenderProducts"));
			pnlTenderProductOffers = ((global::Xamarin.Forms.Frame)this.FindByName("pnlTenderProductOffers"));
			lblNoOffer = ((global::Tellenex.Xam.Controls.Label)this.FindByName("lblNoOffer"));
			lstTenderProductsOffers = ((global::Syncfusion.ListView.XForms.SfListView)this.FindByName("lstTenderProductsOffers"));
			btnCreateOffer = ((global::Forms9Patch.StateButton)this.FindByName("btnCreateOffer"));
			lblNoOfferSelected = ((global::Tellenex.Xam.Controls.Label)this.FindByName("lblNoOfferSelected"));
			pnlSelectedOfferDetails = ((global::Xamarin.Forms.ScrollView)this.FindByName("pnlSelectedOfferDetails"));
			lblOfferCode = ((global::Tellenex.Xam.Controls.Label)this.FindByName("lblOfferCode"));
			lblOfferDate = ((global::Tellenex.Xam.Controls.Label)this.FindByName("lblOfferDate"));
			lblOfferStatus = ((global::Tellenex.Xam.Controls.Label)this.FindByName("lblOfferStatus"));
			lstOfferProducts = ((global::Syncfusion.ListView.XForms.SfListView)this.FindByName("lstOfferProducts"));
			btnCancelOffer = ((global::Forms9Patch.StateButton)this.FindByName("btnCancelOffer"));
		}

		private Xamarin.Forms.DataTemplate CreateOfferItemTemplate()
		{
			// The factory lambda runs each time the list needs a new row view, so every row gets
			// its own grid and labels rather than sharing one instance.
			return new Xamarin.Forms.DataTemplate(() =>
			{
				var grid = new Xamarin.Forms.Grid
				{
					ColumnSpacing = 5d
				};
				// Two equal star columns and two equal star rows split the card into even halves
				// each way.
				grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Star) });
				grid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Star) });
				grid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = new Xamarin.Forms.GridLength(1, Xamarin.Forms.GridUnitType.Star) });

				var lblName = new Xamarin.Forms.Label
				{
					FontSize = 16d,
					LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap,
					VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
				};
				lblName.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("Name"));
				Xamarin.Forms.Grid.SetRow(lblName, 0);
				Xamarin.Forms.Grid.SetColumn(lblName, 0);
				// The name spans both columns of the top row, so long names wrap across the full
				// card width.
				Xamarin.Forms.Grid.SetColumnSpan(lblName, 2);
				grid.Children.Add(lblName);

				var lblOrderName = new Xamarin.Forms.Label
				{
					FontSize = 16d,
					HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
					LineBreakMode = Xamarin.Forms.LineBreakMode.NoWrap,
					VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
				};
				// Order name sits bottom-left and does not wrap, so a long value is cut off rather
				// than growing the row.
				lblOrderName.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("OrderName"));
				Xamarin.Forms.Grid.SetRow(lblOrderName, 1);
				Xamarin.Forms.Grid.SetColumn(lblOrderName, 0);
				grid.Children.Add(lblOrderName);

				var lblItemCount = new Xamarin.Forms.Label
				{
					FontSize = 18d,
					HorizontalTextAlignment = Xamarin.Forms.TextAlignment.End,
					LineBreakMode = Xamarin.Forms.LineBreakMode.NoWrap,
					VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center
				};
				// The "0" custom format drops decimals and rounds, so an ItemCount of 12.6 shows
				// as "Pieces: 13" and 4 shows as "Pieces: 4".
				lblItemCount.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("ItemCount", stringFormat: "Pieces: {0:0}"));
				Xamarin.Forms.Grid.SetRow(lblItemCount, 1);
				Xamarin.Forms.Grid.SetColumn(lblItemCount, 1);
				grid.Children.Add(lblItemCount);

				// The frame wraps the grid with 5-unit padding, a light background and rounded
				// corners, and turns off the shadow, giving each row a flat card look.
				return new Xamarin.Forms.Frame
				{
					Padding = new Xamarin.Forms.Thickness(5d),
					BackgroundColor = Xamarin.Forms.Color.FromHex("#F8F8F8"),
					CornerRadius = 5f,
					HasShadow = false,
					Content = grid
				};
			});
		}
	}
}
