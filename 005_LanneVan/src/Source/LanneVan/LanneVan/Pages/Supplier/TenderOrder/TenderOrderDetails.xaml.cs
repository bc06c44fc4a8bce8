/*
 * Builds the card view for one tender-offer item: four labels bound to the item's Name, OrderName,
 * ItemCount and OfferPrice are laid out on a three-by-three grid of equal star cells, which is
 * wrapped in a rounded, shadowless light-grey frame.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Supplier
{
    public partial class TenderOrderDetails : ContentPage
    {
		private object LoadDataTemplate() {
			var nameLabel = new Label() {
				FontSize = 16, LineBreakMode = LineBreakMode.WordWrap, VerticalTextAlignment = TextAlignment.Start };
			nameLabel.SetBinding(Label.TextProperty, "Name");

			var orderNameLabel = new Label {
				FontSize = 14, HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.NoWrap, VerticalTextAlignment = TextAlignment.Center };
			orderNameLabel.SetBinding(Label.TextProperty, "OrderName");

			var itemCountLabel = new Label {
				FontSize = 16, HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.NoWrap, VerticalTextAlignment = TextAlignment.Center };
			// The "{0:0}" format prints the count as a whole number, so 12.6 shows as "Pieces:
			// 13".
			itemCountLabel.SetBinding(Label.TextProperty, new Binding("ItemCount", stringFormat: "Pieces: {0:0}"));

			// The page's own Currency resource wins over the application one; the key must exist
			// in one of them, and its value must be an IValueConverter for the cast below.
			var currency = Resources.TryGetValue("Currency", out var pageCurrency) ? pageCurrency : Application.Current.Resources["Currency"];
			var priceLabel = new Label {
				FontSize = 16, HorizontalTextAlignment = TextAlignment.End, LineBreakMode = LineBreakMode.NoWrap, VerticalTextAlignment = TextAlignment.Center };
			// The currency converter runs first and the format string then wraps its output.
			priceLabel.SetBinding(Label.TextProperty, new Binding("OfferPrice", converter: (IValueConverter)currency, stringFormat: "Price: {0}/piece"));

			var grid = new Grid() {
				ColumnSpacing = 5.0,
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
				},
				RowDefinitions = {
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) }
				}
			};

			// The name spans rows 0–1 and all columns; top alignment keeps its text clear of the
			// centred order name sharing row 1.
			Grid.SetRow(nameLabel, 0);
			Grid.SetRowSpan(nameLabel, 2);
			Grid.SetColumn(nameLabel, 0);
			Grid.SetColumnSpan(nameLabel, 3);
			grid.Children.Add(nameLabel);

			Grid.SetRow(orderNameLabel, 1);
			Grid.SetColumn(orderNameLabel, 0);
			grid.Children.Add(orderNameLabel);

			Grid.SetRow(itemCountLabel, 2);
			Grid.SetColumn(itemCountLabel, 0);
			Grid.SetColumnSpan(itemCountLabel, 2);
			grid.Children.Add(itemCountLabel);

			// Price and item count share row 2; end alignment puts the price at the right edge
			// while the count stays left.
			Grid.SetRow(priceLabel, 2);
			Grid.SetColumn(priceLabel, 0);
			Grid.SetColumnSpan(priceLabel, 3);
			grid.Children.Add(priceLabel);

			return new Frame() {
				Padding = new Thickness(5, 2, 5, 2),
				BackgroundColor = Color.FromHex("#F3F3F3"),
				CornerRadius = 5,
				HasShadow = false,
				Content = grid
			};
		}
	}
}
