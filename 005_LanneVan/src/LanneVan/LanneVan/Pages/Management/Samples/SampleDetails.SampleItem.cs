/*
 * Builds the card shown for one sample product row. The card has a bold product name above an
 * order name, and both labels are bound to the item's binding context. They sit in a two-row grid
 * inside a rounded blue frame with small padding.
 */
#pragma warning disable RECS0108 // Warns about static fields in generic types
using Tellenex.Xam.Controls;
using Tellenex.Xam.Core;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Label = Xamarin.Forms.Label;

namespace LanneVan.Pages.Management.Samples
{
	public partial class SampleDetails : ContentPage
	{
		private static View CreateSampleItemView()
		{
			var grid = new Grid { ColumnSpacing = 5 };
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			// Both rows are star-sized, so the two labels split the card's height equally.
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			// Long product names are cut with an ellipsis at the end. The order label below uses
			// NoWrap, so it simply clips.
			var productLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				FontSize = 16,
				LineBreakMode = LineBreakMode.TailTruncation,
				TextColor = Color.FromHex("#FAFAFA"),
				VerticalTextAlignment = TextAlignment.Center
			};
			// The binding path is resolved by name against the row's BindingContext when the list
			// assigns an item to the card.
			productLabel.SetBinding(Label.TextProperty, "ProductName");
			grid.Children.Add(productLabel, 0, 0);

			var orderLabel = new Label
			{
				FontSize = 16,
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.NoWrap,
				TextColor = Color.FromHex("#FAFAFA"),
				VerticalTextAlignment = TextAlignment.Center
			};
			orderLabel.SetBinding(Label.TextProperty, "OrderName");
			grid.Children.Add(orderLabel, 0, 1);

			return new Frame
			{
				Padding = new Thickness(5, 2, 5, 2),
				BackgroundColor = Color.FromHex("#03A9F4"),
				CornerRadius = 5,
				HasShadow = false,
				Content = grid
			};
		}
	}
}
