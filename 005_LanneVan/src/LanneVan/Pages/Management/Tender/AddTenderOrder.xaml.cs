/*
 * Builds, in code, the visual tree for one tender order row: a rounded grey frame holding a
 * three-column, three-row grid. Its labels bind to ProductName, OrderName, OfferAmount and
 * OfferPrice on the item set as the binding context. LoadDataTemplate returns the frame as an
 * object, and the labels show values only after a binding context is set on it.
 */
using Xamarin.Forms;

namespace LanneVan.Pages.Management.Tender
{
	public partial class AddTenderOrder : ContentPage
	{
		private sealed partial class TenderOrderItemTemplate
		{
			internal object LoadDataTemplate()
			{
				var frame = new Frame
				{
					Padding = new Thickness(2),
					BackgroundColor = Color.FromRgb(240, 240, 240),
					CornerRadius = 5f,
					HasShadow = false
				};

				var grid = new Grid
				{
					ColumnSpacing = 5
				};
				// The two star columns split the width left after the fixed 90-unit third column
				// evenly. For example, on a 300-wide row with 5 spacing, each star column gets
				// (300-90-10)/2 = 100.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90) });
				// Three equal star rows: product name on row 0, order name and pieces on row 1,
				// price on row 2.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

				var productLabel = new Label
				{
					FontAttributes = FontAttributes.Bold,
					FontSize = 16,
					LineBreakMode = LineBreakMode.TailTruncation,
					VerticalTextAlignment = TextAlignment.Center
				};
				productLabel.SetBinding(Label.TextProperty, new Binding("ProductName"));
				Grid.SetRow(productLabel, 0);
				// Spanning all three columns gives the name the full row width, and tail
				// truncation ends an overlong name with an ellipsis.
				Grid.SetColumnSpan(productLabel, 3);
				grid.Children.Add(productLabel);

				var orderLabel = new Label
				{
					FontSize = 16,
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.NoWrap,
					VerticalTextAlignment = TextAlignment.Center
				};
				orderLabel.SetBinding(Label.TextProperty, new Binding("OrderName"));
				Grid.SetRow(orderLabel, 1);
				Grid.SetColumn(orderLabel, 0);
				grid.Children.Add(orderLabel);

				var piecesCaptionSpan = new Span
				{
					FontSize = 18,
					Text = "Total Pieces : "
				};
				var piecesValueSpan = new Span
				{
					FontAttributes = FontAttributes.Bold,
					FontSize = 18
				};
				// The format {0:0} rounds OfferAmount to a whole number after a leading space, so
				// 12.6 shows as 13.
				piecesValueSpan.SetBinding(Span.TextProperty, new Binding("OfferAmount", stringFormat: " {0:0}"));
				var piecesText = new FormattedString();
				piecesText.Spans.Add(piecesCaptionSpan);
				piecesText.Spans.Add(piecesValueSpan);

				var piecesLabel = new Label
				{
					FontSize = 18,
					HorizontalTextAlignment = TextAlignment.End,
					LineBreakMode = LineBreakMode.NoWrap,
					VerticalTextAlignment = TextAlignment.Start,
					FormattedText = piecesText
				};
				Grid.SetRow(piecesLabel, 1);
				Grid.SetColumn(piecesLabel, 1);
				Grid.SetColumnSpan(piecesLabel, 2);
				grid.Children.Add(piecesLabel);

				IValueConverter currencyConverter = null;
				// The Currency resource is optional. If there is no current application, no such
				// key, or a value that is not an IValueConverter, the converter stays null and the
				// price binding formats the raw value.
				if (Application.Current != null && Application.Current.Resources.TryGetValue("Currency", out object resource))
				{
					currencyConverter = resource as IValueConverter;
				}

				var priceLabel = new Label
				{
					FontAttributes = FontAttributes.Bold,
					FontSize = 18,
					HorizontalTextAlignment = TextAlignment.End,
					LineBreakMode = LineBreakMode.NoWrap,
					TextColor = Color.FromRgb(211, 47, 47),
					VerticalTextAlignment = TextAlignment.Start
				};
				// The converter runs before the string format, so its output comes before
				// "/piece".
				priceLabel.SetBinding(Label.TextProperty, new Binding("OfferPrice", converter: currencyConverter, stringFormat: "{0}/piece"));
				Grid.SetRow(priceLabel, 2);
				Grid.SetColumn(priceLabel, 1);
				Grid.SetColumnSpan(priceLabel, 2);
				grid.Children.Add(priceLabel);

				frame.Content = grid;
				return frame;
			}
		}
	}
}
